namespace FENNODEX
{
    /// <summary>
    /// The key SortCardData orders cards by; kSortByNone leaves the order as it is.
    /// </summary>
    public enum CardSortingType
    {
        kSortByNone = 0,
        kSortByShow,
        kSortByMana,
        kSortByRarity,
        kSortByType,
        kSortByLevel,
        kSortByIP,
        kSortByKingdomCardLike,
    }
}
