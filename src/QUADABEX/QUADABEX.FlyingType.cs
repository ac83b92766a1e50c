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
        /// As an attack layer, NONE means both layers: the battle core compares with NONE and
        /// other callers with All, so All is NONE under its other name.
        /// </summary>
        All = NONE,
    }
}
