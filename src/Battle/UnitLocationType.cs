/// <summary>
/// Where a card may be put down (card table): NONE only on the owner's tiles, All anywhere.
/// </summary>
public enum UnitLocationType
{
    NONE = 0,
    All = 1,
}
