using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Kinds of entries in the kingdom history.
    /// </summary>
    public enum KingdomHistoryType
    {
        NONE, // 0
        LevelUp, // 레벨업
        NonUnitLevelUp, // 건물 이외 레벨업
        BuyCard, // 카드 구매
        CardLevelUp, // 카드 레벨업
        KingdomDonation, // 왕국 기부
        BuySpecial, // 특수 구매
        KingdomBox, // 왕의 상자
    }
}
