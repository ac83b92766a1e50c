namespace QUADABEX {
    /// <summary>
    /// Zero means no time limit. AfterPurchase counts the window from the moment of purchase.
    /// </summary>
    public enum ShopLimitTimeType {
        // 사용안함 
        NONE = 0,

        // 매일 정오
        AtExactlyNoon = 1,

        // 구매 후 3일간
        AfterPurchase = 2
    }
}
