using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Whether an event is running. NONE, 0, is separate from NotEventApply, 1, so an unset value
    /// is not read as off.
    /// </summary>
    public enum EventConditionType
    {
        NONE, // 0
        NotEventApply, // 이벤트 중이 아님
        EventApply // 이벤트 중
    }
}
