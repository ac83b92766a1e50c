/// <summary>
/// Whether a moving-speed spell raises or lowers the speed of the units it covers.
/// </summary>
public enum MovingValueType
{
    Increase,
    Decrease,
}
