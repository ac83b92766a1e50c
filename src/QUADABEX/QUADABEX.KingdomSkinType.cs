/*
 * Kingdom skin kinds, with NONE 0, Camp 1, Guardian 2.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum KingdomSkinType
    {
        NONE, // 0
        Camp, // 진지
        Guardian // 수호신
    }
}
