using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Help page topics; NONE, 0, means no topic.
    /// </summary>
    public enum HelpType
    {
        NONE, // 0
        User, // 유저
        Deck, // 덱
        Card, // 카드
        Pack, // 팩
        ActivityLog, // 활동 로그
        Shop, // 상점
        Achievements, // 업적
        Friend, // 친구
        Ranking, // 랭킹
        KingdomHallOfFame, // 왕국 명예의 전당
        NormalBattle, // 일반전투
        PlunderBattle, // 약탈전투
        Kingdom, // 왕국
        KingdomBattle, // 왕국 전투
        KingdomDeckSetting, // 왕국덱 설정
        Special // 특수왕국 도움말
    }
}
