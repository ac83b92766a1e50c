namespace QUADABEX {
    /// <summary>
    /// Zero is the unset value. Each other value names one measure used when matching players.
    /// </summary>
    public enum MatchingConditionType {
        NONE = 0,
        // 일반전
        NormalBattleScore = 1,

        // 킹덤전
        KingdomRoundScore = 2,

        // 유저레벨
        PlayerLv = 3,

        // 킹덤 레벨
        KingdomLv = 4,

        // 승률
        WinningRate = 5,

        // 네트워크 
        Network = 6,

        // 킹덤 보정
        KingdomCardLvRevise = 7,

        // 리그전
        LeagueBattleScore = 8,
    }
}
