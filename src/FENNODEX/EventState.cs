namespace FENNODEX
{
    /// <summary>
    /// Where the server time stands against an event's window: before it, inside it, or neither.
    /// </summary>
    public enum EventState
    {
        NONE = 0,
        READY,
        PROGRESS,
    }
}
