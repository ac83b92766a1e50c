using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Filter fields for creating and searching kingdoms. Setting entries are 1 to 4 and search
    /// entries 5 to 9.
    /// </summary>
    public enum KingdomFilterType
    {
        NONE, // 0
        SettingType, // 만들기 가입조건
        SettingLV, // 만들기 레벨
        SettingShow, // 만들기 왕국노출
        SettingMembers, // 만들기 멤버 수 조건
        SearchLV, // 검색 레벨
        SearchShow, // 검색 왕국노출
        SearchMembers, // 검색 멤버 수 조건
        SearchKingdomScore, // 왕국 환산 점수
        SearchType, // 검색 타입
        /// <summary>
        /// Fixed at 20, so the values 10 to 19 are left free for more filters without moving this
        /// one.
        /// </summary>
        LocationType = 20, // 로컬 글로벌
        /// <summary>
        /// Fixed at 30 for the same reason; its value is set here, not by position.
        /// </summary>
        KingdomSortType = 30, // 시간
    }
}
