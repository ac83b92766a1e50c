namespace QUADABEX
{
    /// <summary>
    /// A mini-game row; the mini-game pages hold one but read nothing from it, so it has no
    /// columns and no loader.
    /// </summary>
    public class TableBmoGameData
    {
    }
}
