using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The player's hand in battle: four cards from the deck's order, the next card, and the mana
    /// count. A tapped card becomes the battle's selected card; a used card is replaced by the
    /// next one when the deck moves on. Parts: 1-4 hand cards, 5 next card, 6 mana label, 7 the
    /// emoticon menu of this user's emoticon set.
    /// </summary>
    public class InGameUIUserHand : InGameUIUserHandBase
    {
        private enum HandParts
        {
            NextCard = 5,
            ManaLabel = 6,
            EmoticonMenu = 7,
        }

        private List<InGameCard> _handCardList = new List<InGameCard>();
        private InGameCard _nextCard;
        private UILabel _manaLabel;
        private int _selectedHandOrder = -1;

        protected override void InitUI()
        {
            base.InitUI();

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            for (int i = 0; i < InGameDeckData.handCardCount; ++i)
            {
                GameObject part;
                _handCardList.Add(parts.TryGetValue(i + 1, out part) ? part.GetComponentInChildren<InGameCard>() : null);
            }

            GameObject nextPart;
            if (parts.TryGetValue((int)HandParts.NextCard, out nextPart))
            {
                _nextCard = nextPart.GetComponentInChildren<InGameCard>();
            }

            GameObject manaPart;
            if (parts.TryGetValue((int)HandParts.ManaLabel, out manaPart))
            {
                _manaLabel = manaPart.GetComponent<UILabel>();
            }

            GameObject emoticonPart;
            if (parts.TryGetValue((int)HandParts.EmoticonMenu, out emoticonPart))
            {
                EmoticonMenu emoticonMenu = emoticonPart.AddComponent<EmoticonMenu>();
                emoticonMenu.SetEmoticonButtonClickAction(EmoticonButtonClick);
                emoticonMenu.SetUp(TableEmoticon.GetData(StorageBattle.instance.GetUserEmoticonTableNo(StorageBattle.instance.myUserNo)));
            }

            RefreshHand();
        }

        /// <summary>
        /// A PvP battle sends the emoticon to the server, which shows it to both players; against
        /// the computer it shows at once.
        /// </summary>
        private void EmoticonButtonClick(int emoticonIndex)
        {
            int emoticonTableNo = StorageBattle.instance.GetUserEmoticonTableNo(StorageBattle.instance.myUserNo);
            MultiBattleManager multiBattleManager = BattleController.instance.battleManager as MultiBattleManager;
            if (multiBattleManager != null)
            {
                multiBattleManager.RequestEmoticon(emoticonTableNo, emoticonIndex);
                return;
            }

            ReceiveEmoticon(StorageBattle.instance.myUserNo, emoticonTableNo, emoticonIndex);
        }

        /// <summary>
        /// Makes the card in hand slot handOrder the one the next summon uses.
        /// </summary>
        public void SelectCard(int handOrder)
        {
            InGameDeckData deckData = StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData;
            _selectedHandOrder = handOrder;
            deckData.SetCurHandOrder(handOrder);
            BattleController.instance.battleManager.selectedCardData = deckData.GetCardBySlotInOrderDeck(handOrder);
        }

        public void CancelSelect()
        {
            _selectedHandOrder = -1;
            StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.ResetCurHandOrder();
            BattleController.instance.battleManager.selectedCardData = null;
        }

        /// <summary>
        /// Draws the hand again from the deck's current order.
        /// </summary>
        public void RefreshHand()
        {
            InGameDeckData deckData = StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData;
            for (int i = 0; i < _handCardList.Count; ++i)
            {
                if (_handCardList[i] != null)
                {
                    _handCardList[i].SetData(deckData.GetCardBySlotInOrderDeck(i), SelectCardByClick);
                }
            }

            if (_nextCard != null && deckData.cardOrderList.Count > InGameDeckData.handCardCount)
            {
                _nextCard.SetData(deckData.GetCardBySlotInOrderDeck(InGameDeckData.handCardCount), null);
            }

            deckData.isDeckChanged = false;
        }

        private void SelectCardByClick()
        {
            InGameCard card = UIButton.current != null ? UIButton.current.GetComponent<InGameCard>() : null;
            int handOrder = _handCardList.IndexOf(card);
            if (handOrder >= 0)
            {
                SelectCard(handOrder);
            }
        }

        protected override void UpdateUserHand()
        {
            if (_manaLabel != null)
            {
                _manaLabel.text = ((int)StorageBattle.instance.GetMyUserData().inGameUserData.mana).ToString();
            }
        }
    }
}
