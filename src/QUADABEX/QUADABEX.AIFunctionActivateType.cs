/*
 * Two-state flag where NONE is 0 and Activate is 1.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum AIFunctionActivateType
    {
        NONE, // 0
        Activate
    }
}
