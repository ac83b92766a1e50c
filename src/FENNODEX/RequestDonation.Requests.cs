namespace FENNODEX
{
    public partial class RequestDonation
    {
        partial void RequestKingdomIndividualDonation(ulong sequence, ulong cardNo)
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomIndividualDonation(sequence, cardNo, UpdateItem);
        }
    }
}
