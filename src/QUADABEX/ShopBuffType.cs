/*
 * Five shop buff kinds numbered 1 to 5, with NONE = 0.
 */
namespace QUADABEX {
    public enum ShopBuffType {
        NONE = 0,
        GoldUp = 1,
        CardUp = 2,
        PackOpenTimeDown = 3,
        DailyCandy = 4,
        DailyBooster = 5,
    }
}
