/*
 * Shows the player's own kingdom. OpenViewWithSetData takes the kingdom number from the stored
 * user data and asks the server for that kingdom. A banished player is sent to the kingdom view
 * with a toast; otherwise the data is stored and the view opens. OpenView sets the kingdom music
 * and calls SetUI. SetUI draws the mark, name and level from _kingdomData and shows the approve
 * button only to a king. Each accept or deny made in the approve popup goes to the server, which
 * runs SetUI again when it answers.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The player's own kingdom: its mark, name and level, and the ways on to its battle info, its
    /// members and, for the king, the users asking to join, whom the king accepts or denies.
    /// </summary>
    public class KingdomMainView : ContentsUIBase
    {
        /// <summary>
        /// OnInitialize looks up the view's parts in parts using these numbers.
        /// </summary>
        private enum Parts
        {
            kKingdomMarkParent = 1,
            kKingdomNameLabel = 2,
            kKingdomLevelLabel = 3,

            kBattleInfoButton = 10,
            kMemberButton = 11,
            kApproveButton = 12,

            kBackButton = 99
        }

        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingdomLevelLabel = null;
        /// <summary>
        /// The approve button is kept because SetUI shows or hides it on every redraw.
        /// </summary>
        private UIButton _approveButton = null;

        private KingdomData _kingdomData = null;

        protected override void OnInitialize()
        {
            _kingdomMarkItem = parts[(int)Parts.kKingdomMarkParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = parts[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
            _kingdomLevelLabel = parts[(int)Parts.kKingdomLevelLabel].GetComponent<UILabel>();

            EventDelegate.Add(parts[(int)Parts.kBattleInfoButton].GetComponent<UIButton>().onClick, BattleInfoButtonClick);
            EventDelegate.Add(parts[(int)Parts.kMemberButton].GetComponent<UIButton>().onClick, MemberButtonClick);
            _approveButton = parts[(int)Parts.kApproveButton].GetComponent<UIButton>();
            EventDelegate.Add(_approveButton.onClick, ApproveButtonClick);

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);
        }

        /// <summary>
        /// Fetches the player's kingdom before opening; a banished player is sent to the kingdom
        /// join view instead, as KingdomBattleInfoView does.
        /// </summary>
        public void OpenViewWithSetData()
        {
            ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            // kingdomData is only used when the user is not banished. The last argument here is
            // false, where KingdomInfoListView passes true.
            GSingleton<GameInfoNetManager>.instance.RequestKingdomInfo(kingdomNo, (KingdomData kingdomData, bool isBanishedUser) =>
            {
                if (isBanishedUser == true)
                {
                    // The open views are closed and the contents main view is added before the
                    // kingdom view opens. KingdomSearchView takes the same steps after a join.
                    MonoSingleton<BackButton>.instance.CloseAllOpenView();
                    MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
                    GetView(UIViewNo.kKingdomView).OpenView();

                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(412), 0.75f, 0);
                    return;
                }

                _kingdomData = kingdomData;
                OpenView();
            }, false);
        }

        /// <summary>
        /// OpenView can be reached without OpenViewWithSetData. Then SetUI uses whatever
        /// _kingdomData was stored last, or logs an error if none was.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();

            MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.KINGDOM, true);

            SetUI();
        }

        private void SetUI()
        {
            // With no kingdom data, this logs and leaves the labels and the approve button as they
            // were.
            if (_kingdomData == null)
            {
                Debug.LogError("[KingdomMainView] SetUI, _kingdomData is null");
                return;
            }

            _kingdomMarkItem.SetData(_kingdomData.kingdomBaseData.kingdomMarkTableNoDictionary);
            _kingdomNameLabel.text = _kingdomData.kingdomBaseData.kingdomName;
            _kingdomLevelLabel.text = string.Format(TableUIString.GetUIString(432), _kingdomData.kingdomLevel);

            // The approve button depends on the player's own member data, not on _kingdomData. It
            // shows only when that data exists and its type is King.
            KingdomUserData kingdomUserData = GSingleton<StorageUser>.instance.userData.kingdomUserData;
            _approveButton.gameObject.SetActive(kingdomUserData != null && kingdomUserData.memberType == KingdomMemberType.King);
        }

        private void BattleInfoButtonClick()
        {
            GetView<KingdomBattleInfoView>(UIViewNo.kKingdomBattleInfoView).OpenViewWithSetData();
        }

        private void MemberButtonClick()
        {
            GetView(UIViewNo.kKingdomDetailInfoView).OpenView();
        }

        private void ApproveButtonClick()
        {
            ApproveKingdomPopup approveKingdomPopup = PopupBase.GetPopup<ApproveKingdomPopup>(UIPopupNo.kApproveKingdomPopup);
            // Each answer sends this kingdom's number with the user's number and the
            // accept-or-deny flag. _kingdomData is read when the answer is given. SetUI is the
            // request's callback, so the view is redrawn after the server replies.
            approveKingdomPopup.SetActionCallBack((ulong userNo, bool isApprove) => GSingleton<GameInfoNetManager>.instance.RequestKingdomJoinApprove(_kingdomData.kingdomNo, userNo, isApprove, SetUI));
            approveKingdomPopup.OpenPopup(true);
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
