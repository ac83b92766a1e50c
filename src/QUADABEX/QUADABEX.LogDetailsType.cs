using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Detail codes for log entries. Values are positional, so add new ones only at the end.
    /// </summary>
    public enum LogDetailsType
    {
        NONE, // 0
        NormalBattleReward, // 일반전투 업적 보상
        PlunderBattleReward, // 강탈전투 업적 보상
        KingdomBattleReward, // 왕국전투 업적 보상
        KingdomSeasonReward, // 왕국 시즌 보상
        KingdomRoundReward, // 왕국 라운드 보상
        AchievementReward, // 업적 보상
        BMOGameReward, // BMO 게임 보상
        ShopCardBuy, // 상점 카드 구매
        ShopPackBuy, // 상점 팩 구매
        ShopGoldBuy, // 상점 골드 구매
        ShopCandyBuy, // 상점 캔디 구매
        ShopBuffBuy, // 상점 버프 구매
        ShopSpecialBuy, // 상점 특수 구매
        UserDonation, // 개인 기부
        KingdomDonation, // 왕국 기부
        UserNameChange, // 유저 닉네임 변경
        KingdomCreate, // 왕국 생성
        SpecialActivation, // 특수 활성화
        /// <summary>
        /// The pack entries run in a block from StartPack to EndPack, so a pack can be found by a
        /// range check.
        /// </summary>
        StartPack, // 스타트팩
        FreePack, // 기본팩
        FreeHugePack, // 기본 대형팩
        TilePack, // 타일팩
        TutorialPack, // 튜토리얼팩
        SilverPack, // 실버팩
        SilverHugePack, // 실버 대형팩
        GoldPack, // 골드팩
        GoldHugePack, // 골드 대형팩
        DiamondPack, // 다이아몬드팩
        DiamondHugePack, // 다이아몬드 대형팩
        LegendPack, // 레전드포인트팩
        HeroPack, // 히어로포인트팩
        UniquePack, // 유니크포인트팩
        RarePack, // 레어포인트팩
        NormalPack, // 일반포인트팩
        LeaguePack, // 리그팩
        NormalHugePack, // 일반팩 대용량
        RareHugePack, // 레어팩 대용량
        UniqueHugePack, // 유니크팩 대용량
        HeroHugePack, // 히어로팩 대용량
        KingdomNormalPack, // 왕국일반 포인트팩
        KingdomRarePack, // 왕국레어 포인트팩
        KingdomUniquePack, // 왕국유니크 포인트팩
        KingdomHeroPack, // 왕국히어로 포인트팩
        KingdomLegendPack, // 왕국레전드 포인트팩
        /// <summary>
        /// StartIpPack and EndIpPack bound the licensed-series packs; add new ones between them.
        /// </summary>
        StartIpPack, // IP 시작 팩
        AdventureTimePack, // 어드벤처 타임팩
        Ben10Pack, // 벤텐팩
        ThePowerpuffGirlsPack, // 파워퍼프팩
        UncleGrandpaPack, // 엉클그람피팩
        MightyMagiswordsPack, // 마이티마지스워드팩
        EndIpPack, // IP 종료 팩
        /// <summary>
        /// EndPack closes the pack range. Entries after it are not packs, even those named Pack.
        /// </summary>
        EndPack, // 구분자
        SlotOpenPack, // 덱 슬롯 오픈
        ShopPack, // 상점 패키지
        KingdomPack, // 왕국 패키지
        AllPack, // 패키지 전부 구매
        IpPack, // IP 카드팩
        PlunderTicket, // 강탈 티켓
        KingdomBattleTicket, // 왕국전 티켓
        KingdomDonationTicket, // 왕국 상납 티켓
        OneChanceSeason, // 왕국전 시간이 어긋났을때 결과 알아보기
        ChancePack, // 기회의 카드팩
        ChanceSpecial, // 기회의 특수
        ChanceEmoticon, // 기회의 이모티콘
        DailyCandy, // 일일 보상
        KingdomMark, // 왕국 가입 장표
        TutorialReward, // 튜토리얼 보상
        QuestReward, // 퀘스트 보상
        KingdomBattleDailyReward, // 왕국전 일일 보상
        KingdomCard, // 왕국 카드
        KingdomSkin, // 왕국 스킨
        KingdomSpecial, // 왕국 특수 개방
        SpecialSlotOpen, // 특수 슬롯 오픈
        KingdomSpecialSlotOpen, // 왕국 특수 슬롯 오픈
        CardUpgrade, // 카드 강화
        KingdomCardUpgrade, // 왕국 카드 강화
        KingdomCampUpgrade, // 왕국 진지 강화
        /// <summary>
        /// Last entry; new codes go after it.
        /// </summary>
        KingdomGuardianUpgrade, // 왕국 수호신 강화
    }
}
