using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// League tiers are LadderTier's league range; these are its names as league records compare
    /// them.
    /// </summary>
    public static class LeagueTier
    {
        public const LadderTier kBronze1 = LadderTier.League1;
    }
}
