using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One of a season's top kingdoms in the hall of fame's season page.
    /// </summary>
    public class KingdomHallOfFameDetailSimpleInfoData : DataStructBase
    {
        private KingdomSeasonTopRankDetailData _kingdomSeasonTopRankDetailData = null;
        public KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData { get { return _kingdomSeasonTopRankDetailData; } }

        public KingdomHallOfFameDetailSimpleInfoData(KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData_)
        {
            _kingdomSeasonTopRankDetailData = kingdomSeasonTopRankDetailData_;
        }
    }

    /// <summary>
    /// A top kingdom's entry: its season rank, mark, name, king and season score. The season page
    /// also keeps one outside its list as the header of the selected kingdom.
    /// </summary>
    public class KingdomHallOfFameDetailSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kRankLabel = 1,
            kKingdomMark = 3,
            kKingdomName = 4,
            kKingdomLeaderName = 6,
            kKingdomSeasonScore = 7,
        }

        private UILabel _rankLabel = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingdomLeaderNameLabel = null;
        private UILabel _kingdomSeasonScoreLabel = null;

        private KingdomSeasonTopRankDetailData _kingdomSeasonTopRankDetailData = null;
        public KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData { get { return _kingdomSeasonTopRankDetailData; } }

        public static new KingdomHallOfFameDetailSimpleInfo current
        {
            get { return _current as KingdomHallOfFameDetailSimpleInfo; }
        }

        /// <summary>
        /// Sets the entry up now rather than on its first use, for an entry that is not in a list;
        /// SimpleInfoBase sets up on the first click function given, and none is given yet.
        /// </summary>
        public void Initialize()
        {
            SetSimpleInfoFuncUnit(null);
        }

        protected override void OnInitialize()
        {
            _rankLabel = GetPart<UILabel>(Parts.kRankLabel);
            _kingdomMarkItem = GetPart<UnityEngine.GameObject>(Parts.kKingdomMark).GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomName);
            _kingdomLeaderNameLabel = GetPart<UILabel>(Parts.kKingdomLeaderName);
            _kingdomSeasonScoreLabel = GetPart<UILabel>(Parts.kKingdomSeasonScore);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            KingdomHallOfFameDetailSimpleInfoData infoData = data as KingdomHallOfFameDetailSimpleInfoData;
            _kingdomSeasonTopRankDetailData = infoData == null ? null : infoData.kingdomSeasonTopRankDetailData;
            if (_kingdomSeasonTopRankDetailData == null)
            {
                return;
            }

            _rankLabel.text = _kingdomSeasonTopRankDetailData.rank.ToString();
            _kingdomMarkItem.SetData(_kingdomSeasonTopRankDetailData.kingdomMarkTableNoDictionary);
            _kingdomNameLabel.text = _kingdomSeasonTopRankDetailData.kingdomName;
            _kingdomLeaderNameLabel.text = _kingdomSeasonTopRankDetailData.kingNickName;
            _kingdomSeasonScoreLabel.text = _kingdomSeasonTopRankDetailData.score.ToString();
        }
    }
}
