namespace QUADABEX {
    /// <summary>
    /// Zero is unused. Sharing targets are friends or the kingdom.
    /// </summary>
    public enum ReplayShareType {
        // 사용안함.
        NONE = 0,

        // 친구에게 공유(친구 리플레이)
        Friend = 1,

        // 킹덤에 공유(킹덤 리플레이)
        Kingdom = 2,
    }
}
