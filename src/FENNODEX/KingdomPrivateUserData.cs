namespace FENNODEX
{
    /// <summary>
    /// The player's own kingdom state that other members do not see: when they last asked the
    /// kingdom for a card (a unix time in milliseconds, as the server sends it).
    /// </summary>
    public class KingdomPrivateUserData
    {
        private string _kingdomLastDonationRequestTime = "0";
        public string kingdomLastDonationRequestTime { get { return _kingdomLastDonationRequestTime; } }

        public void SetKingdomLastIndividualDonationRequestTime(string lastDonationRequestTime)
        {
            _kingdomLastDonationRequestTime = lastDonationRequestTime;
        }
    }
}
