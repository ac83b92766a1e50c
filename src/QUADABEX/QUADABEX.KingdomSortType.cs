/*
 * Kingdom sort keys, with NONE 0, Season 1, Round 2.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum KingdomSortType
    {
        NONE, // 0
        Season, // 시즌
        Round // 라운드
    }
}
