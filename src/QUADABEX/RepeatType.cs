namespace QUADABEX {
    /// <summary>
    /// Zero is unused. Repeat means a count to reach each day, and NotRepeat means a count to reach
    /// within a limit.
    /// </summary>
    public enum RepeatType {
        // 사용 X
        NONE = 0,
        // 하루 몇 번 해야한다 
        Repeat = 1,
        // 몇 번 안에 처리해야한다 
        NotRepeat = 2,
    }
}
