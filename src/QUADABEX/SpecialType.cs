namespace QUADABEX {
    /// <summary>
    /// Zero is unset. Slot and fusion specials cost candy.
    /// </summary>
    public enum SpecialType {
        NONE = 0,
        // 평범한 스페셜
        NormalSpecial = 1,
        // 캔디를 소모해서 슬롯을 개방
        SlotSpecial = 2,
        // 합체형 스페셜(얘는 캔디를 소모하고 아군 전체 슬롯을 채운다)
        FusionSpecial = 3,
    }
}
