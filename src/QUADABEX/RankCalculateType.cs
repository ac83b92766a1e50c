/*
 * Holds a single mode, Percentage = 1, besides the default NONE = 0.
 */
namespace QUADABEX {
    public enum RankCalculateType {
        NONE = 0,
        Percentage = 1,
    }
}
