using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Chat entry for a member's card request: the card asked for, how many of the most it may
    /// get have come in, the time left, and a donate button for members who hold that card.
    /// </summary>
    public class RequestDonation : BaseChatItem
    {
        private enum RequestDonationParts
        {
            kCardNameLabel = 21,
            kCountLabel = 22,
            kRemainingTimeLabel = 23,
            kDonationButton = 24,
        }

        private UILabel _cardNameLabel = null;
        private UILabel _countLabel = null;
        private UILabel _remainingTimeLabel = null;
        private UIButton _donationButton = null;

        private DonationMessageData donationMessageData { get { return _messageData as DonationMessageData; } }

        /// <summary>
        /// Whether the player can give to this request now: it is another member's, still open,
        /// and the player holds the card.
        /// </summary>
        public bool isDonationButtonActive { get { return _donationButton.gameObject.activeSelf; } }

        public override void Initialize()
        {
            base.Initialize();

            _cardNameLabel = _parts[(int)RequestDonationParts.kCardNameLabel].GetComponent<UILabel>();
            _countLabel = _parts[(int)RequestDonationParts.kCountLabel].GetComponent<UILabel>();
            _remainingTimeLabel = _parts[(int)RequestDonationParts.kRemainingTimeLabel].GetComponent<UILabel>();
            _donationButton = _parts[(int)RequestDonationParts.kDonationButton].GetComponent<UIButton>();
            EventDelegate.Add(_donationButton.onClick, DonationButtonClick);
        }

        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);

            if (donationMessageData == null)
            {
                QUADABEX.Debug.LogError("[RequestDonation] SetData, messageData is not a donation.");
                return;
            }

            _cardNameLabel.text = donationMessageData.donateCardData.cardTableData.name;
        }

        protected override void UpdateItem()
        {
            base.UpdateItem();

            if (donationMessageData == null)
            {
                return;
            }

            _countLabel.text = donationMessageData.currentCount + "/" + donationMessageData.maxCount;

            System.TimeSpan remainingTime = donationMessageData.endDateTime - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
            _remainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(remainingTime);

            _donationButton.gameObject.SetActive(donationMessageData.userNo != GSingleton<StorageUser>.instance.userNo
                                                 && donationMessageData.IsRemoveData() == false
                                                 && GetDonationCardData() != null);
        }

        /// <summary>
        /// The player's own copy of the requested card, when they have one to give.
        /// </summary>
        private CardData GetDonationCardData()
        {
            CardData cardData = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(donationMessageData.donateCardData.originTableNo);
            return (cardData != null && cardData.quantity > 0) ? cardData : null;
        }

        private void DonationButtonClick()
        {
            CardData cardData = GetDonationCardData();
            if (donationMessageData == null || cardData == null)
            {
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestKingdomIndividualDonation(donationMessageData.sequence, cardData.cardNo, UpdateItem);
        }
    }
}
