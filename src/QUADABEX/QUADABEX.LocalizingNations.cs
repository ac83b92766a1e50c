/*
 * Localisation codes are implicitly numbered 0 to 13, so reordering entries shifts every later
 * number.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum LocalizingNations
    {
        NONE, // 0
        KOR, // 1
        ENG, // 2
        CHN, // 3
        JPN, // 4
        TWN, // 5
        THA, // 6
        IDN, // 7
        DEU, // 8
        ESP, // 9
        FRA, // 10
        ITA, // 11
        PRT, // 12
        VNM // 13
    }
}
