using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom deck: its number and the numbers of the kingdom's cards in it, in deck order.
    /// </summary>
    public class KingdomDeckData : OutGameDeckData
    {
        public KingdomDeckData(int deckNo_, List<ulong> cardUnitNoList_)
            : base(deckNo_, cardUnitNoList_)
        {
        }
    }
}
