namespace QUADABEX {
    /// <summary>
    /// Zero is unset. Values 1 to 3 are in-game moments and the rest are lobby, deck or shop
    /// screens.
    /// </summary>
    public enum TutorialUIType {
        NONE = 0,
        // 인게임 시작
        InGameStart = 1,
        // 인게임 플레이
        InGamePlay = 2,
        // 인게임 결과
        InGameResult = 3,
        // 로비
        Lobby = 4,
        // 로비 대전시작
        LobbyBattleStart = 5,
        // 로비 랭킹
        LobbyRanking = 6,
        // 로비 업적 
        LobbyAchievements = 7,
        // 로비 무료 보급 
        LobbyFreeBooster = 8,
        // 로비 승리 보급 
        LobbyWinBooster = 9,
        // 로비 타일 보급 
        LobbyTileBooster = 10,
        // 로비 약탈
        LobbyPlunder = 11,
        // 로비 약탈 설명 
        LobbyPlunderHelp = 12,
        //로비 킹덤
        LobbyKingdom = 13,
        //로비 상점
        LobbyShop = 14,
        //로비 덱 편성
        LobbyBattleDeck = 15,
        // 덱 편성
        BattleDeck = 16,
        // 덱 편성 UI 
        BattleDeckUI = 17,
        // 덱 편성 업그레이드
        BattleDeckUpgrade = 18,
        // 덱 편성 로비
        BattleDeckLobby = 19,
        // 덱 편성 정리하기 (덱셋팅의 덱 편성합니다 로그 하나 빠짐)
        BattleDeckOrganize = 20,
        // 상점
        Shop = 21,
        // 상점 카드
        ShopCard = 22,
        // 상점 보급
        ShopBooster = 23,
        // 상점 캔디
        ShopCandy = 24,
        // 상점 골드
        ShopGold = 25,
        // 상점 버프
        ShopBuff = 26,
        // 상점 스페셜오퍼
        ShopSpecialOffer = 27,
        // 랭킹정보
        RankingInfo = 28,
        // 업적
        Achievements = 29,
    }
}
