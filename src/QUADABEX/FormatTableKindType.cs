namespace QUADABEX
{
    /// <summary>
    /// Row numbers of the one-row setting tables that callers pass to their getters.
    /// </summary>
    public static class FormatTableKindType
    {
        public const int FORMAT_BASE = 1;
    }
}
