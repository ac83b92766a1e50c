namespace FENNODEX
{
    public partial class RequestDonation
    {
        partial void RequestKingdomIndividualDonation(CardData cardData)
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomIndividualDonation(donationMessageData.sequence, cardData.cardNo, UpdateItem);
        }
    }
}
