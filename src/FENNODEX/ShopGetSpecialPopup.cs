using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Shows a card or special (costume) card the user has just been given: the title the caller
    /// picks, the card and its name.
    /// </summary>
    public class ShopGetSpecialPopup : PopupBase
    {
        private enum Parts
        {
            kTitleLabel = 1,
            kCardNameLabel = 2,
            kCard = 3,
        }

        private UILabel _titleLabel;
        private UILabel _cardNameLabel;
        private InGameCard _card;

        protected override void OnInitialize()
        {
            _titleLabel = GetPart<UILabel>(Parts.kTitleLabel);
            _cardNameLabel = GetPart<UILabel>(Parts.kCardNameLabel);
            _card = GetPart<InGameCard>(Parts.kCard);
        }

        public void SetData(int cardTableNo, string titleText)
        {
            _titleLabel.text = titleText;
            _cardNameLabel.text = TableCard.GetName(cardTableNo);
            _card.SetDataForTableNo(0, cardTableNo, 1);
        }
    }
}
