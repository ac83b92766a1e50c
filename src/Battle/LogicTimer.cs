/// <summary>
/// Tick lengths of the battle clock (DateTime ticks of 100 ns). The battle steps and the table's
/// per-second rates are turned into ticks with these.
/// </summary>
public static class LogicTimer
{
    public const long TimeSpanTicksOneMilliSecond = System.TimeSpan.TicksPerMillisecond;
    public const long TimeSpanTicksOneSecond = System.TimeSpan.TicksPerSecond;
}
