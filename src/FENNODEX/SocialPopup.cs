/*
 * Shows the player's Facebook-linked friends in a sortable list and opens a small action menu for
 * the tapped friend. On open it runs the current tutorial step, shows a cached list if Facebook is
 * already bound, or shows a login button. Tapping the button leads through an age-select popup
 * into a chain of callbacks: Facebook init, login, server bind, friend-list request and response.
 * A loading blocker keyed by FACEBOOK_LOGIN_BLOCKER_KEY stays on through that chain and is
 * released either when no access token exists or when the friend list arrives. The list, the sort
 * type and the last update time stay on the popup between openings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class SocialPopup : PopupListViewerBase
    {
        /// <summary>
        /// Key used to turn the loading blocker on in CheckLoginFacebook and off in AuthCallback or
        /// ResponseFriendList, so both calls must use this same constant.
        /// </summary>
        private const int FACEBOOK_LOGIN_BLOCKER_KEY = 170909;
        /// <summary>
        /// Heights for the pop-menu background, chosen in ActivePopMenu by how many menu buttons
        /// stay visible.
        /// </summary>
        private const int POP_MENU_ONE_BTN_BG_HEIGHT = 100;
        private const int POP_MENU_TWO_BTN_BG_HEIGHT = 170;
        /// <summary>
        /// Measured in DateTime ticks of 100 ns, so 10,000,000 ticks is one second between
        /// friend-list refetches in UpdateFriendList.
        /// </summary>
        private const long FriendUpdateTimeGap = 10000000;
        private GameObject _onlineCountParent;
        private UILabel _onlineCount;
        private ChoiceList _choiceList;
        /// <summary>
        /// Also the value the sort ChoiceList shows as selected, since the enum values 1 and 2
        /// double as the dictionary keys set up in OnInitialize.
        /// </summary>
        private FriendSortingType _currentDaraSortingType = FriendSortingType.kLoggedIn;
        private List<FriendSimpleInfoData> _friendSimpleInfoDataList = new List<FriendSimpleInfoData>();
        private Dictionary<int, string> _choiceListValueDictionary = new Dictionary<int, string>();
        private UIButton _facebookLogin;
        /// <summary>
        /// UtcNow ticks of the last friend-list response; it starts at 0, so the first
        /// UpdateFriendList always refetches.
        /// </summary>
        private long _lastFriendUpdateTime;

        private UILabel _connectedState;
        private GameObject _popMenuParent;
        private UISprite _popMenuBG;
        private UIGrid _popMenuGrid;
        private UIButton _popMenuClose;
        private UIButton _popProfile;
        private UIButton _popKingdom;
        private UIButton _popMatching;
        private FriendSimpleInfoData _selectedSimpleInfo;
        /// <summary>
        /// Offset that moves Input.mousePosition, whose origin is the bottom-left of the screen, to
        /// a centre origin; it is captured once in OnInitialize.
        /// </summary>
        private Vector3 _adjustPosition;
        private float _adjustPixelSize;

        enum OnlineCountParts
        {
            kCountLabel = 1,
        }

        /// <summary>
        /// Values index the prefab's parts array through parts[] and GetPart.
        /// </summary>
        enum Parts
        {
            kOnlineCountParent = 1,
            kSortingButton = 2,

            kFacebookLogin = 21,

            kPopMenu = 31,
        }

        /// <summary>
        /// kNone and kCount bound the valid range that SortButtonClick checks.
        /// </summary>
        enum FriendSortingType
        {
            kNone = 0,

            kLoggedIn,
            kLadderPoint,
            
            kCount,
        }

        /// <summary>
        /// Indexes into the child list of the pop-menu root.
        /// </summary>
        enum PopMenuTransParts
        {
            Grid = 1,
            Close = 99,
        }

        enum PopMenuParts
        {
            kProfile = 1,
            kKingdom = 2,
            kFriendMatching = 3,
        }

        protected override void OnInitialize()
        {
			base.OnInitialize();
            SetSimpleInfoGap(55, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(SimpleInfoClickAction);

            
            _onlineCountParent = parts[(int)Parts.kOnlineCountParent];
            _onlineCountParent.SetActive(false);

            var onlineCountDic = _onlineCountParent.GetChildList<GameObject>();
            _onlineCount = onlineCountDic[(int)OnlineCountParts.kCountLabel].GetComponent<UILabel>();
            _onlineCount.text = "0/0";

            GameObject SortingButton = GetPart<GameObject>((int)Parts.kSortingButton);
            _choiceList = SortingButton.GetComponentInChildren<ChoiceList>(true);
            _choiceList.Initialize();
            _choiceList.SetItemSelectAction(SortButtonClick);

            // Keys 1 and 2 equal FriendSortingType.kLoggedIn and kLadderPoint, which lets
            // SortButtonClick cast the selected key straight to the enum.
            _choiceListValueDictionary.Add(1, QUADABEX.TableUIString.GetUIString(478));
            _choiceListValueDictionary.Add(2, QUADABEX.TableUIString.GetUIString(477));


            _choiceList.SetData(_choiceListValueDictionary, (int)_currentDaraSortingType);


            _facebookLogin = GetPart<UIButton>((int)Parts.kFacebookLogin);
            EventDelegate.Add(_facebookLogin.onClick, OpenAgeSelectPopup);

            _popMenuParent = GetPart<GameObject>((int)Parts.kPopMenu);

            var popmenuParts = _popMenuParent.GetChildList<GameObject>();
            // The pop-menu buttons live under this grid, so ActivePopMenu can hide one and then
            // call Reposition to close the gap.
            _popMenuGrid = popmenuParts[(int)PopMenuTransParts.Grid].GetComponent<UIGrid>();
            _popMenuClose = popmenuParts[(int)PopMenuTransParts.Close].GetComponent<UIButton>();
            EventDelegate.Add(_popMenuClose.onClick, DeActivePopMenu);
            // The background sprite sits under the close button, and ActivePopMenu resizes it to
            // fit the buttons that stay visible.
            _popMenuBG = _popMenuClose.GetComponentInChildren<UISprite>();

            var pops = _popMenuGrid.gameObject.GetChildList<GameObject>();
            _popProfile = pops[(int)PopMenuParts.kProfile].GetComponent<UIButton>();
            EventDelegate.Add(_popProfile.onClick, OpenProfile);
            _popKingdom = pops[(int)PopMenuParts.kKingdom].GetComponent<UIButton>();
            EventDelegate.Add(_popKingdom.onClick, OpenKingdom);
            _popMatching = pops[(int)PopMenuParts.kFriendMatching].GetComponent<UIButton>();
            _popMatching.gameObject.SetActive(false);

            // Example: on a 1080x1920 screen this is (-540, -960, 0), so a tap at the exact centre
            // (540, 960) maps to (0, 0) before pixel-size scaling.
            _adjustPosition = new Vector3(-Screen.width * 0.5f, -Screen.height * 0.5f, 0);
            _adjustPixelSize = UIRoot.GetPixelSizeAdjustment(gameObject);

            SetSimpleInfoGap(84, LineUpType.Vertical, 1);
        }
        

        public override void OpenPopup(bool isIndependent , bool isFadeDirecting = true , bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent,isFadeDirecting,isScaleDirecitng);


            // The selection and menu from the last opening are cleared so a stale friend can't be
            // acted on.
            _selectedSimpleInfo = null;
            DeActivePopMenu();
                
            _onlineCountParent.SetActive(false);
            _noData.SetActive(false);
            int tierioral_Facebook_Random = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                  .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section17);
            int tierioral_LadderMode = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                             .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section18);

            // When tutorial progress matches these two section start table numbers, the login
            // button is forced visible and the current tutorial step runs, with
            // ProcessTutorialAddtionalAction deciding how it finishes.
            if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(tierioral_LadderMode, tierioral_Facebook_Random))
            {
                _facebookLogin.gameObject.SetActive(true);

                QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo
                                                                             ,ProcessTutorialAddtionalAction
                                                                             ,null);
            }
            else
            {
                // When already bound, the cached or refetched list is shown at once; otherwise the
                // player must press the login button to start the Facebook flow.
                if (GSingleton<StorageUser>.instance.isBindedFacebook)
                {
                    _facebookLogin.gameObject.SetActive(false);
                    UpdateFriendList();
                }
                else
                {
                    _facebookLogin.gameObject.SetActive(true);
                }
            }
        }


        private void ProcessTutorialAddtionalAction(int tableNo
            , System.Action<bool> blockerSettingAction
            , System.Action<bool> processFinishAction)
        {
            var tutorialBlocker = true;

            // Table 2002 finishes its step with false and closes this popup; every other table
            // finishes with true.
            switch (tableNo)
            {
                case 2002:
                    processFinishAction.Invoke(false);
                    ClosePopup();
                    break;
                default:
                    processFinishAction.Invoke(tutorialBlocker);
                    break;
            }
            
        }



        private void SortButtonClick(int selectedValue)
        {
            // Only 1 (kLoggedIn) and 2 (kLadderPoint) pass; anything else is logged and ignored,
            // leaving the current sort in place.
            if (selectedValue <= (int)FriendSortingType.kNone || selectedValue >= (int)FriendSortingType.kCount) 
            {
                QUADABEX.Debug.LogError("[SortCardDataButton] SortButtonClick, selectedValue is not correct value.");
                return;
            }

            _currentDaraSortingType = (FriendSortingType)selectedValue;

            // The ChoiceList is handed its data again so it shows the new selection before the
            // list is re-sorted and redrawn.
            _choiceList.SetData(_choiceListValueDictionary, (int)_currentDaraSortingType);
            _friendSimpleInfoDataList.Sort(SortFriendList);
            SetDataListWithRefresh(PopupListViewerBase.ResponsePacketType.FriendSimpleInfo, _friendSimpleInfoDataList);            
        }


        /// <summary>
        /// Comparison for List.Sort: it orders by the chosen key ascending, then breaks ties by
        /// orderNo ascending. Example with kLoggedIn: an offline friend (0) sorts before an online
        /// one (1); two online friends with orderNo 4 and 2 end up as 2 then 4.
        /// </summary>
        public int SortFriendList(FriendSimpleInfoData friendSimpleInfoDataX, FriendSimpleInfoData friendSimpleInfoDataY)
        {
            if (_currentDaraSortingType == FriendSortingType.kNone)
                return 0;

            int value = 0;
            int x = 0, y = 0;
            bool isOrderBy = false;
            switch (_currentDaraSortingType)
            {
                case FriendSortingType.kLoggedIn:
                    x = friendSimpleInfoDataX.onlineState ? 1 : 0;
                    y = friendSimpleInfoDataY.onlineState ? 1 : 0;                    
                    break;
                case FriendSortingType.kLadderPoint:
                    x = friendSimpleInfoDataX.ladderPoint;
                    y = friendSimpleInfoDataY.ladderPoint;                    
                    break;
            }
            // isOrderBy is always false here, so the primary key is ascending.
            value = Sort(x, y, isOrderBy);

            if (value == 0)
            {
                x = friendSimpleInfoDataX.orderNo;
                y = friendSimpleInfoDataY.orderNo;
                value = Sort(x, y, false);
            }

            return value;
        }

        /// <summary>
        /// Returns -1, 0 or 1 for ascending order, and the reverse when isOrderBy is true.
        /// </summary>
        private int Sort(int x, int y, bool isOrderBy = false)
        {
            if (x < y)
                return isOrderBy ? 1 : -1;
            else if (x > y)
                return isOrderBy ? -1 : 1;
            else return 0;
        }

        void ActivePopMenu() 
        {
            // The menu acts on _selectedSimpleInfo, so it is never shown without one.
            if(_selectedSimpleInfo == null)
            {
                return;
            }
            _popMenuParent.SetActive(true);

            Vector3 v = Input.mousePosition;
            v += _adjustPosition;
            // The centred mouse position is scaled from screen pixels into UIRoot units so the
            // menu lands under the cursor whatever the UI scaling.
            v *= _adjustPixelSize;

            _popMenuParent.transform.localPosition = v;

            // Counts visible menu buttons: profile, kingdom and matching. Matching is always
            // hidden, and kingdom is hidden when the friend has none. Example: kingdomNo 0 gives
            // 3-1-1 = 1 and a height of 100; kingdomNo 7 gives 2 and a height of 170.
            int poplen = 3;
            if (_selectedSimpleInfo.kingdomNo <= 0)
            {
                _popKingdom.gameObject.SetActive(false);
                poplen--;
            }
            else 
            {
                _popKingdom.gameObject.SetActive(true);
            }
            _popMatching.gameObject.SetActive(false);
            poplen--;

            switch (poplen)
            {
                case 1:
                    _popMenuBG.height = POP_MENU_ONE_BTN_BG_HEIGHT;
                    break;
                case 2:
                    _popMenuBG.height = POP_MENU_TWO_BTN_BG_HEIGHT;
                    break;
            }

            // Reposition packs the remaining active buttons after some are hidden.
            _popMenuGrid.Reposition();           
        }

        void DeActivePopMenu() 
        {
            _popMenuParent.SetActive(false);
        }

        void FriendlyMatching() 
        {
            DeActivePopMenu();
            FriendBattleFormPopup ladderPopup = QUADABEX.PopupBase.GetPopup(QUADABEX.UIPopupNo.kFriendBattleFormPopup) as FriendBattleFormPopup;
            ladderPopup.OpenPopup(true, false, false);
            string myNickName = GSingleton<StorageUser>.instance.userData.nickName;
            QUADABEX.LadderTier myLadderTier = GSingleton<StorageUser>.instance.userData.tier;
            string targetNickName = "BELDEVIK";
            if (_selectedSimpleInfo != null)
            {
                targetNickName = _selectedSimpleInfo.nickName;
            }
            ladderPopup.SetPopup(FriendBattleFormPopup.FriendBattlePopupType.kRequestPopup, targetNickName, myNickName, myLadderTier, QUADABEX.LadderTier.NONE);
        }

        void OpenProfile() 
        {
            // The menu closes before the null check, so a tap always dismisses it.
            DeActivePopMenu();
            if (_selectedSimpleInfo == null)
                return;

            // Profile 요청
            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo
            (_selectedSimpleInfo.userNo,
                (ProfileData profileData) =>
                {
                    // Runs in the network response callback, so the profile popup opens only once
                    // the other user's data has arrived.
                    ProfilePopup profile = QUADABEX.PopupBase.GetPopup<ProfilePopup>(QUADABEX.UIPopupNo.kProfilePopup);
                    profile.OpenPopup(true, false, true);
                    profile.SetProfileData(profileData, true, false);
                });
        }

        void OpenKingdom() 
        {
            DeActivePopMenu();
            if (_selectedSimpleInfo == null)
                return;
            
            // Friends with no kingdom have kingdomNo 0, so there is nothing to open.
            if (_selectedSimpleInfo.kingdomNo <= 0)
                return;

            QUADABEX.ContentsUIBase.GetView<KingdomInfoListView>(QUADABEX.UIViewNo.kKingdomInfoView).OpenViewWithSetData(_selectedSimpleInfo.kingdomNo);

            // This popup closes after the kingdom view opens so the view is not left underneath
            // it.
            ClosePopup();
        }

        /// <summary>
        /// Passed to FB.Init as the hide-Unity callback: game time is paused while Facebook UI
        /// hides the game and resumed when it returns.
        /// </summary>
        void OnHideUnity(bool isGameShown)
        {
            if (!isGameShown)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }


        void OpenAgeSelectPopup() 
        {
            AgeSelectPopup popup = QUADABEX.PopupBase.GetPopup(QUADABEX.UIPopupNo.kAgeSelectPopup) as AgeSelectPopup;
            popup.OpenPopup(true, false, false);
            // The Facebook flow starts only when the age popup is confirmed; cancelling it never
            // starts the flow.
            popup.SetConfirmAction(CheckLoginFacebook);
        }

        void CheckLoginFacebook()
        {
            // The blocker stays on across the asynchronous Facebook and server calls that follow,
            // until AuthCallback finds no token or ResponseFriendList finishes.
            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.Loading, FACEBOOK_LOGIN_BLOCKER_KEY);

            if (!Facebook.Unity.FB.IsInitialized)
            {
                QUADABEX.Debug.LogWarning("Initialize FB");
                // FacebookLogin runs as the init-complete callback, so both branches end up in the
                // same place.
                Facebook.Unity.FB.Init(FacebookLogin, OnHideUnity, null);

            }
            else
            {
                FacebookLogin();
            }
        }

        void FacebookLogin()
        {
            QUADABEX.Debug.LogWarning("InitializeCallback FB : " + Facebook.Unity.FB.IsLoggedIn);

            // Three cases: not logged in leads to the login dialog, then AuthCallback; logged in
            // but not bound on the server leads to a bind request; logged in and bound leads
            // straight to the friend request.
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                Facebook.Unity.FB.ActivateApp();
                // The user_friends permission is what lets Facebook report which friends also use
                // the app.
                List<string> permissions = new List<string> { "public_profile", "email", "user_friends"};
                Facebook.Unity.FB.LogInWithReadPermissions(permissions, AuthCallback);
            }
            else if (!GSingleton<StorageUser>.instance.isBindedFacebook)
            {
                BindingFacebookFriend();
            }
            else
            {
                //request Friends
                RequestFriendList();
            }


        }

        void AuthCallback(Facebook.Unity.ILoginResult result)
        {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                //login was cancled
                QUADABEX.Debug.Log("[FacebookLoginPlatform] AythCallback, User cancelled login");
            }

            var accessToken = Facebook.Unity.AccessToken.CurrentAccessToken;

            // With no access token nothing can be sent to the server, so the loading blocker is
            // released here and the flow stops.
            if (accessToken == null)
            {
                // facebook not connected
                QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, FACEBOOK_LOGIN_BLOCKER_KEY);
                QUADABEX.Debug.LogWarning("Not connected Facebook.");
                return;
            }

            // Binding goes through ResponseBindingFacebook, which then requests the friend list
            // itself, so return here avoids a second request.
            if (!GSingleton<StorageUser>.instance.isBindedFacebook)
            {
                BindingFacebookFriend();
                return;
            }

            RequestFriendList();
        }

        void BindingFacebookFriend()
        {
            HTTPRequest req = new HTTPRequest("bind/facebook");
            var accessToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            req.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            req.EncodeStr("id", accessToken.UserId);
            req.EncodeStr("token", accessToken.TokenString);
            // forceBind is always sent as true.
            req.EncodeBool("forceBind", true);
            QUADABEX.NetSingleton<QUADABEX.GameHTTPHandler_Clone>.instance.SendRequest(req, ResponseBindingFacebook);

        }

        void ResponseBindingFacebook(HTTPResponse res, params object[] param)
        {
            // The flag is set on any response, so later openings of the popup skip the login
            // button and go straight to UpdateFriendList.
            GSingleton<StorageUser>.instance.isBindedFacebook = true;

            var differentUser = res.DecodeBool("differentUser");
            var alreadySigned = res.DecodeBool("alreadySigned");
            RequestFriendList();
        }


        void RequestFriendList()
        {
            HTTPRequest req = new HTTPRequest("friend");
            var accessToken = Facebook.Unity.AccessToken.CurrentAccessToken;

            req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            req.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            req.EncodeStr("id", accessToken.UserId);
            req.EncodeStr("token", accessToken.TokenString);

            QUADABEX.NetSingleton<QUADABEX.GameHTTPHandler_Clone>.instance.SendRequest(req, ResponseFriendList);
        }

        void UpdateFriendList()
        {
            // Example: if the last fetch was 0.4 s ago, the cached list is redrawn; after more
            // than 1 s, the list is cleared and the whole login check runs again, ending in a
            // fresh request.
            if(System.DateTime.UtcNow.Ticks > _lastFriendUpdateTime + FriendUpdateTimeGap)
            {
                // ResponseFriendList appends to this list, so it is emptied first to avoid keeping
                // the old entries.
                _friendSimpleInfoDataList.Clear();
                CheckLoginFacebook();
            }
            else
            {
                SetDataListWithRefresh(PopupListViewerBase.ResponsePacketType.FriendSimpleInfo, _friendSimpleInfoDataList);
                SetOnlineFriendLabel();
            }
        }
        


        void SetOnlineFriendLabel()
        {
            // The label shows the total number of entries in the list, and the no-data object is
            // shown only when the list is empty.
            _noData.SetActive(_friendSimpleInfoDataList.Count <= 0);
            _onlineCountParent.SetActive(true);
            _onlineCount.text = _friendSimpleInfoDataList.Count.ToString();
        }
        void ResponseFriendList(HTTPResponse res, params object[] param)
        {
            // Each element is one friend, decoded field by field below.
            HTTPResponse[] friends = res.DecodeArr("friends");

            if (Facebook.Unity.FB.IsLoggedIn)
            {
                _facebookLogin.gameObject.SetActive(false);
            }

            for (int i = 0; i < friends.Length; i++)
            {
                var userNo = friends[i].DecodeUInt64("userNo");
                var level = friends[i].DecodeInt("level");
                var nickname = friends[i].DecodeStr("nick");
                var ladderPoint = friends[i].DecodeInt("ladderPoint");

                ulong kingdomNo = friends[i].DecodeUInt64("kingdomNo");
                string kingdomName = string.Empty;

                // kingdomName is read only when present, so friends without a kingdom keep an
                // empty name.
                if (!friends[i].IsEmpty("kingdomName"))
                {
                    kingdomName = friends[i].DecodeStr("kingdomName");
                }

                var pattern = friends[i].DecodeInt("kingdomMarkPattern");
                var patternColor = friends[i].DecodeInt("kingdomMarkPatternColor");
                var symbol = friends[i].DecodeInt("kingdomMarkSymbol");
                var symbolColor = friends[i].DecodeInt("kingdomMarkSymbolColor");
                var border = friends[i].DecodeInt("kingdomMarkBorder");

                Dictionary<string, HTTPResponse> facebookResponse = friends[i].DecodeDic("facebook");
                // Each friend entry is expected to carry a facebook object with both id and
                // picture keys.
                var facebookID = facebookResponse["id"].DecodeStr();
                var picture = facebookResponse["picture"].DecodeStr();

                // The five kingdom-mark values are packed into a LogoType-keyed dictionary for the
                // list item.
                Dictionary<QUADABEX.LogoType, int> logoDictionary = new Dictionary<QUADABEX.LogoType, int>();
                logoDictionary.Add(QUADABEX.LogoType.Pattern, pattern);
                logoDictionary.Add(QUADABEX.LogoType.PatternColor, patternColor);
                logoDictionary.Add(QUADABEX.LogoType.Symbol, symbol);
                logoDictionary.Add(QUADABEX.LogoType.SymbolColor, symbolColor);
                logoDictionary.Add(QUADABEX.LogoType.Border, border);

                // i + 1 numbers friends by their position in the server response, starting at 1.
                FriendSimpleInfoData friendData = new FriendSimpleInfoData(facebookID, picture, i + 1, false, logoDictionary, userNo, level, nickname, kingdomNo, kingdomName, ladderPoint);

                // Entries are appended in response order; no sort is applied here.
                _friendSimpleInfoDataList.Add(friendData);
            }
            
            SetDataListWithRefresh(PopupListViewerBase.ResponsePacketType.FriendSimpleInfo, _friendSimpleInfoDataList);

            // The update time is stamped only after a successful response, and UpdateFriendList
            // checks it to decide whether to use the cache.
            _lastFriendUpdateTime = System.DateTime.UtcNow.Ticks;

            SetOnlineFriendLabel();

            // Releases the blocker set in CheckLoginFacebook, ending the loading state for the
            // whole login chain.
            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, FACEBOOK_LOGIN_BLOCKER_KEY);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();            
        }

        void SimpleInfoClickAction()
        {
            // FriendSimpleInfo.current is read here to learn which list item was tapped, and its
            // data becomes the target of the pop menu.
            _selectedSimpleInfo = FriendSimpleInfo.current.infoData as FriendSimpleInfoData;
            ActivePopMenu();
        }
    }
}
