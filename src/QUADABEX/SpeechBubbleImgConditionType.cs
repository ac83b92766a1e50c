namespace QUADABEX {
    /// <summary>
    /// Zero is unused. Values 1 to 23 are lobby and plunder conditions, and 100 and up are a
    /// separate group for ads and battle counts.
    /// </summary>
    public enum SpeechBubbleImgConditionType {
        // 사용 X
        NONE = 0,
        // 일반대전 대전대기
        LobbyWaitingBattle = 1,
        // 약탈전 대전대기
        LobbyWaitingPlunder = 2,
        // 캔디 무료 구매 가능일 때 OR 타일변환횟수 1~4일 때
        LobbyWaitingTileBooster = 3,
        // 부스터팩 슬롯 하나라도 비었을 때
        LobbyWaitingFreeBooster = 4,
        // 킹덤수호가능 상태 ( 킹덤 보유 OR 킹덤 가입가능 )
        LobbyWaitingKingdom = 5,
        // 스페셜오퍼 알림 말풍선
        LobbyWaitingSpecialOffer = 6,
        // 업적완료 
        LobbyWaitingAchievement = 7,
        // 부스터팩 슬롯 풀 일때 , 슬롯에 업것 .
        LobbyWaitingBoosterFull = 8,
        /// <summary>
        /// No note describes this value. It sits between the booster-full state and the cooldown
        /// states.
        /// </summary>
        LobbyWaitingAchievementNotReward = 9,
        // 부스터 팩 무료 구매 쿨타임 끝나서 구매가능하면 
        FreeBoosterCoolDownTime = 10,
        // 타일 무료 구매 쿨타임 끝나서 구매가능하면 
        TileBoosterNotConditon = 11,
        //타일바꿀 기회가 1 ~ 5일때 
        TileBoosterCoolDownTime = 12,
        // 부스터팩 무료 구매 쿨타임 끝나서 구매가능하면 (UNKNOWN)
        BoosterCoolDownTime = 13,
        // 강탈모드 노말 미팅중일때 
        PlunderModeNormalProgress = 14,
        // 강탈모드 노말 시작했을때
        PlunderModeNormalStart = 15,
        // 강탈모드 하드 미팅중일때 
        PlunderModeHardProgress = 16,
        // 강탈모드 하드 시작했을때 
        PlunderModeHardStart = 17,
        // 강탈모드 헬 미팅중일때 
        PlunderModeHellProgress = 18,
        // 강탈모드 헬 시작했을때 
        PlunderModeHellStart = 19,
        // 강탈모드 노말 미팅중이아닐때한번
        NotPlunderMode = 20,
        // 강탈모드 노말 미팅중이아닐때마다
        PlunderModeNotNormal = 21,
        // 강탈모드 하드 미팅중이아닐때마다
        PlunderModeNotHard = 22,
        // 강탈모드 헬 미팅중이아닐때마다
        PlunderModeNotHell = 23,
        /// <summary>
        /// The jump to 100 separates count and ad conditions from state conditions. Add new state
        /// conditions below 100.
        /// </summary>
        AllBattleCount = 100,
        // 캔디광고
        LoobbyCandyAdvertisement1 = 101,
        // 골드광고
        LoobbyGoldAdvertisement1 = 102,
        // 캔디광고
        LoobbyCandyAdvertisement2 = 103,
        // 골드광고
        LoobbyGoldAdvertisement2 = 104,
    }
}
