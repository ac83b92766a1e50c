using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Battle modes. Values are positional and may be shared with saved or transmitted data, so
    /// only append.
    /// </summary>
    public enum BattleModeType
    {
        NONE,               // 0
        /// <summary>
        /// Ladder is 1; NONE, 0, means no mode has been chosen yet.
        /// </summary>
        Ladder,             // 사다리
        Plunder,            // 약탈
        KingdomBattle,      // 왕국전
        KingdomFriendshipBattle,        // 왕국 우호 전투
        FriendshipBattle,   // 우호 전투
        /// <summary>
        /// The three plunder difficulties run in order, 6 to 8.
        /// </summary>
        PlunderNormal,      // 약탈 쉬움
        PlunderHard,        // 약탈 보통
        PlunderHell,        // 약탈 어려움
        KingdomTeamBattle, // 왕국 팀전
        TutorialBattle, // 튜토리얼 전투
        Training, // 훈련
        League,        // 리그
        /// <summary>
        /// Last entry, 13; new modes go after it.
        /// </summary>
        LadderAI,      // 이벤트 내 사다리 보스 전용
    }
}
