/// <summary>
/// Progress of a battle. Callers treat values above zero as started: WAIT (loading done, waiting
/// for the start) is zero, NONE below it.
/// </summary>
public enum PlayState
{
    NONE = -1,
    WAIT = 0,
    PLAYING = 1,
    GAME_RESULT = 2,
}
