using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Base used to set levels for a battle; NONE, 0, means no base has been chosen.
    /// </summary>
    public enum LVCalibrationType
    {
        NONE, // 0
        AIBase,         // 상대 기준
        UserHand,       // 유저1 패 기준
        Select,         // 설정 기준
    }
}
