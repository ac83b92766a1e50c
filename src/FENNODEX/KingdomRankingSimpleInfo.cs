/*
 * Pairs a data wrapper with the list entry that draws it. A list fills its entries with
 * KingdomRankingSimpleInfoData. OnSetSimpleInfo unwraps it into _kingdomRankingData and writes the
 * rank, mark, level, names, location, member count and score from it. current gives the tapped
 * entry under this type, and kingdomNo lets a click handler read the kingdom without touching the
 * data.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom's row in the kingdom ranking.
    /// </summary>
    public class KingdomRankingSimpleInfoData : DataStructBase
    {
        private KingdomRankingData _kingdomRankingData = null;
        public KingdomRankingData kingdomRankingData { get { return _kingdomRankingData; } }

        public KingdomRankingSimpleInfoData(KingdomRankingData kingdomRankingData_)
        {
            _kingdomRankingData = kingdomRankingData_;
        }
    }

    /// <summary>
    /// A kingdom's ranking entry, with the parts of KingdomTopRankKingdomInfoItem: rank, mark,
    /// level, name, king, location, members and score.
    /// </summary>
    public class KingdomRankingSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// GetPart uses these numbers. This entry has no part 2.
        /// </summary>
        private enum Parts
        {
            kRankLabel = 1,
            kKingdomMarkParent = 3,
            kKingdomLevelLabel = 4,
            kKingdomNameLabel = 5,
            kKingNameLabel = 6,
            kKingdomLocationLabel = 7,
            kKingdomMemberCountLabel = 8,
            kScoreLabel = 9,
        }

        private UILabel _rankLabel = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomLevelLabel = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingNameLabel = null;
        private UILabel _kingdomLocationLabel = null;
        private UILabel _kingdomMemberCountLabel = null;
        private UILabel _scoreLabel = null;

        private KingdomRankingData _kingdomRankingData = null;

        /// <summary>
        /// This hides the base current. The cast gives null when the current entry is of another
        /// type.
        /// </summary>
        public static new KingdomRankingSimpleInfo current
        {
            get { return _current as KingdomRankingSimpleInfo; }
        }

        /// <summary>
        /// 0 for an entry without data.
        /// </summary>
        public ulong kingdomNo
        {
            get { return _kingdomRankingData == null ? 0 : _kingdomRankingData.kingdomNo; }
        }

        protected override void OnInitialize()
        {
            _rankLabel = GetPart<UILabel>(Parts.kRankLabel);
            _kingdomMarkItem = GetPart<UnityEngine.GameObject>(Parts.kKingdomMarkParent).GetComponentInChildren<KingdomMarkItem>();
            _kingdomLevelLabel = GetPart<UILabel>(Parts.kKingdomLevelLabel);
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomNameLabel);
            _kingNameLabel = GetPart<UILabel>(Parts.kKingNameLabel);
            _kingdomLocationLabel = GetPart<UILabel>(Parts.kKingdomLocationLabel);
            _kingdomMemberCountLabel = GetPart<UILabel>(Parts.kKingdomMemberCountLabel);
            _scoreLabel = GetPart<UILabel>(Parts.kScoreLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            KingdomRankingSimpleInfoData infoData = data as KingdomRankingSimpleInfoData;
            // A null wrapper or null ranking data clears _kingdomRankingData, so kingdomNo then
            // gives 0. It returns without touching the labels, which keep the text of the entry's
            // last data.
            _kingdomRankingData = infoData == null ? null : infoData.kingdomRankingData;
            if (_kingdomRankingData == null)
            {
                return;
            }

            _rankLabel.text = _kingdomRankingData.rank.ToString();
            _kingdomMarkItem.SetData(_kingdomRankingData.kingdomMarkTableNoDictionary);
            // The level text is UI string 432 with the level as its argument, as in the kingdom
            // views.
            _kingdomLevelLabel.text = string.Format(TableUIString.GetUIString(432), _kingdomRankingData.kingdomLevel);
            _kingdomNameLabel.text = _kingdomRankingData.kingdomName;
            _kingNameLabel.text = _kingdomRankingData.kingNickName;
            _kingdomLocationLabel.text = _kingdomRankingData.kingdomLocation;
            // Members show as count over maximum; for example, 12 and 30 show as 12/30.
            _kingdomMemberCountLabel.text = _kingdomRankingData.kingdomMemberCount + "/" + _kingdomRankingData.kingdomMaxMemberCount;
            _scoreLabel.text = _kingdomRankingData.score.ToString();
        }
    }
}
