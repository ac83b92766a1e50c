namespace FENNODEX
{
    public partial class CardInfoPopupBase
    {
        partial void RequestCardUpgrade()
        {
            GSingleton<GameInfoNetManager>.instance.RequestCardUpgrade(cardData.cardNo, UpgradeFinish);
        }
    }
}
