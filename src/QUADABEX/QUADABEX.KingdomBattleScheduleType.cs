using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Kind of kingdom battle schedule period; NONE, 0, means no period.
    /// </summary>
    public enum KingdomBattleScheduleType
    {
        NONE,       // 0
        Round,      // 라운드
        DeckSetting, // 덱 설정
        Season      // 시즌
    }
}
