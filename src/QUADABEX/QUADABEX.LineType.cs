using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Lines Top, Middle, Bottom are 1–3 after NONE at 0.
    /// </summary>
    public enum LineType
    {
        NONE, // 0
        Top,
        Middle,
        Bottom,
        /// <summary>
        /// Count is 4, which counts NONE along with the three lines.
        /// </summary>
        Count
    }
}
