/*
 * A two-value switch: Activate = 1, with NONE = 0 as default.
 */
namespace QUADABEX {
    public enum SummonRangeActivateType {
        NONE = 0,
        // 사용 
        Activate = 1,
    }
}
