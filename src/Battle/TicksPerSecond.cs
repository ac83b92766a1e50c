// Other names the unit classes give one second of the battle clock; all hold
// LogicTimer.TimeSpanTicksOneSecond. The float ones are divided into long tick counts by their
// callers, so they must stay float to keep that division from being an integer one.

public static class MDEF
{
    public const float NumFloatTicks = LogicTimer.TimeSpanTicksOneSecond;
}

public static class PJBattleMain
{
    public const float SecondToTick = LogicTimer.TimeSpanTicksOneSecond;
}

public static class GameUtil
{
    public const float TIME_SECONDS_TO_TICKS_FACTOR = LogicTimer.TimeSpanTicksOneSecond;
}

public static class BATTLE_DEFINED
{
    public const float TICKS_IN_SECONDS = LogicTimer.TimeSpanTicksOneSecond;
}

public static class SystemConst
{
    public const long SEC_TO_TICKS_MULTIPLIER = LogicTimer.TimeSpanTicksOneSecond;
}
