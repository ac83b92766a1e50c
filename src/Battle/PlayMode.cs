/// <summary>
/// Which battle manager runs the battle.
/// </summary>
public enum PlayMode
{
    NONE = 0,
    SINGLE,
    MULTI,
    REPLAY,
}
