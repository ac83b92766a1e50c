/*
 * Holds and shows one ended season's row in the kingdom hall of fame. The data class wraps a
 * season's top-rank record. SimpleInfoBase hands it to the entry, and the entry writes the season
 * number, date term, mark, kingdom name, king and score into its labels. Data that is null or of
 * another type clears the held record, so seasonNo reads 0.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One ended season's row in the kingdom hall of fame.
    /// </summary>
    public class KingdomHallOfFameSimpleInfoData : DataStructBase
    {
        private KingdomSeasonTopRankData _kingdomSeasonTopRankData = null;
        public KingdomSeasonTopRankData kingdomSeasonTopRankData { get { return _kingdomSeasonTopRankData; } }

        public KingdomHallOfFameSimpleInfoData(KingdomSeasonTopRankData kingdomSeasonTopRankData_)
        {
            _kingdomSeasonTopRankData = kingdomSeasonTopRankData_;
        }
    }

    /// <summary>
    /// A season's entry: the season and its dates, and the kingdom that topped it with its mark,
    /// name, king and season score.
    /// </summary>
    public class KingdomHallOfFameSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// The values are the keys GetPart takes to find each widget, so they must keep matching
        /// the entry's parts.
        /// </summary>
        private enum Parts
        {
            kSeason = 1,
            kSeasonTerm = 2,
            kKingdomMark = 3,
            kKingdomName = 4,
            kKingdomLeaderName = 6,
            kKingdomSeasonScore = 7,
        }

        private UILabel _seasonLabel = null;
        private UILabel _seasonTermLabel = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingdomLeaderNameLabel = null;
        private UILabel _kingdomSeasonScoreLabel = null;

        private KingdomSeasonTopRankData _kingdomSeasonTopRankData = null;

        /// <summary>
        /// The new property hides the base one; the as-cast gives null when the base's current
        /// entry is not of this type.
        /// </summary>
        public static new KingdomHallOfFameSimpleInfo current
        {
            get { return _current as KingdomHallOfFameSimpleInfo; }
        }

        /// <summary>
        /// 0 for an entry without data.
        /// </summary>
        public ulong seasonNo
        {
            get { return _kingdomSeasonTopRankData == null ? 0 : _kingdomSeasonTopRankData.seasonNo; }
        }

        protected override void OnInitialize()
        {
            _seasonLabel = GetPart<UILabel>(Parts.kSeason);
            _seasonTermLabel = GetPart<UILabel>(Parts.kSeasonTerm);
            _kingdomMarkItem = GetPart<UnityEngine.GameObject>(Parts.kKingdomMark).GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomName);
            _kingdomLeaderNameLabel = GetPart<UILabel>(Parts.kKingdomLeaderName);
            _kingdomSeasonScoreLabel = GetPart<UILabel>(Parts.kKingdomSeasonScore);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            KingdomHallOfFameSimpleInfoData infoData = data as KingdomHallOfFameSimpleInfoData;
            // Clearing the record first makes seasonNo read 0 for empty data, while the labels
            // keep the text of the previous data until new data arrives.
            _kingdomSeasonTopRankData = infoData == null ? null : infoData.kingdomSeasonTopRankData;
            if (_kingdomSeasonTopRankData == null)
            {
                return;
            }

            // UI string 387 names a season by its number, as the ranking popup does.
            _seasonLabel.text = string.Format(TableUIString.GetUIString(387), _kingdomSeasonTopRankData.seasonNo);
            // startTime and endTime are Unix times; both are turned into DateTime values before
            // the date range is formatted.
            _seasonTermLabel.text = FENNODEXUtil.GetDateTermString(Util.ConvertUnixTimeToDateTime(_kingdomSeasonTopRankData.startTime), Util.ConvertUnixTimeToDateTime(_kingdomSeasonTopRankData.endTime));
            _kingdomMarkItem.SetData(_kingdomSeasonTopRankData.kingdomMarkTableNoDictionary);
            _kingdomNameLabel.text = _kingdomSeasonTopRankData.kingdomName;
            _kingdomLeaderNameLabel.text = _kingdomSeasonTopRankData.kingNickName;
            // The score is written as a plain number, with no grouping separators.
            _kingdomSeasonScoreLabel.text = _kingdomSeasonTopRankData.score.ToString();
        }
    }
}
