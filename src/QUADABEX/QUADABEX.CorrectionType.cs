/*
 * Defines only NONE, so the sole value is 0.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum CorrectionType
    {
        NONE, // 0
    }
}
