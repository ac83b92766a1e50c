namespace FENNODEX
{
    /// <summary>
    /// A card of a kingdom's card list, with the likes the kingdom's members gave it.
    /// </summary>
    public class KingdomCardData : CardData
    {
        private int _like = 0;
        public int like { get { return _like; } }

        public KingdomCardData(ulong cardNo_, int tableNo_, int level_, int quantity_, int slotCount_, int like_)
            : base(cardNo_, tableNo_, level_, quantity_, slotCount_)
        {
            _like = like_;
        }
    }
}
