/// <summary>
/// How a spawn enters the field. A card summon is the plain spawn (None, also read as Summon);
/// clones and line moves reuse a unit already on the field.
/// </summary>
public enum UnitSpawnType
{
    None = 0,
    Summon = None,
    Clone,
    MoveToLeft,
    MoveToRight,
}
