using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// UI elements shown while an event runs; each value is a display time in seconds.
    /// </summary>
    public enum EventUIType
    {
        NONE, // 0
        QuestSeven, // 이벤트 7일 퀘스트 연결 (단위 : 초)
        AchievementOne, // 업적 시간 노출 (단위 : 초)
        AchievementButton, // 업적 버튼 시간 노출 (단위 : 초)
    }
}
