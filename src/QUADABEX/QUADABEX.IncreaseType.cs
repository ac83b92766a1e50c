/*
 * Rounding choices, with NONE 0, RoundOff 1, RoundHalfDown 2.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum IncreaseType
    {
        NONE, // 0
        RoundOff, // 반올림
        RoundHalfDown, // 올림
    }
}
