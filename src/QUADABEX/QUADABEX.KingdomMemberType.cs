using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom ranks in rising order, Wait (1) to King (6), so a rank can be compared as a number.
    /// </summary>
    public enum KingdomMemberType
    {
        NONE, // 0
        Wait,           // 대기자
        ReserveKnight,  // 예비 기사
        EliteKnight,    // 정예 기사
        Commander,      // 지휘관
        Duke,           // 공작
        King            // 왕
    }
}
