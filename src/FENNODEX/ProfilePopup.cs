/*
 * Popup that shows one of four profile pages at a time and cycles through them with previous and
 * next buttons. OnInitialize maps each EProfilePage to its ProfileBase component, gives each page
 * the close callback and hides them. OpenPopup resets to the user page and hides all pages, and
 * SetProfileData then stores the data and opens the current page. Paging goes through ChangePage,
 * and the static current-page tracking in ProfileBase closes the page shown before.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class ProfilePopup : PopupBase
    {
        /// <summary>
        /// kCount is the wrap bound for paging, not a page, and has no entry in _profilePage.
        /// </summary>
        public enum EProfilePage
        {
            kUser = 0,
            kLeague = 1,
            kDeck = 2,
            kCastle = 3,
            kCount = 4,
        }

        private enum Parts
        {
            kUserInfo = 1,
            kLeagueInfo = 2,
            kBattleDeck = 3,
            kUserCastleInfo = 4,

            kMessagePage = 5,
            kMessageTab = 12,

            kPrevPage = 51,
            kNextPage = 52,
        }

        /// <summary>
        /// Public because ProfileLeagueUI uses these ids for its ladder stat labels.
        /// </summary>
        public enum PlayStatParts
        {
            kWins = 1,
            kLoses = 2,
            kColdGame = 3,
            kFavoriteCards = 4,
            kWinPercentage = 5,
            kTakenCards = 6,
        }

        private ProfileData     _profileData;

        private EProfilePage _currentPage = EProfilePage.kUser;
        private UIButton _prevPage = null;
        private UIButton _nextPage = null;

        private Dictionary<EProfilePage, ProfileBase> _profilePage = new Dictionary<EProfilePage, ProfileBase>();

        protected override void OnInitialize()
        {
            _profilePage.Add(EProfilePage.kUser, parts[(int)Parts.kUserInfo].GetComponent<ProfileUserUI>());
            _profilePage.Add(EProfilePage.kLeague, parts[(int)Parts.kLeagueInfo].GetComponent<ProfileLeagueUI>());
            _profilePage.Add(EProfilePage.kDeck, parts[(int)Parts.kBattleDeck].GetComponent<ProfileDeckUI>());
            _profilePage.Add(EProfilePage.kCastle, parts[(int)Parts.kUserCastleInfo].GetComponent<ProfileCastleUI>());

            // Dictionary's enumerator implements IDictionaryEnumerator, so Key and Value come back
            // as object and are cast back here.
            IDictionaryEnumerator key = (IDictionaryEnumerator)_profilePage.GetEnumerator();
            while (key.MoveNext()) {
                EProfilePage page = (EProfilePage)key.Key;
                ProfileBase script = key.Value as ProfileBase;
                Debug.LogWarning(page + "  EProfilePage : " + script);
                // Pages close the whole popup through ClosePopupAction, reached via
                // ProfileBase.ClosePopup.
                script.SetClosePopupAction(ClosePopupAction);
                // Starts every page hidden until one is opened.
                script.CloseProfile();
            }

            _prevPage = parts[(int)Parts.kPrevPage].GetComponent<UIButton>();
            _prevPage.onClick.Add(new EventDelegate(OnPrevPage));

            _nextPage = parts[(int)Parts.kNextPage].GetComponent<UIButton>();
            _nextPage.onClick.Add(new EventDelegate(OnNextPage));
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {

            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            _currentPage = EProfilePage.kUser;

            //めっちゃ強引に終了
            IDictionaryEnumerator key = (IDictionaryEnumerator)_profilePage.GetEnumerator();
            // All pages are hidden on open; a page is shown only when SetProfileData or a page
            // button opens it.
            ProfileBase script = null;
            while (key.MoveNext()) {
                script = key.Value as ProfileBase;
                script.CloseProfile();
            }
        }
        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        private void ClosePopupAction(bool isCloseAfterActionInvoke)
        {
            // With false, SetCloseAfterFunc(null) is called before closing; with true, whatever
            // was set there is left in place.
            if (!isCloseAfterActionInvoke) {
                SetCloseAfterFunc(null);
            }
            ClosePopup();
        }

        public void SetKingdomLeaderAction(Action<ulong, int> kingdomMemberSetTypeAction, Action<ulong> kingdomMemberBanishAction)
        {
            // The as cast yields null if the kUser entry is not a ProfileUserUI, which is logged
            // and the call ignored.
            ProfileUserUI userUI = _profilePage[EProfilePage.kUser] as ProfileUserUI;
            if (userUI == null) {
                Debug.LogError("[ProfilePopup] SetKingdomLeaderAction, profileUserUI is null");
                return;
            }
            userUI.SetKingdomLeaderAction(kingdomMemberSetTypeAction, kingdomMemberBanishAction);
        }

        public void SetProfileData(ProfileData profileData, bool isKingdomButtonHide = false, bool isKingdomLeaderActionButtonActive = false)
        {
            _profileData = profileData;
            // Null data is logged and nothing is opened; the _profileData field has already been
            // overwritten with null.
            if (_profileData == null) {
                Debug.LogError("[ProfilePopup] SetData, _userData is null");
                return;
            }

            ProfileUserUI profileUserUI = _profilePage[EProfilePage.kUser] as ProfileUserUI;
            if (profileUserUI != null) {
                profileUserUI.SetKingdomFlag(isKingdomButtonHide, isKingdomLeaderActionButtonActive);
            }
            else {
                Debug.LogError("[ProfilePopup] SetProfileData, profileUserUI is null");
            }
            // Opens whichever page is current, which is kUser right after OpenPopup.
            _profilePage[_currentPage].OpenProfile(_profileData);
        }

        public void UpdateUserMemberType(ulong userNo, int changeMemberType, bool isKingdomLeaderActionButtonActive)
        {
            ProfileUserUI profileUserUI = _profilePage[EProfilePage.kUser] as ProfileUserUI;
            if (profileUserUI == null) {
                Debug.LogError("[ProfilePopup] UpdateUserMemberType, profileUserUI is null");
                return;
            }
            profileUserUI.UpdateUserMemberType(userNo, changeMemberType, isKingdomLeaderActionButtonActive);
        }

        private void OnNextPage()
        {
            // Enum arithmetic: from kCastle (3) the next value is kCount (4), which wraps to
            // kUser.
            _currentPage = _currentPage + 1;
            if (_currentPage >= EProfilePage.kCount) {
                _currentPage = EProfilePage.kUser;
            }
            ChangePage(_currentPage);
        }
        private void OnPrevPage()
        {
            _currentPage = _currentPage - 1;
            // From kUser (0) the previous value is -1, which wraps to kCastle.
            if (_currentPage < 0) {
                _currentPage = EProfilePage.kCastle;
            }
            ChangePage(_currentPage);
        }

        private void OpenMessage()
        {
            // Shows a toast with a UI table string; 0.75f and 0f are passed straight to
            // SetMessage.
            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(16), 0.75f, 0f);
        }


        private void ChangePage(EProfilePage page)
        {
            _currentPage = page;
            // OpenProfile on the new page closes the previously shown one through ProfileBase's
            // static current page.
            _profilePage[page].OpenProfile(_profileData);
        }
    }
}
