namespace QUADABEX
{
    /// <summary>
    /// Kind of a field object (card and unit tables). Units, buildings, spells, camps and guardians
    /// carry the numbers of their generic creators in UnitCreateType; Mob is a unit made by a
    /// building, All matches every kind in an attack list. None is NONE under the other spelling
    /// callers use.
    /// </summary>
    public enum UnitSummonType
    {
        NONE = 0,
        None = NONE,
        Unit = 1,
        Building = 2,
        Spell = 3,
        Camp = 4,
        Guardian = 5,
        Mob = 6,
        All = 7,
    }
}
