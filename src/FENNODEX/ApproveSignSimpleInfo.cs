/*
 * Shows one pending kingdom join request and passes the applicant's user number out when the
 * player accepts or denies it. The data class wraps a UserData. The entry finds its labels and
 * buttons in OnInitialize and fills the labels in OnSetSimpleInfo. On a click it hands the number
 * to whichever callback SetCallback stored. Until SetCallback is called, clicks do nothing.
 */
using System;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A user asking to join the player's kingdom.
    /// </summary>
    public class ApproveSignSimpleInfoData : DataStructBase
    {
        private UserData _userData = null;
        public UserData userData { get { return _userData; } }

        /// <summary>
        /// Zero stands for no user here.
        /// </summary>
        public ulong userNo { get { return _userData == null ? 0 : _userData.userNo; } }

        public ApproveSignSimpleInfoData(UserData userData_)
        {
            _userData = userData_;
        }
    }

    /// <summary>
    /// A join request's entry: the user's nickname and level, with accept and deny buttons that
    /// report the user's number to the callbacks the list sets.
    /// </summary>
    public class ApproveSignSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// Keys passed to GetPart to find the entry's labels and buttons.
        /// </summary>
        private enum Parts
        {
            kNickNameLabel = 1,
            kLevelLabel = 2,
            kAcceptButton = 3,
            kDenyButton = 4,
        }

        private UILabel _nickNameLabel = null;
        private UILabel _levelLabel = null;

        private Action<UInt64> _acceptAction = null;
        private Action<UInt64> _denyAction = null;

        protected override void OnInitialize()
        {
            _nickNameLabel = GetPart<UILabel>(Parts.kNickNameLabel);
            _levelLabel = GetPart<UILabel>(Parts.kLevelLabel);
            EventDelegate.Add(GetPart<UIButton>(Parts.kAcceptButton).onClick, AcceptButtonClick);
            EventDelegate.Add(GetPart<UIButton>(Parts.kDenyButton).onClick, DenyButtonClick);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            ApproveSignSimpleInfoData infoData = data as ApproveSignSimpleInfoData;
            // Missing data, or data of another type, blanks both labels instead of throwing.
            UserData userData = infoData == null ? null : infoData.userData;
            _nickNameLabel.text = userData == null ? string.Empty : userData.nickName;
            _levelLabel.text = userData == null ? string.Empty : userData.level.ToString();
        }

        public void SetCallback(Action<UInt64> acceptAction, Action<UInt64> denyAction)
        {
            _acceptAction = acceptAction;
            _denyAction = denyAction;
        }

        private void AcceptButtonClick()
        {
            RunAction(_acceptAction);
        }

        private void DenyButtonClick()
        {
            RunAction(_denyAction);
        }

        private void RunAction(Action<UInt64> action)
        {
            // Reads the data the entry shows at click time, so a reused entry reports its current
            // user, not one from when the callback was set.
            ApproveSignSimpleInfoData infoData = this.infoData as ApproveSignSimpleInfoData;
            // A click with no callback, no data or a zero user number does nothing.
            if (action != null && infoData != null && infoData.userNo != 0)
            {
                action(infoData.userNo);
            }
        }
    }
}
