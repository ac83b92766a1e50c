/*
 * Seasons 1 to 3. Count = 4 is one past Season03.
 */
namespace QUADABEX {
    public enum SeasonType {
        NONE = 0,
        Season01 = 1,
        Season02 = 2,
        Season03 = 3,
        Count = 4
    }
}
