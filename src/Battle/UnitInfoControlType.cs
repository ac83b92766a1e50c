/// <summary>
/// Stat shown in a card info row (card info control table); None marks an empty slot.
/// </summary>
public enum UnitInfoControlType
{
    None = 0,
}
