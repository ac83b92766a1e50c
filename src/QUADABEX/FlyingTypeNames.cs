namespace QUADABEX
{
    // Other names callers give FlyingType values when comparing a unit's attack layer; they are
    // the FlyingType values themselves.
    public static class eUnitFlyingType { public const FlyingType NONE = FlyingType.NONE; }
    public static class AttackPossibleFlyingType { public const FlyingType ALL = FlyingType.All; }
    public static class UnitExistAreaType { public const FlyingType All = FlyingType.All; }
}
