/*
 * Kingdom search fields, with NONE 0, KingdomName 1, KingdomMasterName 2.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum KingdomSearchType
    {
        NONE, // 0
        KingdomName, // 왕국명
        KingdomMasterName // 왕국장이름
    }
}
