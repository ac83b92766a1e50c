/*
 * A skip button setting: Use = 1, NotUse = 2, and NONE = 0 as default.
 */
namespace QUADABEX {
    public enum SkipButtonExposure {
        NONE = 0,
        Use = 1,
        NotUse = 2,
    }
}
