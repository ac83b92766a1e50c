/*
 * Holds one kingdom's place in one ranking. ConvertToData reads it from the response fields
 * kingdomNo, battleScheduleType, rankingNo, rank and percentage, and returns null for a null
 * response. UpdateData later copies a newer rank and percentage onto the existing entry for the
 * same kingdom and ranking.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Where a kingdom finished in one ranking (a round or a season): the ranking's number, the
    /// kingdom's rank and the percentage of kingdoms at or above it, which picks its reward.
    /// </summary>
    public class KingdomRankingInfoData
    {
        private ulong _kingdomNo = 0;
        private KingdomBattleScheduleType _kingdomBattleScheduleType = KingdomBattleScheduleType.NONE;
        private ulong _rankingNo = 0;
        private int _rank = 0;
        private float _percentage = 0f;

        public KingdomRankingInfoData(ulong kingdomNo_, KingdomBattleScheduleType kingdomBattleScheduleType_, ulong rankingNo_, int rank_, float percentage_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomBattleScheduleType = kingdomBattleScheduleType_;
            _rankingNo = rankingNo_;
            _rank = rank_;
            _percentage = percentage_;
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public ulong rankingNo { get { return _rankingNo; } }
        public int rank { get { return _rank; } }
        public float percentage { get { return _percentage; } }

        public static KingdomRankingInfoData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            // The schedule type arrives as an int and is cast to the enum as is.
            return new KingdomRankingInfoData(res.DecodeUInt64("kingdomNo"), (KingdomBattleScheduleType)res.DecodeInt("battleScheduleType"),
                                              res.DecodeUInt64("rankingNo"), res.DecodeInt("rank"), res.DecodeFloat("percentage"));
        }

        /// <summary>
        /// Only rank and percentage change; the kingdom, ranking number and schedule type keep
        /// their first values. Data for another kingdom or ranking logs an error and changes
        /// nothing. For example, the entry for kingdom 7, ranking 3 ignores data for kingdom 7,
        /// ranking 4. The schedule type is not compared.
        /// </summary>
        public void UpdateData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            if (_kingdomNo != kingdomRankingInfoData.kingdomNo || _rankingNo != kingdomRankingInfoData.rankingNo)
            {
                Debug.LogError("[KingdomRankingInfoData] UpdateData, kingdomNo or rankingNo is not equal.");
                return;
            }

            _rank = kingdomRankingInfoData.rank;
            _percentage = kingdomRankingInfoData.percentage;
        }
    }
}
