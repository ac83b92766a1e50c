namespace FENNODEX
{
    /// <summary>
    /// Told when a unit's status effect display has run its time.
    /// </summary>
    public delegate void StatusEffectDirectionEnd(QUADABEX.UnitStatusEffectType statusEffectType);
}
