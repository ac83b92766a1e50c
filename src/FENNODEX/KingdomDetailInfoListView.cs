/*
 * Shows the member list of the local user's own kingdom, plus a separate panel with the user's own
 * entry, and lets a king change a member's type or banish them from the profile popup. OpenView
 * looks up the kingdom and opens the view. SetData then fills the inherited list and SetUI fills
 * the own-entry panel, and both run again after each successful member change. Clicking a list
 * item requests that member's profile and, for a king, hooks KingdomMemberSetTypeAction and
 * KingdomMemberBanishAction into the popup. _kingdomData is set only in OpenView and is read by
 * every later step.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    //  [KingdomDetailInfoView Part Naming convention]
    //  name : UpperCamelCase (prefix is "k")
    //  type : Enum
    //  type entry : part's name
    public class KingdomDetailInfoListView : ListViewerBase
    {   
        /// <summary>
        /// Each value is an index into the parts collection read in OnInitialize.
        /// </summary>
        private enum Parts
        {
            kMyUserDetailInfoParent     = 1,                      

            kBackButton                 = 99
        }

        /// <summary>
        /// Panel for the local user's own entry, kept apart from the scrolling member list.
        /// </summary>
        private KingdomUserSimpleInfo                           _myUserDetailInfo               = null;
 

        /// <summary>
        /// The local user's kingdom as found in OpenView; IsUserKingdom and both member actions
        /// read it.
        /// </summary>
        private KingdomData                                     _kingdomData                    = null;

        public KingdomDetailInfoListView()
            : base()
        {

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Both parts are searched with GetComponentInChildren, so the component may sit below
            // the part object itself.
            _myUserDetailInfo       = parts[(int)Parts.kMyUserDetailInfoParent].GetComponentInChildren<KingdomUserSimpleInfo>();

            UIButton backButton     = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
   

            EventDelegate.Add(backButton.onClick, BackButtonClick);  

            // List layout and the item click callback are set on the base list once, before any
            // data is loaded.
            SetSimpleInfoGap(120, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(KingdomUserListItemClick);
        }

        public override void OpenView()
        {
            // The kingdom number comes from the local user's data, so this view only ever shows
            // the user's own kingdom.
            ulong kingdomNo         = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            _kingdomData            = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);

            if (_kingdomData == null)
            {
                // Returning before base.OpenView leaves the view unopened and its list untouched
                // when the kingdom is not in the pool.
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDetailInfoListView] OpenView, _kingdomData is null. kingdomNo= ", kingdomNo);
                return;
            }

            // The base view opens before data is filled, so SetData and SetUI work on an opened
            // view.
            base.OpenView();

            SetData();
            SetUI();
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        private void SetData()
        {
            SetSimpleInfoList();
        }

        private void SetSimpleInfoList()
        {
            List<KingdomUserSimpleInfoData>      kingdomUserSimpleInfoDataList  = new List<KingdomUserSimpleInfoData>();
            // Builds one entry per member number, in the order of kingdomMembersUserNoList, and
            // resolves each number through the user data pool before wrapping it.
            List<ulong>.Enumerator                   enumerator                      = _kingdomData.kingdomMembersUserNoList.GetEnumerator();

            ulong                                    userNo                          = 0;
            UserData                                 userData                        = null;

            while (enumerator.MoveNext())
            {
                userNo                  = enumerator.Current;
                userData                = GSingleton<UserDataPoolManager>.instance.GetUserData(userNo);

                kingdomUserSimpleInfoDataList.Add(new KingdomUserSimpleInfoData(userData));
            }

            // The freshly built list goes to the base viewer under the KingdomUserDetailSimpleInfo
            // packet type; callers rebuild it in full after each member change.
            SetDataListWithRefresh<KingdomUserSimpleInfoData>(ResponsePacketType.KingdomUserDetailSimpleInfo, kingdomUserSimpleInfoDataList);
        }

        private void SetUI()
        {
            // With no member list, the own-entry panel is hidden and nothing else is set.
            if (_kingdomData.kingdomMembersUserNoList == null)
            {
                _myUserDetailInfo.gameObject.SetActive(false);
  
                return;
            }

            ulong   userNo                  = GSingleton<StorageUser>.instance.userNo;
            // The own-entry panel shows only while the local user has kingdom membership data, and
            // its content comes from the local user's data, not from the pool.
            bool    active                  = GSingleton<StorageUser>.instance.userData.kingdomUserData != null;

            _myUserDetailInfo.gameObject.SetActive(active);

            if (active)
            {
                KingdomUserSimpleInfoData  currentInfoData   = new KingdomUserSimpleInfoData(GSingleton<StorageUser>.instance.userData);

                _myUserDetailInfo.SetSimpleInfo(currentInfoData);           
            }
        }

        /// <summary>
        /// Returns true only when the local user's kingdom number is not 0, the kingdom data is
        /// loaded and both numbers match. For example, user kingdom 5 with loaded kingdom 5 gives
        /// true, while user kingdom 0 gives false at the first check.
        /// </summary>
        private bool IsUserKingdom()
        {
            ulong   userKingdomNo   = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();

            if (userKingdomNo == 0)
            {
                return false;
            }

            if (_kingdomData == null)
            {
                return false;
            }

            if (userKingdomNo != _kingdomData.kingdomNo)
            {
                return false;
            }

            return true;
        }

        private void BackButtonClick()
        {
            // Hands off to the shared back-button handler instead of closing this view directly.
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
        }

        private void KingdomUserListItemClick()
        {
            // The clicked item is read from the static current reference, which is why this
            // handler takes no argument.
            KingdomUserDetailSimpleInfo kingdomUserDetailSimpleInfo    = KingdomUserDetailSimpleInfo.current;
            // King status is computed once, before the request, and captured by the callback, so
            // it reflects the state at click time.
            bool                        isKing                          = false;

            if(IsUserKingdom())
            {
                // Read only after IsUserKingdom passes, so kingdomUserData is used only for a
                // member of this kingdom.
                isKing                  = GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
            }

            ulong                       memberUserNo                    = kingdomUserDetailSimpleInfo.kingdomUserSimpleData.userNo;

            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(memberUserNo, (ProfileData profileData) => 
            {
                ProfilePopup            profilePopup            = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);    
                profilePopup.OpenDefaultPopup();
                profilePopup.SetProfileData(profileData, true, isKing);    
                
                // Leader actions are attached only for a king; other users see the profile without
                // them.
                if(isKing)
                {
                    profilePopup.SetKingdomLeaderAction(KingdomMemberSetTypeAction, KingdomMemberBanishAction);    
                }
            });

        }

        /// <summary>
        /// Called from the profile popup's leader action. The request goes out only when the user
        /// is in this kingdom, the target is found in _kingdomData and memberType is between 1 and
        /// 6.
        /// </summary>
        private void KingdomMemberSetTypeAction(ulong userNo, int memberType)
        {
            if (!IsUserKingdom())
            {
                return;
            }

            UserData        kingdomUserData     = _kingdomData.GetKingdomUserData(userNo);

            if (kingdomUserData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDetailInfoListView] KingdomMemberElevateButtonClick, kingdomUserData is null. userNo= ", userNo);
                return;
            }

            // Range guard: 0, negative values and anything from 7 up return without a request. For
            // example, 3 passes and 7 is dropped.
            if (memberType > 6)
            {
                return;
            }
            else if (memberType <= 0)
            {
                return;
            }
            GSingleton<GameInfoNetManager>.instance.RequestKingdomMemberSetType(_kingdomData.kingdomNo, userNo, (int)memberType, (int changeMemberType) =>
            {   
                // On success, the member list and own-entry panel are rebuilt before the popup is
                // updated.
                SetData();
                SetUI();

                bool king = false;

                // King status is read again after the change, not reused from the click, so the
                // popup gets the state after the update.
                if (IsUserKingdom())
                {
                    king = GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
                }
 
                // The popup receives changeMemberType from the response, not the memberType that
                // was requested.
                PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup).UpdateUserMemberType(userNo, changeMemberType, king);
            });
        }

        /// <summary>
        /// Uses the same membership and lookup guards as the type change but has no type check. On
        /// success only the list and own-entry panel refresh, and the profile popup is left as it
        /// is.
        /// </summary>
        private void KingdomMemberBanishAction(ulong userNo)
        {
            if (!IsUserKingdom())
            {
                return;
            }

            UserData        kingdomUserData     = _kingdomData.GetKingdomUserData(userNo);

            if (kingdomUserData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDetailInfoListView] KingdomMemberBanishButtonClick, kingdomUserData is null. userNo= ", userNo);
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestKingdomMemberBanish(_kingdomData.kingdomNo, userNo, () =>
            {
                SetData();
                SetUI();
            });
        }
    }
}
