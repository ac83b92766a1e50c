using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// How players join a kingdom; NONE, 0, means no join rule has been set.
    /// </summary>
    public enum KingdomJoinType
    {
        NONE, // 0
        Open, // 누구나 바로가입
        Approval, // 승인가입가능
        Closed, // 가입불가능
    }
}
