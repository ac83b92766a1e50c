namespace QUADABEX
{
    /// <summary>
    /// Status effect a unit can put on another (status effect tables); NONE, 0, is no effect.
    /// </summary>
    public enum UnitStatusEffectType
    {
        NONE = 0,
        Stun = 1,
        Knockback = 2,
        Magnet = 3,
        MindControl = 4,
        DamageDecrease = 5,
        Fear = 6,
        Charmed = 7,
    }
}
