using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Visibility of a card; NONE, 0, means no visibility has been set.
    /// </summary>
    public enum CardPublicType
    {
        NONE,       // 0
        Open,       // 공개
        Close,      // 비공개
        Prearranged // 사전 정의된
    }
}
