/*
 * Kingdom location, with NONE 0, Global 1, Local 2.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum KingdomLocationType
    {
        NONE, // 0
        Global, // 월드
        Local // 로컬
    }
}
