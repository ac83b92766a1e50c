/*
 * Display-side copies of replay participants: ReplayUserInfo copies one ReplayUserData and turns
 * each of its cards into a ReplayUnit, and ReplayScore pairs a team colour with a score. Unlike
 * the stored replay types, these have public setters and no [Serializable] attribute, so
 * BinaryFormatter in StorageReplay cannot store them directly.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    public class ReplayUserInfo
    {
        /// <summary>
        /// Renames kingdomLv to kingdomLevel and team to teamColor; units follows the card order,
        /// so an empty card list gives an empty units list.
        /// </summary>
        public ReplayUserInfo(ReplayUserData userData)
        {
            userNo = userData.userNo;
            nick = userData.nick;
            point = userData.point;
            level = userData.level;
            tier = userData.tier;
            kingdomNo = userData.kingdomNo;
            kingdomName = userData.kingdomName;
            kingdomLevel = userData.kingdomLv;
            kingdomMarkPattern = userData.kingdomMarkPattern;
            kingdomMarkPatternColor = userData.kingdomMarkPatternColor;
            kingdomMarkSymbol = userData.kingdomMarkSymbol;
            kingdomMarkSymbolColor = userData.kingdomMarkSymbolColor;
            kingdomMarkBorder = userData.kingdomMarkBorder;
            teamColor = userData.team;

            units = new List<ReplayUnit>();
            ReplayUnit unit = null;

            for (int i = 0; i < userData.cardData.Count; ++i)
            {
                unit = new ReplayUnit(userData.cardData[i]);
                units.Add(unit);
            }
        }

        public ulong userNo { get; set; }
        public string nick { get; set; }
        public int point { get; set; }
        public int level { get; set; }
        public int tier { get; set; }
        public ulong kingdomNo { get; set; }
        public string kingdomName { get; set; }

        public int kingdomLevel { get; set; }

        public int kingdomMarkPattern { get; set; }
        public int kingdomMarkPatternColor { get; set; }
        public int kingdomMarkSymbol { get; set; }
        public int kingdomMarkSymbolColor { get; set; }
        public int kingdomMarkBorder { get; set; }

        public int teamColor { get; set; }

        public List<ReplayUnit> units { get; set; }
    }

    public class ReplayUnit
    {
        /// <summary>
        /// Only three card values are carried over, with cardNo stored as unitNo.
        /// </summary>
        public ReplayUnit(ReplayCardData unit)
        {
            unitNo = unit.cardNo;
            tableNo = unit.tableNo;
            level = unit.level;
        }

        public ulong unitNo { get; set; }
        public int tableNo { get; set; }
        public int level { get; set; }
    }

    /// <summary>
    /// Holds a team colour and its score as plain settable values, with no link to any user.
    /// </summary>
    public class ReplayScore
    {
        public ReplayScore(int team_, int score_)
        {
            teamColor = team_;
            score = score_;
        }

        public int teamColor { get; set; }
        public int score { get; set; }
    }
}
