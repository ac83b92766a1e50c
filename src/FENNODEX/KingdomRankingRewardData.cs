/*
 * Keeps, per kingdom and per battle schedule type, the number of the last ranking whose kingdom
 * reward was taken. ConvertToData reads the response fields kingdomNo, battleScheduleType and
 * lastRankingNo, and returns null for a null response. UpdateData replaces lastRankingNo on the
 * entry with the same kingdom and type.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The last ranking of one kind (round or season) whose kingdom reward the king has taken.
    /// </summary>
    public class KingdomRankingRewardData
    {
        private ulong _kingdomNo = 0;
        private KingdomBattleScheduleType _kingdomBattleScheduleType = KingdomBattleScheduleType.NONE;
        private ulong _lastRankingNo = 0;

        public KingdomRankingRewardData(ulong kingdomNo_, KingdomBattleScheduleType kingdomBattleScheduleType_, ulong lastRankingNo_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomBattleScheduleType = kingdomBattleScheduleType_;
            _lastRankingNo = lastRankingNo_;
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public ulong lastRankingNo { get { return _lastRankingNo; } }

        public static KingdomRankingRewardData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            return new KingdomRankingRewardData(res.DecodeUInt64("kingdomNo"), (KingdomBattleScheduleType)res.DecodeInt("battleScheduleType"), res.DecodeUInt64("lastRankingNo"));
        }

        /// <summary>
        /// Kingdom and schedule type identify the entry. Another kingdom or type logs an error and
        /// keeps the old number; otherwise the new number is copied as is, lower or higher.
        /// </summary>
        public void UpdateData(KingdomRankingRewardData kingdomRankingRewardData)
        {
            if (_kingdomNo != kingdomRankingRewardData.kingdomNo || _kingdomBattleScheduleType != kingdomRankingRewardData.kingdomBattleScheduleType)
            {
                Debug.LogError("[KingdomRankingRewardData] UpdateData, kingdomNo or type is not equal.");
                return;
            }

            _lastRankingNo = kingdomRankingRewardData.lastRankingNo;
        }
    }
}
