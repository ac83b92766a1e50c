using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Whether a logged amount was gained or spent.
    /// </summary>
    public enum LogUseType
    {
        NONE, // 0
        Acquisition, // 획득
        Use, // 사용
    }
}
