/*
 * Holds a count of battles for one battle mode and result type, built from a server response by
 * ConvertToData.
 */
namespace FENNODEX
{
    using UnityEngine;
    using QUADABEX;

    public class BattleResultData
    {
        private BattleModeType _battleModeType;
        public BattleModeType battleModeType { get { return _battleModeType; } }

        private GameResult _resultType;
        public GameResult resultType { get { return _resultType; } }

        private int _count = 0;
        public int count { get { return _count; } }

        /// <summary>
        /// The integer arguments are cast straight to the enums, so values outside the defined
        /// members are kept as they are rather than rejected.
        /// </summary>
        public BattleResultData(int battleModeType_, int resultType_, int count_)
        {
            _battleModeType = (BattleModeType)battleModeType_;
            _resultType = (GameResult)resultType_;
            _count = count_;
        }

        /// <summary>
        /// Returns null for a null response; otherwise reads the battleType, resultType and count
        /// keys.
        /// </summary>
        public static BattleResultData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            int battleModeType = res.DecodeInt("battleType");
            int resultType = res.DecodeInt("resultType");
            int count = res.DecodeInt("count");

            BattleResultData pakBattleResultData = new BattleResultData(battleModeType, resultType, count);

            return pakBattleResultData;
        }
    }
}
