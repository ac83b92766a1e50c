using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Actions a kingdom role may be granted. Values are positional, so append new actions at the
    /// end.
    /// </summary>
    public enum KingdomAuthorityType
    {
        NONE,                       // 0
        KingdomSetting,             // 왕국 설정
        LikeReset,                  // 호감도 초기화
        DeckSetting,                // 덱 설정
        Mandate,                    // 임명
        Deportation,                // 추방
        Dissolution,                // 해산
        KingdomCardBuy,             // 왕국 카드 구매
        KingdomCardUpgrade,         // 왕국 카드 강화

        /// <summary>
        /// Blank lines do not change numbering: CastleUpgrade is 9.
        /// </summary>
        CastleUpgrade,              // 성 강화
        GuardianUpgrade,            // 수호신 강화

        /// <summary>
        /// JoinAcceptance is 11, the last value.
        /// </summary>
        JoinAcceptance              // 가입 수락
    }
}
