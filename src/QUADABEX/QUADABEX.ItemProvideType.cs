using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// How reward items are given: Random picks for the player, Select lets the player choose.
    /// </summary>
    public enum ItemProvideType
    {
        NONE, // 0
        Random,         // 랜덤 지급
        Select,         // 선택 지급
    }
}
