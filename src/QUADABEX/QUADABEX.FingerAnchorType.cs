using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Where the tutorial pointer sits on its target. The eight edges run clockwise from
    /// BottomLeft, and Center, 9, comes last.
    /// </summary>
    public enum FingerAnchorType
    {
        /// <summary>
        /// 0 means no anchor has been set.
        /// </summary>
        NONE, // 0
        BottomLeft, // 좌하단
        Left, // 왼쪽
        TopLeft, // 좌상단
        Top, // 상단
        TopRight, // 우상단
        Right, // 우측
        BottomRight, // 우하단
        Bottom, // 하단
        Center // 중앙
    }
}
