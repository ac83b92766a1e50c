/*
 * Holds a player's selected deck number, their decks keyed by deck number, and a kingdom withdraw
 * time string. ConvertToData reads the selectedDeckIdx value and each entry of the decks array,
 * turning each deck's card numbers into an OutGameDeckData. currentDeckData then looks up the
 * selected deck in that dictionary.
 */
namespace FENNODEX
{
    using UnityEngine;
    using System.Collections.Generic;

    public class PrivateUserData
    {
        private int _selectedDeckNo = 1;
        public int selectedDeckNo { get { return _selectedDeckNo; } }

        private Dictionary<int, OutGameDeckData> _deckDataDictionary = new Dictionary<int, OutGameDeckData>();
        public Dictionary<int, OutGameDeckData> deckDataDictionary { get { return _deckDataDictionary; } }

        private string _kingdomWithdrawTime = string.Empty;
        public string kingdomWithdrawTime { get { return _kingdomWithdrawTime; } }

        /// <summary>
        /// The selected number must be a key of the deck dictionary, because the indexer throws
        /// KeyNotFoundException otherwise. SetSelectedDeckNo does not check this.
        /// </summary>
        public OutGameDeckData currentDeckData
        {
            get
            {
                return _deckDataDictionary[_selectedDeckNo];
            }
        }

        /// <summary>
        /// Keeps the given dictionary itself rather than a copy.
        /// </summary>
        public PrivateUserData(int selectedDeckNo_, Dictionary<int, OutGameDeckData> deckDataDictionary_ , string kingdomWithdrawTime_)
        {
            _selectedDeckNo = selectedDeckNo_;
            _deckDataDictionary = deckDataDictionary_;
            _kingdomWithdrawTime = kingdomWithdrawTime_;
        }

        public static PrivateUserData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            int selectedDeckNo = res.DecodeInt("selectedDeckIdx");

            Dictionary<int, OutGameDeckData> deckDataDictionary = new Dictionary<int, OutGameDeckData>();

            HTTPResponse[] decks = res.DecodeArr("decks");
            HTTPResponse[] cards = null;
            HTTPResponse subRes = null;

            // For each deck, collects the card numbers in array order and files them under the
            // deck's idx value.
            for (int i = 0; i < decks.Length; ++i)
            {
                subRes = decks[i];
                cards = subRes.DecodeArr("cards");

                int deckNo = subRes.DecodeInt("idx");
                List<ulong> cardNoList = new List<ulong>();

                ulong unitNo = 0;
                for (int k = 0; k < cards.Length; ++k)
                {
                    unitNo = cards[k].DecodeUInt64("cardNo");
                    cardNoList.Add(unitNo);
                }

                // If two decks share an idx, the first one is kept and each later one is logged
                // and dropped.
                if (deckDataDictionary.ContainsKey(deckNo))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[PrivateUserData] ConvertToData, deckDataDictionary already contain deckNo. deckNo= ", deckNo);
                }
                else
                {
                    OutGameDeckData deckData = new OutGameDeckData(deckNo, cardNoList);
                    deckDataDictionary.Add(deckNo, deckData);
                }
            }
            string kingdomWithdrawTime = res.DecodeStr("kingdomWithdrawTime");
            PrivateUserData returnValue = new PrivateUserData(selectedDeckNo, deckDataDictionary , kingdomWithdrawTime);
            return returnValue;
        }

        public void SetKingdomWithdrawTime(string withdrawTime)
        {
            _kingdomWithdrawTime = withdrawTime;
        }

        public void SetSelectedDeckNo(int selectedDeckNo_)
        {
            _selectedDeckNo = selectedDeckNo_;
        }
    }
}
