/*
 * Two-state flag where NONE is 0 and Activate is 1.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum BattleRevisionActivateType
    {
        NONE, // 0
        Activate
    }
}
