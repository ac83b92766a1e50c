using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Mini-games run in order from 1 to 4, matching the order of the same games in ContentsOnType.
    /// </summary>
    public enum BmoGameType
    {
        NONE, // 0
        AdventureTimePang, // 생명 퐁
        AdventureTimePuzzle, // 생명 퍼즐
        AdventureTimeRun, // 생명 런
        AdventureTimeShooting, // 생명 슈팅
    }
}
