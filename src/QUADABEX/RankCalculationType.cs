/*
 * Three rank comparison modes, 1 to 3, after NONE = 0.
 */
namespace QUADABEX {
    public enum RankCalculationType {
        NONE = 0,
        // 이상 
        Above = 1,
        // 이하 
        Lessthan = 2,
        // 등수 
        Rank = 3,
    }
}
