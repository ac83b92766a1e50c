/// <summary>
/// Battle constants read by the AI: a second of the battle clock, for per-second times and for
/// per-second mana rates.
/// </summary>
public static class ConstBattle
{
    public const long PersecToClientTicks = LogicTimer.TimeSpanTicksOneSecond;
    public const long SEC_MANA_PER_TICK = LogicTimer.TimeSpanTicksOneSecond;
}
