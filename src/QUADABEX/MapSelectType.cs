namespace QUADABEX {
    /// <summary>
    /// Zero means unused, so an unset field reads as no choice.
    /// </summary>
    public enum MapSelectType {
        // 사용안함
        NONE = 0,
        // 유저 티어
        UserTier = 1,
        // 유저 티어 랜덤
        UserTierRandom = 2,
        // 선택
        Select = 3,
    }
}
