/*
 * Shows the page of any kingdom, given its number. OpenViewWithSetData asks the server for that
 * kingdom. When data comes back, it stores the data in _kingdomData, opens the view and calls
 * SetUI. SetUI draws the mark, name and level, and turns each member number into a list entry.
 * Tapping an entry runs KingdomUserListItemClick, which reads the tapped entry and asks the server
 * for that user's profile before showing it in a popup. SetUI reads only _kingdomData, so it must
 * run after the callback has stored it.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Any kingdom's page, opened from rankings, the hall of fame, profiles and friends: its mark,
    /// name and level over the list of its members. A member's entry opens their profile.
    /// </summary>
    public class KingdomInfoListView : ListViewerBase
    {
        /// <summary>
        /// OnInitialize looks up the view's parts in parts using these numbers.
        /// </summary>
        private enum Parts
        {
            kKingdomMarkParent = 1,
            kKingdomNameLabel = 2,
            kKingdomLevelLabel = 3,

            kBackButton = 99
        }

        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingdomLevelLabel = null;

        private KingdomData _kingdomData = null;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _kingdomMarkItem = parts[(int)Parts.kKingdomMarkParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = parts[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
            _kingdomLevelLabel = parts[(int)Parts.kKingdomLevelLabel].GetComponent<UILabel>();

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);

            // Entries line up vertically with a gap of 120. Tapping any entry runs
            // KingdomUserListItemClick.
            SetSimpleInfoGap(120, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(KingdomUserListItemClick);
        }

        /// <summary>
        /// Fetches the kingdom (a pooled copy will do) and opens the view with it.
        /// </summary>
        public void OpenViewWithSetData(ulong kingdomNo)
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomInfo(kingdomNo, (KingdomData kingdomData, bool isBanishedUser) =>
            {
                // isBanishedUser is not looked at here. Only a null kingdom keeps the view from
                // opening, and it logs the requested number.
                if (kingdomData == null)
                {
                    Debug.LogErrorWithAdditionalData("[KingdomInfoListView] OpenViewWithSetData, kingdomData is null. kingdomNo= ", kingdomNo);
                    return;
                }

                // This is stored before OpenView and SetUI because SetUI reads only this field.
                _kingdomData = kingdomData;

                OpenView();
                SetUI();
            }, true);
        }

        private void SetUI()
        {
            _kingdomMarkItem.SetData(_kingdomData.kingdomBaseData.kingdomMarkTableNoDictionary);
            _kingdomNameLabel.text = _kingdomData.kingdomBaseData.kingdomName;
            _kingdomLevelLabel.text = string.Format(TableUIString.GetUIString(432), _kingdomData.kingdomLevel);

            // There is one entry per member number, in the order of kingdomMembersUserNoList, each
            // built from GetKingdomUserData on the same kingdom. An empty member list gives an
            // empty list.
            List<KingdomUserSimpleInfoData> kingdomUserSimpleInfoDataList = new List<KingdomUserSimpleInfoData>();
            for (int i = 0; i < _kingdomData.kingdomMembersUserNoList.Count; ++i)
            {
                kingdomUserSimpleInfoDataList.Add(new KingdomUserSimpleInfoData(_kingdomData.GetKingdomUserData(_kingdomData.kingdomMembersUserNoList[i])));
            }

            // The list's data is replaced with the new entries and redrawn.
            SetDataListWithRefresh<KingdomUserSimpleInfoData>(ResponsePacketType.KingdomUserSimpleInfo, kingdomUserSimpleInfoDataList);
        }

        private void KingdomUserListItemClick()
        {
            KingdomUserSimpleInfo kingdomUserSimpleInfo = KingdomUserSimpleInfo.current;
            // Nothing is sent when no entry is current, when it has no data, or when its user
            // number is 0.
            if (kingdomUserSimpleInfo == null || kingdomUserSimpleInfo.kingdomUserSimpleData == null || kingdomUserSimpleInfo.kingdomUserSimpleData.userNo == 0)
            {
                return;
            }

            // The profile popup is fetched, opened and filled only after the profile comes back.
            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(kingdomUserSimpleInfo.kingdomUserSimpleData.userNo, (ProfileData profileData) =>
            {
                ProfilePopup profilePopup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
                profilePopup.OpenDefaultPopup();
                profilePopup.SetProfileData(profileData, true);
            });
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
