using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Monday is 1 and Sunday 7, unlike System.DayOfWeek where Sunday is 0; convert between them
    /// explicitly.
    /// </summary>
    public enum DayOfTheWeekType
    {
        NONE, // 0
        Monday, // 월요일
        Tuseday, // 화요일
        Wednesday, // 수요일
        Thursday, // 목요일
        Friday, // 금요일
        Saturday, // 토요일
        Sunday // 일요일
    }
}
