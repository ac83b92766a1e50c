using UnityEngine;

/// <summary>
/// The pointer: mouse button 0, which a touch also drives.
/// </summary>
public static partial class Util
{
    #region Input
    public static bool GetInputDown()
    {
        return Input.GetMouseButtonDown(0);
    }

    public static bool GetInputUp()
    {
        return Input.GetMouseButtonUp(0);
    }

    public static Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }
    #endregion
}
