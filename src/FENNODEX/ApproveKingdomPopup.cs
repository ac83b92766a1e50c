/*
 * Builds the list of pending join requests from the kingdom data pool, and rebuilds it on every
 * open and after each answer. Each row gets accept and deny handlers after the base list viewer
 * creates or reuses it. Tapping a row fetches that user's profile and shows it in a profile popup.
 * A caller that needs to learn of answers sets its callback with SetActionCallBack.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Lists the current user's pending kingdom join requests. Accepting or denying takes the user
    /// off the local pending dictionary, rebuilds the list and tells the opener, which sends the
    /// answer.
    /// </summary>
    public class ApproveKingdomPopup : PopupListViewerBase
    {
        enum Parts
        {
            Title = 1,
        }

        UILabel _title;

        /// <summary>
        /// This list is reused across rebuilds: it is cleared, refilled from the kingdom's pending
        /// dictionary, then handed to the base viewer.
        /// </summary>
        List<ApproveSignSimpleInfoData> _approveSimpleInfoDataList = new List<ApproveSignSimpleInfoData>();
        KingdomData _kingdomData;

        private System.Action<UInt64, bool> _actionCallback;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _title = this.GetPart<UILabel>(Parts.Title);

            // Rows are spaced 82 units apart, in the default single vertical column.
            SetSimpleInfoGap(82);
            this.SetSimpleInfoFunc(new EventDelegate.Callback(SimpleInfoSelectAction));

            // Until MakeSimpleDataWithRefresh has run, this list is still empty, so this sets up
            // an empty viewer.
            SetDataListWithRefresh(PopupListViewerBase.ResponsePacketType.ApproveSignSimpleInfo, _approveSimpleInfoDataList, true);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // This call must come before SetUI, because SetUI reads _kingdomData, which this call
            // assigns.
            MakeSimpleDataWithRefresh();
            SetUI();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        private void SetUI()
        {
            // The count comes from the pending dictionary, not the list, giving for example
            // "<title> (3)" for three waiting users.
            _title.text = TableUIString.GetUIString(840) + " (" + _kingdomData.kingdomWaitApproveUserDictionary.Count + ")";
        }

        public void SetActionCallBack(System.Action<UInt64, bool> callback)
        {
            _actionCallback = callback;
        }

        private void MakeSimpleDataWithRefresh()
        {
            _approveSimpleInfoDataList.Clear();

            // The kingdom is looked up again on every rebuild from the current user's kingdom
            // number, so the list always reflects the pool's current entry.
            _kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());

            // The dictionary is read through the non-generic enumerator, so each key and value is
            // cast. A value that is not UserData would throw here.
            IDictionaryEnumerator enumerator = _kingdomData.kingdomWaitApproveUserDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                UInt64 userNo = (UInt64)enumerator.Key;
                UserData userData = (UserData)enumerator.Value;

                ApproveSignSimpleInfoData data = new ApproveSignSimpleInfoData(userData);
                _approveSimpleInfoDataList.Add(data);
            }

            SetDataListWithRefresh(PopupListViewerBase.ResponsePacketType.ApproveSignSimpleInfo, _approveSimpleInfoDataList, true);

            // Handlers are attached after the refresh, so rows the refresh just created get them
            // too, and reused rows get them set again.
            for (int i = 0; i < _simpleInfoList.Count; i++)
            {
                ApproveSignSimpleInfo signInfo = _simpleInfoList[i] as ApproveSignSimpleInfo;
                signInfo.SetCallback(new System.Action<UInt64>(AcceptAction), new System.Action<UInt64>(DenieAction));
            }
        }

        void SimpleInfoSelectAction()
        {
            ApproveSignSimpleInfo simInfo = SimpleInfoBase.current as ApproveSignSimpleInfo;
            ApproveSignSimpleInfoData infoData = simInfo.infoData as ApproveSignSimpleInfoData;

            // A row with user number 0 opens no profile.
            if (infoData.userNo == 0)
            {
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(infoData.userNo, (profileData) =>
            {
                ProfilePopup profilePopup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
                profilePopup.OpenPopup(true, true, true);
                profilePopup.SetProfileData(profileData);
            });
        }

        /// <summary>
        /// Accept and deny do the same thing here and tell the caller through one shared callback
        /// with the user number and whether the user was accepted.
        /// </summary>
        void AcceptAction(UInt64 userNo)
        {
            // The user is removed before the rebuild so the row disappears and the title count
            // drops. The callback runs only after the list and title are updated.
            _kingdomData.kingdomWaitApproveUserDictionary.Remove(userNo);
            MakeSimpleDataWithRefresh();
            SetUI();

            if (_actionCallback != null)
            {
                _actionCallback.Invoke(userNo, true);
            }
        }

        void DenieAction(UInt64 userNo)
        {
            _kingdomData.kingdomWaitApproveUserDictionary.Remove(userNo);
            MakeSimpleDataWithRefresh();
            SetUI();

            if (_actionCallback != null)
            {
                _actionCallback.Invoke(userNo, false);
            }
        }
    }
}
