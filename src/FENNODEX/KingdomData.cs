using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom as the game server sends it ("kingdom" in its replies): name and mark, level, exp
    /// and scores,
    /// its members and the users waiting for approval, its cards and decks, its castle and
    /// guardian levels and its own wealth. The members themselves go to UserDataPoolManager, each
    /// with its KingdomUserData, so every screen that looks a user up sees their kingdom rank.
    /// </summary>
    public class KingdomData : DataPoolingClassBase
    {
        private ulong _kingdomNo = 0;
        private KingdomBaseData _kingdomBaseData = null;
        private int _kingdomLevel = 0;
        private int _kingdomExp = 0;
        private int _kingdomRoundScore = 0;
        private int _kingdomSeasonScore = 0;
        private string _kingdomCreatedTime = string.Empty;
        private List<ulong> _kingdomMembersUserNoList = new List<ulong>();
        private Dictionary<ulong, UserData> _kingdomWaitApproveUserDictionary = new Dictionary<ulong, UserData>();
        private Dictionary<ulong, CardData> _kingdomCardDataDictionary = new Dictionary<ulong, CardData>();
        private Dictionary<int, KingdomDeckData> _kingdomDeckDataDictionary = new Dictionary<int, KingdomDeckData>();
        private Dictionary<UnitSummonType, KingdomNonUnitCardData> _kingdomNonUnitCardDataDictionary = new Dictionary<UnitSummonType, KingdomNonUnitCardData>();
        private Dictionary<WealthType, ulong> _kingdomWealthDictionary = new Dictionary<WealthType, ulong>();
        private DateTime _dataAvailableTime = DateTime.MaxValue;

        public ulong kingdomNo { get { return _kingdomNo; } }
        public KingdomBaseData kingdomBaseData { get { return _kingdomBaseData; } }
        public int kingdomLevel { get { return _kingdomLevel; } }
        public int kingdomExp { get { return _kingdomExp; } }
        public int kingdomRoundScore { get { return _kingdomRoundScore; } }
        public int kingdomSeasonScore { get { return _kingdomSeasonScore; } }
        /// <summary>
        /// Unix time in milliseconds, as the server sends it.
        /// </summary>
        public string kingdomCreatedTime { get { return _kingdomCreatedTime; } }
        public List<ulong> kingdomMembersUserNoList { get { return _kingdomMembersUserNoList; } }
        public Dictionary<ulong, UserData> kingdomWaitApproveUserDictionary { get { return _kingdomWaitApproveUserDictionary; } }
        public Dictionary<ulong, CardData> kingdomCardDataDictionary { get { return _kingdomCardDataDictionary; } }
        public Dictionary<int, KingdomDeckData> kingdomDeckDataDictionary { get { return _kingdomDeckDataDictionary; } }

        /// <summary>
        /// Reads "kingdomNo", the name and mark fields KingdomBaseData reads, "kingdomLevel",
        /// "kingdomExp", "roundScore", "seasonScore", "createdTime" and the arrays "members" and
        /// "waitingMembers" (users, members also with their kingdom fields), "cards" (with
        /// "like"), "decks" ({idx, cards[{cardNo}]}), "nonUnitCards" and "wealth" ({tableNo,
        /// quantity}). Each member is added to UserDataPoolManager, or updates the user already
        /// there.
        /// </summary>
        public static KingdomData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            KingdomData data = new KingdomData();
            data._kingdomNo = res.DecodeUInt64("kingdomNo");
            data._kingdomBaseData = KingdomBaseData.ConvertToData(res);
            data._kingdomLevel = res.DecodeInt("kingdomLevel");
            data._kingdomExp = res.DecodeInt("kingdomExp");
            data._kingdomRoundScore = res.DecodeInt("roundScore");
            data._kingdomSeasonScore = res.DecodeInt("seasonScore");
            data._kingdomCreatedTime = res.DecodeStr("createdTime");

            foreach (HTTPResponse member in DecodeArr(res, "members"))
            {
                data._kingdomMembersUserNoList.Add(PoolMemberUserData(member));
            }

            foreach (HTTPResponse waitingMember in DecodeArr(res, "waitingMembers"))
            {
                UserData userData = UserData.ConvertToData(waitingMember);
                data._kingdomWaitApproveUserDictionary[userData.userNo] = userData;
            }

            foreach (HTTPResponse card in DecodeArr(res, "cards"))
            {
                ulong cardNo = card.DecodeUInt64("no");
                data._kingdomCardDataDictionary[cardNo] = new KingdomCardData(cardNo, card.DecodeInt("tableNo"), card.DecodeInt("level"), card.DecodeInt("quantity"), card.DecodeInt("slotCount"), card.DecodeInt("like"));
            }

            foreach (HTTPResponse deck in DecodeArr(res, "decks"))
            {
                List<ulong> cardNoList = new List<ulong>();
                foreach (HTTPResponse deckCard in DecodeArr(deck, "cards"))
                {
                    cardNoList.Add(deckCard.DecodeUInt64("cardNo"));
                }

                int deckNo = deck.DecodeInt("idx");
                data._kingdomDeckDataDictionary[deckNo] = new KingdomDeckData(deckNo, cardNoList);
            }

            foreach (HTTPResponse nonUnitCard in DecodeArr(res, "nonUnitCards"))
            {
                KingdomNonUnitCardData nonUnitCardData = KingdomNonUnitCardData.ConvertToData(nonUnitCard);
                data._kingdomNonUnitCardDataDictionary[nonUnitCardData.unitSummonType] = nonUnitCardData;
            }

            foreach (HTTPResponse wealth in DecodeArr(res, "wealth"))
            {
                data._kingdomWealthDictionary[(WealthType)wealth.DecodeInt("tableNo")] = wealth.DecodeUInt64("quantity");
            }

            return data;
        }

        private static HTTPResponse[] DecodeArr(HTTPResponse res, string key)
        {
            return res.DecodeArr(key) ?? new HTTPResponse[0];
        }

        /// <summary>
        /// The member's user data goes to the pool (a user already pooled, such as the player,
        /// is updated in place and keeps its other links) with the member's kingdom standing. The
        /// player's own entry also carries what only the player sees: when they last asked the
        /// kingdom for a card ("lastDonationRequestTime").
        /// </summary>
        private static ulong PoolMemberUserData(HTTPResponse member)
        {
            UserData userData = UserData.ConvertToData(member);
            UserData pooledUserData = GSingleton<UserDataPoolManager>.instance.GetUserData(userData.userNo);
            if (pooledUserData != null)
            {
                pooledUserData.UpdateData(userData);
                userData = pooledUserData;
            }
            else
            {
                GSingleton<UserDataPoolManager>.instance.AddUserData(userData);
            }

            KingdomUserData kingdomUserData = KingdomUserData.ConvertToData(member);
            userData.SetKingdomUserDataLink(ref kingdomUserData);
            if (userData.userNo == GSingleton<StorageUser>.instance.userNo)
            {
                KingdomPrivateUserData kingdomPrivateUserData = new KingdomPrivateUserData();
                if (member.IsEmpty("lastDonationRequestTime") == false)
                {
                    kingdomPrivateUserData.SetKingdomLastIndividualDonationRequestTime(member.DecodeStr("lastDonationRequestTime"));
                }

                userData.SetKingdomPrivateUserDataLink(ref kingdomPrivateUserData);
            }

            return userData.userNo;
        }

        /// <summary>
        /// Takes everything from a newer copy of the same kingdom, so screens holding this object
        /// see the change.
        /// </summary>
        public void UpdateData(KingdomData kingdomData)
        {
            if (_kingdomNo != kingdomData.kingdomNo)
            {
                Debug.LogError("[KingdomData] UpdateData, kingdomNo is not equal.");
                return;
            }

            _kingdomBaseData = kingdomData._kingdomBaseData;
            _kingdomLevel = kingdomData._kingdomLevel;
            _kingdomExp = kingdomData._kingdomExp;
            _kingdomRoundScore = kingdomData._kingdomRoundScore;
            _kingdomSeasonScore = kingdomData._kingdomSeasonScore;
            _kingdomCreatedTime = kingdomData._kingdomCreatedTime;
            _kingdomMembersUserNoList = kingdomData._kingdomMembersUserNoList;
            _kingdomWaitApproveUserDictionary = kingdomData._kingdomWaitApproveUserDictionary;
            _kingdomCardDataDictionary = kingdomData._kingdomCardDataDictionary;
            _kingdomDeckDataDictionary = kingdomData._kingdomDeckDataDictionary;
            _kingdomNonUnitCardDataDictionary = kingdomData._kingdomNonUnitCardDataDictionary;
            _kingdomWealthDictionary = kingdomData._kingdomWealthDictionary;
            _dataAvailableTime = DateTime.MaxValue;
        }

        /// <summary>
        /// Marks the data as out of date from now on (the king changed and the server holds the
        /// newer state).
        /// </summary>
        public void SetDataAvailableTimeToNow()
        {
            _dataAvailableTime = DateTime.UtcNow;
        }

        public CardData GetKingdomCardData(ulong cardNo)
        {
            CardData cardData;
            _kingdomCardDataDictionary.TryGetValue(cardNo, out cardData);
            return cardData;
        }

        public KingdomNonUnitCardData GetKingdomNonUnitCardData(UnitSummonType unitSummonType)
        {
            KingdomNonUnitCardData nonUnitCardData;
            _kingdomNonUnitCardDataDictionary.TryGetValue(unitSummonType, out nonUnitCardData);
            return nonUnitCardData;
        }

        /// <summary>
        /// A member's user data from the pool; null for a user who is not a member.
        /// </summary>
        public UserData GetKingdomUserData(ulong userNo)
        {
            if (_kingdomMembersUserNoList.Contains(userNo) == false)
            {
                return null;
            }

            return GSingleton<UserDataPoolManager>.instance.GetUserData(userNo);
        }

        public ulong GetKingdomWealthQuantity(WealthType wealthType)
        {
            ulong quantity;
            _kingdomWealthDictionary.TryGetValue(wealthType, out quantity);
            return quantity;
        }
    }
}
