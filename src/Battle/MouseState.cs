/// <summary>
/// What the pointer did this frame, as the field's object picker reads it.
/// </summary>
public enum MouseState
{
    NONE = 0,
    DOWN,
    UP,
}
