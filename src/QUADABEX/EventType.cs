using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Event effect kinds. The unit in each comment tells how the event's value is read: percent,
    /// seconds or score.
    /// </summary>
    public enum EventType
    {
        NONE, // 0
        RankingScore, // 랭킹 환산 점수 (단위 : )
        KingdomUserInfo, // 왕국 유저 건물 정보 (단위 : %)
        KingdomInfo, // 왕국 건물 정보 (단위 : %)
        KingdomRankingScore, // 왕국 랭킹 환산 점수 (단위 : )
        /// <summary>
        /// Percent entries give the increase as a whole percent, for example 20 for a 20 percent
        /// bonus.
        /// </summary>
        PlunderCardUp, // 약탈 카드 상승치 (단위 : %)
        GoldUp, // 획득 골드 상승치 (단위 : %)
        EXPUp, // 획득 경험치 상승치 (단위 : %)
        /// <summary>
        /// From here the value is a duration in seconds; 3600 means one hour.
        /// </summary>
        MaNaUnlimited, // 마나 무제한 (단위 : 초)
        EventSpecialOffer, // 이벤트 스페셜 오퍼 (단위 : 초)
        EventSale, // 이벤트 세일 (단위 : 초)

        /// <summary>
        /// The blank lines above do not change numbering: Normal is 11.
        /// </summary>
        Normal, // 일반 모드 (단위 : 초)
        Hard, // 어려움 모드 (단위 : 초)
        Hell, // 지옥 모드 (단위 : 초)
        
        EventAchievement, // 이벤트 업적 (단위 : 초)

        EventDaily, // 이벤트 일일 (단위 : 초)
        Event7Attendance, // 이벤트 7일 출석 (단위 : 초)
        /// <summary>
        /// Last entry, 16; new events go after it.
        /// </summary>
        Event31Attendance, // 이벤트 31일 출석 (단위 : 초)



    }
}
