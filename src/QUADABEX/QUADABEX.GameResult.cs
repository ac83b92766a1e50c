using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Battle outcome; NONE, 0, means no result yet.
    /// </summary>
    public enum GameResult
    {
        NONE,               // 0
        Win,                // 승리
        Lose,               // 패배
        Draw,                // 무승부
        /// <summary>
        /// Win decided by the difference in castle health, kept apart from Win so it can be handled
        /// on its own.
        /// </summary>
        CastleWin           // 성 체력 차이로 인한 승리
    }
}
