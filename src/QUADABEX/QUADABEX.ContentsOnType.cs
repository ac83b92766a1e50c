using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Content that can be switched on for a period. NONE, 0, means nothing is switched on.
    /// </summary>
    public enum ContentsOnType
    {
        NONE, // 0
        NormalRanking, // 일반 랭킹
        Plunder, // 약탈
        KShortSeason, // 왕국 단기전
        KLongSeason, // 왕국 장기전
        /// <summary>
        /// The four mini-game entries, 5 to 8, follow the same order as BmoGameType.
        /// </summary>
        AdventureTimePang, // 어드벤쳐 타임 팡
        AdventureTimePuzzle, // 어드벤쳐 타임 퍼즐
        AdventureTimeRun, // 어드벤쳐 타임 런
        AdventureTimeShooting, // 어드벤쳐 타임 슈팅
        HotTime, // 핫 타임
        EventSpecialOffer, // 이벤트 스페셜 오퍼
        EventSale, // 이벤트 으로 할인 하는 UI
        EventQuest, // 이벤트 퀘스트
        /// <summary>
        /// League is 13; new content goes after it.
        /// </summary>
        League, // 리그
    }
}
