namespace QUADABEX {
    /// <summary>
    /// Zero means no limit. WatchAdvertisement ties the limit to viewing ads.
    /// </summary>
    public enum ShopLimitType {
        // 사용 X
        NONE = 0,
        // 일일 
        Daily = 1,
        // 주간 
        Weekly = 2,
        // 월간 
        Monthly = 3,
        // 광고보기
        WatchAdvertisement = 4,
    }
}
