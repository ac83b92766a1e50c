namespace FENNODEX
{
    /// <summary>
    /// A card tile for a kingdom's cards: the card with its level, without the gauge, buttons and
    /// lock marks a player's own tile has.
    /// </summary>
    public class KingdomCardInfoItem : CardInfoItem
    {
        public enum CardInfoItemType
        {
            kKingdomInfo,
        }

        private CardInfoItemType _currentItemType = CardInfoItemType.kKingdomInfo;
        public CardInfoItemType currentItemType { get { return _currentItemType; } }

        public void SetData(CardData cardData, CardInfoItemType itemType)
        {
            _currentItemType = itemType;
            base.SetData(cardData, 0);

            SetDisplayLevel(true);
            SetCardInfoGaugeParentActive(false);
            SetButtonsParentActive(false);
            SetDisableObjectActive(false);
            SetUnlockLabelAndNotFoundObjectActive(false);
        }
    }
}
