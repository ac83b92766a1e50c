/*
 * Three states: NONE = 0 as default, Search = 1 and NotSearch = 2.
 */
namespace QUADABEX {
    public enum TargetDeadReSearchType {
        NONE = 0,
        Search = 1,
        NotSearch = 2,
    }
}
