using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Which screen a tutorial hint belongs to; NONE, 0, belongs to neither.
    /// </summary>
    public enum FingerUIType
    {
        NONE, // 0
        NormalUI, // 일반 UI
        BattleUI, // 전투 UI
    }
}
