using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Rarity tiers in rising order from Normal (1) to Legend (5), so code can compare them as
    /// numbers.
    /// </summary>
    public enum CardRarity
    {
        /// <summary>
        /// 0 is not a rarity and is what an unset value holds.
        /// </summary>
        NONE,       // 0
        Normal,     // 일반 카드
        Rare,       // 레어 카드
        Unique,     // 유니크 카드
        Hero,       // 히어로 카드
        Legend      // 레전드 카드
    }
}
