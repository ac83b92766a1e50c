namespace QUADABEX
{
    /// <summary>
    /// What a user holds or is given (server wealth list, shop and reward tables); NONE, 0, is
    /// nothing.
    /// </summary>
    public enum WealthType
    {
        NONE = 0,
        Gold = 1,
        Candy = 2,
        Cash = 3,
        Card = 4,
        Special = 5,
        Emoticon = 6,
        KingdomExp = 7,
        KingdomPoint = 8,
        KingdomSpecial = 9,
        KingdomBattleTicket = 10,
    }
}
