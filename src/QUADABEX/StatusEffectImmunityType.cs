namespace QUADABEX {
    /// <summary>
    /// Zero is unset. Each value names one status effect that a unit can be immune to.
    /// </summary>
    public enum StatusEffectImmunityType {
        NONE = 0,
        // 넉백
        KnockBack = 1,
        // 마그넷
        Magnet = 2,
        // 포지션 고정 
        PositionFixed = 3,
        // 마인드 컨트롤 
        MindControl = 4,
        // 위치교환 
        ExchangePosition = 5,
        //  데미지 감소  
        DamageDecrease = 6,
        // 공포 
        Fear = 7,
        // 매혹 
        Charmed = 8,
    }
}
