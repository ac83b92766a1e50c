namespace FENNODEX
{
    /// <summary>
    /// Keys of the battle UI root's views that the normal roots open themselves (as UIInGameViewNo
    /// numbers them).
    /// </summary>
    public enum InGameUIIndex
    {
        kUIBattleResult = QUADABEX.UIInGameViewNo.kBattleResult,
    }
}
