namespace QUADABEX {
    /// <summary>
    /// Values 3 to 5 are the event-period forms of the normal quest kinds.
    /// </summary>
    public enum QuestType {
        NONE = 0,
        // 업적
        Achievement = 1,
        // 일일
        DailyQuest = 2,
        // 이벤트(이벤트 기간 O)
        EventQuest = 3,
        // 일일(이벤트 기간 O)
        EventDaily = 4,
        // 업적(이벤트 기간 O)
        EventAchievement = 5,
    }
}
