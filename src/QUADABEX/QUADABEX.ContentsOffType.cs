using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Content that can be switched off. NONE, 0, means nothing is switched off.
    /// </summary>
    public enum ContentsOffType
    {
        NONE, // 0
        NormalBattle, // 일반 전투
        Kingdom, // 왕국
        Shop, // 상점
        FriendshipBattle, // 우호 전투

        /// <summary>
        /// The blank line above does not change numbering: CardUpgrade is 5.
        /// </summary>
        CardUpgrade, // 카드 강화
    }
}
