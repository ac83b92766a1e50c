namespace FENNODEX
{
    /// <summary>
    /// Key of a kingdom deck in KingdomData.kingdomDeckDataDictionary; the server numbers decks from 1.
    /// </summary>
    public enum KingdomDeckNo
    {
        kDeck_01 = 1,
    }
}
