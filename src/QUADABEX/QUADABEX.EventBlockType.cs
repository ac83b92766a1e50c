using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Reason input is blocked; None, 0, means input is not blocked.
    /// </summary>
    public enum EventBlockType
    {
        None, // 0
        Loading, // 로딩
        PoorNetwork, // 네트워크가 불안정
    }
}
