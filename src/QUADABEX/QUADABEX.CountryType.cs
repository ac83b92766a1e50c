using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Region used for time or text; UTC, 1, stands for no regional offset.
    /// </summary>
    public enum CountryType
    {
        NONE, // 0
        UTC, // UTC
        ENG, // 영어
        KOR, // 한국어
        CHN, // 중국어
        JPN // 일본어
    }
}
