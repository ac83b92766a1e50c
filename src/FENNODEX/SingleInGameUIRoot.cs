namespace FENNODEX
{
    /// <summary>
    /// UI root of the SingleInGame scene (training, tutorial and ladder-AI battles): the normal
    /// battle UI, whose result view opens from the single battle's own result.
    /// </summary>
    public class SingleInGameUIRoot : NormalInGameUIRoot
    {
    }
}
