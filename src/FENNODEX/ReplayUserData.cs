/*
 * Captures one battle participant for replay storage: identity, level, tier, point, team, kingdom
 * mark values and card list. It can be built from either of two network message shapes, and their
 * card lists are converted into ReplayCardData. It is serializable so that it can be saved inside
 * RecordData.userList by BinaryFormatter, and it exposes its fields read-only.
 */
using UnityEngine; 
using System.Collections.Generic;

namespace FENNODEX
{
    [System.Serializable]
    public class ReplayUserData
    {
        private ulong _userNo;
        private string _nick = string.Empty;

        private int _level;
        private int _tier;
        private int _point;

        private List<ReplayCardData> _cardData;
        private int _team;

        private ulong _kingdomNo;
        private string _kingdomName = string.Empty;
        
        private int _kingdomMarkPattern;
        private int _kingdomMarkPatternColor;
        private int _kingdomMarkSymbol;
        private int _kingdomMarkSymbolColor;
        private int _kingdomMarkBorder;
        private int _kingdomLv;

        /// <summary>
        /// Builds from live Protocol.User and Protocol.Kingdom data; battleMode only decides where
        /// the point comes from.
        /// </summary>
        public ReplayUserData(Protocol.User userData, Protocol.Kingdom kingdomData, QUADABEX.BattleModeType battleMode)
        {
            _userNo = userData.UserNo;
            _nick = userData.Nick;
            _level = userData.Level;
            _tier = userData.Tier;
            _cardData = MakeCardData(userData.Cards);
            _team = (int)userData.Team;
            _kingdomNo = userData.KingdomNo;

            // Example: KingdomBattle or KingdomTeamBattle take the kingdom's RoundScore, while any
            // other mode, NONE included, takes the user's LadderPoint.
            switch (battleMode)
            {
                case QUADABEX.BattleModeType.KingdomTeamBattle:
                case QUADABEX.BattleModeType.KingdomBattle:
                    _point = kingdomData.RoundScore;
                    break;
                default:
                    _point = userData.LadderPoint;
                    break;
            }

            // Without kingdom data the name falls back to an empty string and every mark value and
            // the level to 0, so this branch never leaves the name null.
            if (kingdomData != null)
            {
                _kingdomName = kingdomData.KingdomName;
                _kingdomMarkPattern = kingdomData.KingdomMarkPattern;
                _kingdomMarkPatternColor = kingdomData.KingdomMarkPatternColor;
                _kingdomMarkSymbol = kingdomData.KingdomMarkSymbol;
                _kingdomMarkSymbolColor = kingdomData.KingdomMarkSymbolColor;
                _kingdomMarkBorder = kingdomData.KingdomMarkBorder;
                _kingdomLv = kingdomData.KingdomLevel;
            }
            else
            {
                _kingdomName = string.Empty;
                _kingdomMarkPattern = 0;
                _kingdomMarkPatternColor = 0;
                _kingdomMarkSymbol = 0;
                _kingdomMarkSymbolColor = 0;
                _kingdomMarkBorder = 0;
                _kingdomLv = 0;
            }
        }

        /// <summary>
        /// Builds from a MessageProtocol.ReplayUserInfo, which supplies no point or kingdom level
        /// here, so point reads -1 and kingdomLv 0 for participants built this way.
        /// </summary>
        public ReplayUserData(MessageProtocol.ReplayUserInfo userInfo)
        {
            _userNo = userInfo.UserNo;
            _nick = userInfo.Nick;
            _level = userInfo.Level;
            _tier = userInfo.Tier;
            _cardData = MakeCardData(userInfo.Cards);
            // TeamColor is taken as an int directly, where the other constructor casts Team to
            // int.
            _team = userInfo.TeamColor;
            _point = -1;
            _kingdomNo = userInfo.KingdomNo;
            _kingdomName = userInfo.KingdomName;
            _kingdomMarkPattern = userInfo.KingdomMarkPattern;
            _kingdomMarkPatternColor = userInfo.KingdomMarkPatternColor;
            _kingdomMarkSymbol = userInfo.KingdomMarkSymbol;
            _kingdomMarkSymbolColor = userInfo.KingdomMarkSymbolColor;
            _kingdomMarkBorder = userInfo.KingdomMarkBorder;
            _kingdomLv = 0;
        }

        public ulong userNo{ get{ return _userNo; }}
        public string nick{ get{ return _nick; }}
        public int level { get{ return _level; }}
        public int tier { get{ return _tier; }}
        public int point { get{ return _point; }}
        public List<ReplayCardData> cardData { get { return _cardData; }}
        public int team { get { return _team; }}

        public ulong kingdomNo {get{ return _kingdomNo; }}
        public string kingdomName{ get{ return _kingdomName; }}
        public int kingdomMarkPattern{ get{ return _kingdomMarkPattern; }}
        public int kingdomMarkPatternColor{ get{ return _kingdomMarkPatternColor; }}
        public int kingdomMarkSymbol{ get{ return _kingdomMarkSymbol; }}
        public int kingdomMarkSymbolColor{ get{ return _kingdomMarkSymbolColor; }}
        public int kingdomMarkBorder{ get{ return _kingdomMarkBorder; }}
        public int kingdomLv{ get{ return _kingdomLv; }}

        /// <summary>
        /// Both overloads return a new list with one ReplayCardData per input card in the same
        /// order; an empty input gives an empty list.
        /// </summary>
        private List<ReplayCardData> MakeCardData(List<Protocol.Card> unitDataList)
        {
            List<ReplayCardData> unitList = new List<ReplayCardData>();
            ReplayCardData unit = null;

            for (int i = 0; i < unitDataList.Count; ++i)
            {
                unit = new ReplayCardData(unitDataList[i]);
                unitList.Add(unit);
            }

            return unitList;
        }

        private List<ReplayCardData> MakeCardData(List<MessageProtocol.Card> unitDataList)
        {
            List<ReplayCardData> unitList = new List<ReplayCardData>();
            ReplayCardData unit = null;

            for (int i = 0; i < unitDataList.Count; ++i)
            {
                unit = new ReplayCardData(unitDataList[i]);
                unitList.Add(unit);
            }

            return unitList;
        }
    }
}
