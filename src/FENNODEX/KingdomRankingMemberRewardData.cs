/*
 * Keeps, per user and per battle schedule type, the number of the last ranking rewarded to that
 * user. ConvertToData reads the response fields userNo, battleScheduleType and lastRankingNo, and
 * returns null for a null response. UpdateData moves lastRankingNo on the entry with the same user
 * and type.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The last ranking of one kind (round or season) whose member reward this user has taken.
    /// </summary>
    public class KingdomRankingMemberRewardData
    {
        private ulong _userNo = 0;
        private KingdomBattleScheduleType _kingdomBattleScheduleType = KingdomBattleScheduleType.NONE;
        private ulong _lastRankingNo = 0;

        public KingdomRankingMemberRewardData(ulong userNo_, KingdomBattleScheduleType kingdomBattleScheduleType_, ulong lastRankingNo_)
        {
            _userNo = userNo_;
            _kingdomBattleScheduleType = kingdomBattleScheduleType_;
            _lastRankingNo = lastRankingNo_;
        }

        public ulong userNo { get { return _userNo; } }
        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public ulong lastRankingNo { get { return _lastRankingNo; } }

        public static KingdomRankingMemberRewardData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            return new KingdomRankingMemberRewardData(res.DecodeUInt64("userNo"), (KingdomBattleScheduleType)res.DecodeInt("battleScheduleType"), res.DecodeUInt64("lastRankingNo"));
        }

        /// <summary>
        /// The match is on user and schedule type, since lastRankingNo is the value being replaced.
        /// A mismatch logs an error and leaves the entry as it was. The new number is copied as is,
        /// even when it is lower than the old one.
        /// </summary>
        public void UpdateData(KingdomRankingMemberRewardData kingdomRankingMemberRewardData)
        {
            if (_userNo != kingdomRankingMemberRewardData.userNo || _kingdomBattleScheduleType != kingdomRankingMemberRewardData.kingdomBattleScheduleType)
            {
                Debug.LogError("[KingdomRankingMemberRewardData] UpdateData, userNo or type is not equal.");
                return;
            }

            _lastRankingNo = kingdomRankingMemberRewardData.lastRankingNo;
        }
    }
}
