namespace QUADABEX {
    /// <summary>
    /// Zero is unset. Every other value names one action that moves a quest forward.
    /// </summary>
    public enum QuestTargetType {
        NONE = 0,
        // 레벨 달성
        LVAttainment = 1,
        // 랭킹 달성
        AchieveRanking = 2,
        // 게임재화획득(골드)
        GoldCollection = 3,
        // 게임재화획득(캔디)
        CandyCollection = 4,
        // 카드획득
        CardCollection = 5,
        // 기부카드
        UserDonation = 6,
        // 킹덤타운 
        KingdomDonation = 7,
        // 친구와 일반 대전 
        FriendBattle = 8,
        // 리플을 다른 유저에게 공유 
        Replay = 9,
        // n 판 했는지 
        NormalBattleChallenge = 10,
        // 일반 배틀 1판 승리 
        NormalBattleWin = 11,
        // 일반 배틀 n 판 승리횟수 
        NormalBattleWins = 12,
        // 일반 배틀 n 전후 패배 
        NormalBattleLose = 13,
        // 약탈전 도전 
        PlunderBattleChallenge = 14,
        // 약탈전 승리 
        PlunderBattleWin = 15,
        // 킹덤 가입 
        JoinKingdom = 16,
        // 킹덤 배틀 도전 
        KingdomBattleChallenge = 17,
        // 킹덤 배틀 승리 
        KingdomBattleWin = 18,
        // 이벤트 중 랭킹 달성 
        EventAchieveRanking = 19,
        // 리그 ?성 달성 
        AchieveLeague = 20,
        //이벤트 중 리그 ?성 달성
        EventAchieveLeague = 21,
        // 추천시스템 진행중 n명 추천 달성 
        RecommendationCount = 22,
        // 추천시스템 미등록상태이면서 등록 
        RegisterforRecommendation = 23,
        // 카드 업그레이드 
        CardUpgrade = 24,
        // 다른 유저 프로필 보기 
        ViewYourOpponentProfile = 25,
        // Modify data on DB
        ModifyDB = 26,
    }
}
