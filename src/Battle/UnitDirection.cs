/// <summary>
/// Facing of a field object on the shared X axis: right is toward larger X, where the local
/// player's units walk. ORIGIN asks a view to return to the facing it was made with.
/// </summary>
public enum UnitDirection
{
    right = 0,
    left = 1,
    ORIGIN = 2,
    Right = right,
    Left = left,
}
