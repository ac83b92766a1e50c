using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One player's ranking row (ladder, plunder or league) for the ranking lists.
    /// </summary>
    public class NormalRankingSimpleInfoData : DataStructBase
    {
        private PlayerRankingData _playerRankingData = null;
        public PlayerRankingData playerRankingData { get { return _playerRankingData; } }

        public NormalRankingSimpleInfoData(PlayerRankingData playerRankingData_)
        {
            _playerRankingData = playerRankingData_;
        }
    }
}
