/*
 * Fills one ranking row from a NormalRankingSimpleInfoData. OnInitialize finds the five labels by
 * their part keys, and OnSetSimpleInfo keeps the row's PlayerRankingData and writes its fields
 * into those labels. The kept data backs userNo, and the static current casts the base class's
 * _current to this type.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A player's entry in the ranking lists: rank, nickname, level, kingdom and score. The lists
    /// read the clicked entry's userNo to open the profile.
    /// </summary>
    public class PlayerRankingSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kRankLabel = 1,
            kNickNameLabel = 2,
            kLevelLabel = 3,
            kKingdomNameLabel = 4,
            kScoreLabel = 5,
        }

        private UILabel _rankLabel = null;
        private UILabel _nickNameLabel = null;
        private UILabel _levelLabel = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _scoreLabel = null;

        private PlayerRankingData _playerRankingData = null;

        /// <summary>
        /// Hides the base class's current; the "as" cast makes it null when _current is not a
        /// PlayerRankingSimpleInfo.
        /// </summary>
        public static new PlayerRankingSimpleInfo current
        {
            get { return _current as PlayerRankingSimpleInfo; }
        }

        /// <summary>
        /// Returns 0 while no player data is kept, so a caller reading it from an empty row gets 0
        /// rather than an exception.
        /// </summary>
        public ulong userNo
        {
            get { return _playerRankingData == null ? 0 : _playerRankingData.userNo; }
        }

        protected override void OnInitialize()
        {
            _rankLabel = GetPart<UILabel>(Parts.kRankLabel);
            _nickNameLabel = GetPart<UILabel>(Parts.kNickNameLabel);
            _levelLabel = GetPart<UILabel>(Parts.kLevelLabel);
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomNameLabel);
            _scoreLabel = GetPart<UILabel>(Parts.kScoreLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            NormalRankingSimpleInfoData rankingData = data as NormalRankingSimpleInfoData;
            // Data of any other type, or data without player data, clears the kept data. The early
            // return then leaves the labels with whatever text they already had.
            _playerRankingData = (rankingData == null) ? null : rankingData.playerRankingData;
            if (_playerRankingData == null)
            {
                return;
            }

            _rankLabel.text = _playerRankingData.rank.ToString();
            _nickNameLabel.text = _playerRankingData.nickName;
            _levelLabel.text = _playerRankingData.level.ToString();
            // Kingdom number 0 is no kingdom.
            _kingdomNameLabel.text = (_playerRankingData.kingdomNo == 0) ? "-" : _playerRankingData.kingdomName;
            _scoreLabel.text = Util.GetPriceStringFromValue(_playerRankingData.score);
        }
    }
}
