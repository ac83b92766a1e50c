namespace FENNODEX
{
    /// <summary>
    /// Rows of the contents explanation table (907) that the lobby picks by name: the battle page
    /// bubbles and, per plunder difficulty, the bubble for an entry that is or is not possible.
    /// </summary>
    public enum ContentsExplanationData
    {
        Battle3 = 3,
        Battle4 = 4,
        Battle5 = 5,
        Battle6 = 6,
        Battle7 = 7,
        Battle8 = 8,
        Battle9 = 9,
        Battle10 = 10,
    }
}
