using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Movement layer of a unit; NONE, 0, means no layer has been set.
    /// </summary>
    public enum FlyingType
    {
        NONE, // 0
        Ground, // 지상
        Flying, // 공중
        /// <summary>
        /// Both layers, for what a unit can attack (3).
        /// </summary>
        All,
    }
}
