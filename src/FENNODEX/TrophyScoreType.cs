namespace FENNODEX
{
    /// <summary>
    /// What a trophy display counts: nothing, ladder or league trophies, plunder cards won, or the
    /// ladder and league scores the battle page shows.
    /// </summary>
    public enum TrophyScoreType
    {
        kNone = 0,
        kNormalTrophy,
        kLeagueTrophy,
        kWinGameCard,
        kRank,
        kLeague,
    }
}
