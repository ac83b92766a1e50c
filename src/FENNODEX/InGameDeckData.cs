/*
 * Builds a match deck from a list of cards, either live protocol cards or replay cards, and tracks
 * the draw order through an index list. Cards whose base table number is 0 become deck entries,
 * and a card with a nonzero base table number is attached as transformation data to the entry
 * whose table number it names. cardOrderList holds indexes into cardListInDeck: its first
 * handCardCount entries are the hand and the rest wait in order. ShuffleCard reorders that list
 * from a seed, and UseCard sends a played hand card to the back, pulls the next waiting card into
 * its slot and marks the deck changed.
 */
namespace FENNODEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class InGameDeckData
    {
        /// <summary>
        /// Splits the list into base cards (BaseTableNo 0) and sub cards, then makes one CardData
        /// per base card in input order. For each one, the first sub card whose BaseTableNo equals
        /// the base card's table number becomes its TransformationData. Example: base table 100 and
        /// a sub card of table 200 with BaseTableNo 100 give one entry, table 100, carrying sub
        /// table 200. Sub cards that match no base card are not added, and the order list starts as
        /// 0, 1, 2 and so on.
        /// </summary>
        public InGameDeckData(List<Protocol.Card> cardList)
        {
            List<Protocol.Card> orignList = new List<Protocol.Card>();
            List<Protocol.Card> subList = new List<Protocol.Card>();
            CardData cardData = null;

            for (int i = 0; i < cardList.Count; ++i)
            {
                if (cardList[i].BaseTableNo == 0)
                {
                    orignList.Add(cardList[i]);
                }
                else
                {
                    subList.Add(cardList[i]);
                }
            }

            Protocol.Card tempCardByBaseTable = null;
            for (int i = 0; i < orignList.Count; ++i)
            {
                cardData = new CardData(orignList[i].CardNo, orignList[i].TableNo, orignList[i].Level, orignList[i].Qty, 0);

                tempCardByBaseTable =
                    subList.Find
                    (
                        delegate (Protocol.Card sub)
                        {
                            // The delegate reads cardData, which at the moment Find runs is the
                            // entry created in this iteration.
                            return sub.BaseTableNo == cardData.tableNo;
                        }
                    );

                if (null != tempCardByBaseTable)
                {
                    cardData.SetTransformationData(new TransformationData(tempCardByBaseTable.TableNo));
                }

                _cardListInDeck.Add(cardData);
                _cardOrderList.Add(i);
            }
        }

        /// <summary>
        /// Does the same split and pairing as the protocol-card constructor, applied to replay
        /// cards. The fourth CardData argument is -1 here, where the other constructor passes the
        /// card's Qty.
        /// </summary>
        public InGameDeckData(List<ReplayCardData> cardList)
        {
            List<ReplayCardData> orignList = new List<ReplayCardData>();
            List<ReplayCardData> subList = new List<ReplayCardData>();
            CardData cardData = null;

            for (int i = 0; i < cardList.Count; ++i)
            {
                if (cardList[i].baseTableNo == 0)
                {
                    orignList.Add(cardList[i]);
                }
                else
                {
                    subList.Add(cardList[i]);
                }
            }

            ReplayCardData tempCardByBaseTable = null;
            for (int i = 0; i < orignList.Count; ++i)
            {
                cardData = new CardData(orignList[i].cardNo, orignList[i].tableNo, orignList[i].level, -1, 0);

                tempCardByBaseTable =
                    subList.Find
                    (
                        delegate (ReplayCardData sub)
                        {
                            return sub.baseTableNo == cardData.tableNo;
                        }
                    );

                if (null != tempCardByBaseTable)
                {
                    cardData.SetTransformationData(new TransformationData(tempCardByBaseTable.tableNo));
                }

                _cardListInDeck.Add(cardData);
                _cardOrderList.Add(i);
            }
        }

        /// <summary>
        /// Number of leading order entries that form the hand. UseCard reads the first
        /// handCardCount order entries, so the deck needs at least that many cards.
        /// </summary>
        public static readonly int handCardCount = 4;

        private bool _deckChanged = false;

        private List<CardData> _cardListInDeck = new List<CardData>();
        public List<CardData> cardListInDeck { get { return _cardListInDeck; } }

        /// <summary>
        /// UseCard sets this to true; nothing in this class clears it, so a caller resets it
        /// through the setter after handling the change.
        /// </summary>
        public bool isDeckChanged { get { return _deckChanged; } set { _deckChanged = value; } }

        /// <summary>
        /// Holds indexes into cardListInDeck, not card numbers. Positions 0 to handCardCount-1 are
        /// the hand, and later positions are the waiting cards, next one first.
        /// </summary>
        private List<int> _cardOrderList = new List<int>();
        public List<int> cardOrderList { get { return _cardOrderList; } }

        /// <summary>
        /// Restores the identity order 0..n-1, which undoes any shuffle or plays.
        /// </summary>
        public void ResetCardOrderList()
        {
            _cardOrderList.Clear();
            for (int i = 0; i < _cardListInDeck.Count; ++i)
            {
                _cardOrderList.Add(i);
            }
        }
        /// <summary>
        /// Copies the given indexes into the existing list instead of keeping the caller's list, so
        /// later changes to one do not affect the other. The values are not checked against the
        /// deck size.
        /// </summary>
        public void SetCardOrderList(List<int> cardOrderList_)
        {
            _cardOrderList.Clear();
            for (int i = 0; i < cardOrderList_.Count; ++i)
            {
                _cardOrderList.Add(cardOrderList_[i]);
            }
        }

        /// <summary>
        /// Hand slot of the most recently used card, or -1 after construction or ResetCurHandOrder.
        /// </summary>
        private int _curHandOrder = -1;
        public int curHandOrder { get { return _curHandOrder; } }
        public void ResetCurHandOrder()
        {
            _curHandOrder = -1;
        }
        public void SetCurHandOrder(int curHandOrder_)
        {
            _curHandOrder = curHandOrder_;
        }

        /// <summary>
        /// Searches linearly by card number and returns the first match, or null if there is none.
        /// </summary>
        public CardData GetCard(ulong unitNo)
        {
            for (int i = 0; i < _cardListInDeck.Count; ++i)
            {
                if (_cardListInDeck[i].cardNo == unitNo)
                {
                    return _cardListInDeck[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Checks entries in deck order. An entry matches on its own table number, or otherwise on
        /// its transformation sub table number; in the second case ChangeCard is called on the
        /// entry before it is returned. A lookup by sub table number therefore also changes that
        /// entry. Returns null when nothing matches.
        /// </summary>
        public CardData GetCard(int tableNo)
        {
            for (int i = 0; i < _cardListInDeck.Count; ++i)
            {
                if (_cardListInDeck[i].tableNo == tableNo)
                {
                    return _cardListInDeck[i];
                }
                else if (_cardListInDeck[i].transformationData != null)
                {
                    if (_cardListInDeck[i].transformationData.subTableNo == tableNo)
                    {
                        _cardListInDeck[i].ChangeCard();
                        return _cardListInDeck[i] ;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Seeds System.Random with seedId cast to int, so the same seed and starting order always
        /// give the same result. Each position k is swapped with a random position anywhere in the
        /// list; for example, order [0,1,2] at k=0 with random index 2 becomes [2,1,0].
        /// </summary>
        public void ShuffleCard(ulong seedId)
        {
            System.Random randomObj = new System.Random((int)seedId);
            int temp = 0;
            int randomIdx = 0;
            for (int k = 0; k < _cardOrderList.Count; ++k)
            {
                temp = _cardOrderList[k];
                randomIdx = randomObj.Next(0, _cardOrderList.Count);

                _cardOrderList[k] = _cardOrderList[randomIdx];
                _cardOrderList[randomIdx] = temp;
            }
        }

        /// <summary>
        /// Looks for the card among the hand slots only, comparing card numbers. If it is found,
        /// that slot is played through UseCard(int) and its index returned; otherwise it returns -1
        /// and the order is left untouched.
        /// </summary>
        public int UseCard(CardData cardData)
        {
            int handOrder = -1;
            for (int i = 0; i < handCardCount; ++i)
            {
                if (cardData.cardNo == _cardListInDeck[_cardOrderList[i]].cardNo)
                {
                    UseCard(i); // 배열상태 갱신
                    handOrder = i;
                    break;
                }
            }

            return handOrder;
        }

        /// <summary>
        /// Example with handCardCount 4 and order [5,2,7,1,3,0,4,6]: playing slot 1 appends 2, puts
        /// 3 (the first waiting index) into slot 1 and removes it from position 4, giving
        /// [5,3,7,1,0,4,6,2].
        /// </summary>
        public void UseCard(int handOrder) // 0 ~ 3 , 손패 사용
        {
            int orderListOrder = _cardOrderList[handOrder]; // 보유 패에서 order

            _cardOrderList.Add(orderListOrder); // 현재 값을 맨 뒤로

            _cardOrderList[handOrder] = _cardOrderList[handCardCount]; // 보유패에 마지막 값을 밀려난 손패 자리, 손패로

            // Position handCardCount held the index just copied into the hand, so removing it
            // drops the duplicate and brings the list back to its original length.
            _cardOrderList.RemoveAt(handCardCount); // 마지막 값 삭제

            _deckChanged = true;
            _curHandOrder = handOrder;
        }

        /// <summary>
        /// Returns the card at the given position of the draw order, so slots 0 to handCardCount-1
        /// give the current hand.
        /// </summary>
        public CardData GetCardBySlotInOrderDeck(int slot)
        {
            return _cardListInDeck[_cardOrderList[slot]];
        }
    }
}
