namespace FENNODEX
{
    /// <summary>
    /// The input of one frame as ObjectPicker reads it: pressed, released, or neither.
    /// </summary>
    public enum MouseState
    {
        NONE = 0,
        DOWN,
        UP,
    }
}
