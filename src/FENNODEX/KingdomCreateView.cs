using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Founding a kingdom: what the kingdom table asks of the founder (level, tier and gold) and
    /// the button that opens the create popup. Once a create has made the player a kingdom's
    /// member, the player's kingdom opens in place of the kingdom views, as the lobby's kingdom
    /// button opens it for a member.
    /// </summary>
    public class KingdomCreateView : ContentsUIBase
    {
        private enum Parts
        {
            kCreateButton = 1,
            kRequiredLevelLabel = 2,
            kRequiredTierLabel = 3,
            kRequiredGoldLabel = 4,

            kBackButton = 99
        }

        private UILabel _requiredLevelLabel = null;
        private UILabel _requiredTierLabel = null;
        private UILabel _requiredGoldLabel = null;

        protected override void OnInitialize()
        {
            EventDelegate.Add(parts[(int)Parts.kCreateButton].GetComponent<UIButton>().onClick, CreateButtonClick);
            _requiredLevelLabel = parts[(int)Parts.kRequiredLevelLabel].GetComponent<UILabel>();
            _requiredTierLabel = parts[(int)Parts.kRequiredTierLabel].GetComponent<UILabel>();
            _requiredGoldLabel = parts[(int)Parts.kRequiredGoldLabel].GetComponent<UILabel>();

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);
        }

        public override void OpenView()
        {
            base.OpenView();

            // The table holds one row, as its other readers take it.
            TableKingdomData kingdomTableData = TableKingdom.GetData(1);
            _requiredLevelLabel.text = kingdomTableData.requiredLV.ToString();
            _requiredTierLabel.text = FENNODEXUtil.GetTierName((LadderTier)kingdomTableData.requiredRank);
            _requiredGoldLabel.text = kingdomTableData.requiredGold.ToString();
        }

        private void CreateButtonClick()
        {
            CreateKingdomPopup createKingdomPopup = PopupBase.GetPopup<CreateKingdomPopup>(UIPopupNo.kCreateKingdomPopup);
            createKingdomPopup.OpenPopup(true);
            createKingdomPopup.SetCloseAfterFunc(CreateKingdomPopupClose);
        }

        private void CreateKingdomPopupClose()
        {
            if (GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() == 0)
            {
                return;
            }

            MonoSingleton<BackButton>.instance.CloseAllOpenView();
            MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
            GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
