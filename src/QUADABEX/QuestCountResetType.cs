namespace QUADABEX {
    /// <summary>
    /// Zero is unused. Reset and NotReset decide whether a quest's progress count is cleared.
    /// </summary>
    public enum QuestCountResetType {
        // 사용 X
        NONE = 0,
        //초기화 웨이브 클리어 
        Reset = 1,
        //안함 유저 사망  
        NotReset = 2,
    }
}
