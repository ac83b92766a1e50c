namespace QUADABEX {
    /// <summary>
    /// Zero is unused. The others pick which kind of special offer is shown.
    /// </summary>
    public enum ShopDisplayType {
        // 사용 안함.
        NONE = 0,
        // 일반 캔디,골드
        SpecialNormal = 1,
        // 카드 
        SpecialCard = 2,
        // 이모티콘 
        SpecialEmoticon = 3,
        // 팩
        SpecialPack = 4
    }
}
