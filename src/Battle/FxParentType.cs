/// <summary>
/// Effect anchors under a unit's "FX_Root", looked up by name; Max is the count.
/// </summary>
public enum FxParentType
{
    None = 0,
    FX_Hit,
    Max,
}
