/*
 * NONE is 0, then Card, KingdomCard, ProbabilityCard take 1–3.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum DirectionType
    {
        NONE, // 0
        Card,
        KingdomCard,
        ProbabilityCard
    }
}
