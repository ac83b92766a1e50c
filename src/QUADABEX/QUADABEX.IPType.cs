/*
 * NONE is 0, followed by eight named entries implicitly numbered 1 through 8.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum IPType
    {
        NONE, // 0
        AdventureTime,
        Ben10,
        ThePowerpuffGirls,
        UncleGrandpa,
        MightyMagiswords,
        StevenUniverse,
        WeBareBears,
        RegularShow
    }
}
