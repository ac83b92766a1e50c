/*
 * NONE is 0, then Count, Time, Life, HP take 1–4.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum BmoGameLifeType
    {
        NONE, // 0
        Count,
        Time,
        Life,
        HP
    }
}
