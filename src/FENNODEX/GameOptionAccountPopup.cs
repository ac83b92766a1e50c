/*
 * Shows the account options page: the player ID, platform-specific descriptions, login-binding
 * buttons and buttons that open help, policy and community pages. A bind starts at a Google or
 * Apple button, passes a Yes/No confirmation, initializes the login platform, raises a loading
 * blocker and logs in if needed. BindingPlatform then either reports the failure or starts a
 * coroutine that sends a bind request with the platform's account data. ResponseBinding may ask
 * for confirmation when the account belongs to another user, and it ends in ChangeLoginScene,
 * which saves the platform and reloads the login scene. Every exit path lowers the blocker under
 * the same BINDING_BLOCKER_KEY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class GameOptionAccountPopup : PopupBase
    {
        /// <summary>
        /// Part indices. Members without explicit values count up from the previous one: the first
        /// six are 0 to 5, and kCommunityButton through kHelp are 31 to 36. Inserting a member
        /// shifts every implicit value after it.
        /// </summary>
        private enum Parts
        {
            kPlayerIDLabel,

            kAndroidDescription,
            kiOSDescription,

            kConnectFacebookButton,
            kConnectGoogleButton,
            kConnectGameCenter,

            //버튼
            kPlayerIDCopyButton = 21,

            kNoticeButton = 30,
            kCommunityButton,
            kTermsOfServiceButton,
            kPrivacyPolicyButton,
            kHelpAndSupportButton,
            
            kFAQ,
            kHelp,

            //옵션탭
            kSettingTab = 102
        }

        /// <summary>
        /// Wraps one binding button. Its child objects are looked up by index, the label switches
        /// between on and off text, and the off image is visible only while inactive.
        /// </summary>
        public class AccountButton
        {
            private enum Parts
            {
                kLabel = 1,
                kOffImage
            }

            private string _onText = string.Empty;
            private string _offText = string.Empty;

            private UILabel _label;
            private GameObject _offImageObject;

            private bool _isActive = false;

            private Action _buttonClickAction;

            /// <summary>
            /// The GameObject must have a UIButton and children at indices 1 and 2, or the
            /// dictionary lookups throw. Initialize ends with SetUI, so the button shows the given
            /// state right away.
            /// </summary>
            public void Initialize(GameObject gameObject_, string onText_, string offText_, bool isActive_)
            {
                UIButton button_ = gameObject_.GetComponent<UIButton>();
                EventDelegate.Add(button_.onClick, ButtonClick);

                Dictionary<int, GameObject> partsDictionary_ = TREE.GetChildList<GameObject>(gameObject_);

                _label = partsDictionary_[(int)Parts.kLabel].GetComponent<UILabel>();
                _offImageObject = partsDictionary_[(int)Parts.kOffImage];
                

                _onText = onText_;
                _offText = offText_;

                _isActive = isActive_;

                SetUI();
            }

            /// <summary>
            /// Passing null turns clicks into no-ops, because ButtonClick checks for null before
            /// calling.
            /// </summary>
            public void SetButtonClickAction(Action action)
            {
                _buttonClickAction = action;
            }

            /// <summary>
            /// Changes only the shown state; it does not change the click action.
            /// </summary>
            public void SetValue(bool isActive)
            {
                _isActive = isActive;

                SetUI();
            }

            private void SetUI()
            {
                _label.text = (_isActive == true ? _onText : _offText);
                _offImageObject.SetActive(!_isActive);
            }

            private void ButtonClick()
            {
                if(_buttonClickAction != null)
                {
                    _buttonClickAction();
                }
            }
        }

        /// <summary>
        /// Shared key for raising and lowering the loading blocker, so this popup clears only the
        /// blocker it set.
        /// </summary>
        private readonly int BINDING_BLOCKER_KEY = 1004;

        private UILabel _playerIDLabel;

        private GameObject _androidDescriptionObject;
        private GameObject _iOSDescriptionObject;

        private AccountButton _connectFacebookButton;
        private AccountButton _connectGoogleButton;
        private AccountButton _connectGameCenter;

        protected override void OnInitialize ()
        {
            // This GetPart call takes the enum directly, while plain GameObjects are read from
            // parts by index.
            _playerIDLabel = GetPart<UILabel>(Parts.kPlayerIDLabel);

            _androidDescriptionObject = parts[(int)Parts.kAndroidDescription];
            _iOSDescriptionObject = parts[(int)Parts.kiOSDescription];        

            _connectFacebookButton = new AccountButton();
            // All three buttons start in the off state; the login check at the end of this method
            // switches on the one that is bound.
            _connectFacebookButton.Initialize(parts[(int)Parts.kConnectFacebookButton], TableUIString.GetUIString(307), TableUIString.GetUIString(306), false);
            _connectFacebookButton.SetButtonClickAction(ConnectFacebookButtonClick);
            _connectGoogleButton = new AccountButton();
            _connectGoogleButton.Initialize(parts[(int)Parts.kConnectGoogleButton], TableUIString.GetUIString(395), TableUIString.GetUIString(360), false);
            _connectGoogleButton.SetButtonClickAction(GooglePlatformButtonClick);
            _connectGameCenter = new AccountButton();
            _connectGameCenter.Initialize(parts[(int)Parts.kConnectGameCenter], TableUIString.GetUIString(395), TableUIString.GetUIString(360), false);
            _connectGameCenter.SetButtonClickAction(ApplePlatformButtonClick);

            UIButton button = null;
            
            button = GetPart<UIButton>(Parts.kSettingTab);
            EventDelegate.Add(button.onClick, OpenSettingTab);

            button = GetPart<UIButton>(Parts.kPlayerIDCopyButton);
            EventDelegate.Add(button.onClick, PlayerIDCopyButtonClick);

            button = GetPart<UIButton>(Parts.kNoticeButton);
            EventDelegate.Add(button.onClick, NoticeButtonClick);

            button = GetPart<UIButton>(Parts.kCommunityButton);
            EventDelegate.Add(button.onClick, CommunityButtonClick);

            button = GetPart<UIButton>(Parts.kTermsOfServiceButton);
            EventDelegate.Add(button.onClick, TermsOfServiceButtonClick);

            button = GetPart<UIButton>(Parts.kPrivacyPolicyButton);
            EventDelegate.Add(button.onClick, PrivacyPolicyButtonClick);

            button = GetPart<UIButton>(Parts.kHelpAndSupportButton);
            EventDelegate.Add(button.onClick, HelpAndSupportButtonClick);
            
            button = GetPart<UIButton>(Parts.kFAQ);
            EventDelegate.Add(button.onClick, FAQButtonClick);
            
            button = GetPart<UIButton>(Parts.kHelp);
            EventDelegate.Add(button.onClick, HelpButtonClick);
            
            // On Android only the Android description and the Google button are visible, and on
            // iOS only the iOS ones and the Game Center button. Any other OS type hides all four.
            OSType osType = PlatformInfoManager.GetCurrentOSType();
            _androidDescriptionObject.SetActive(osType == OSType.Android);
            _iOSDescriptionObject.SetActive(osType == OSType.IOS);

            parts[(int)Parts.kConnectGoogleButton].SetActive(osType == OSType.Android);
            parts[(int)Parts.kConnectGameCenter].SetActive(osType == OSType.IOS);

            // When a platform is already logged in, its button is shown as on. The Google and
            // Apple buttons also lose their click action so they cannot start a second bind. The
            // Facebook button keeps its toast action.
            bool isLogin_ = LoginPlatformManager.instance.IsLogin();
            if (isLogin_ == true)
            {
                switch (LoginPlatformManager.instance.currentLoginPlatformType)
                {
                    case LoginPlatformType.Facebook:
                        _connectFacebookButton.SetValue(true);                     
                        break;
                    
                    case LoginPlatformType.Google:
                        _connectGoogleButton.SetValue(true);
                        _connectGoogleButton.SetButtonClickAction(null);
                        break;
                    
                    case LoginPlatformType.Apple:
                        _connectGameCenter.SetValue(true);
                        _connectGameCenter.SetButtonClickAction(null);
                        break;
                }
            }
        }

        /// <summary>
        /// SetUI runs on every open, so the ID label reflects the current user data rather than the
        /// values at initialization.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            SetUI();
        }

        private void SetUI()
        {
            _playerIDLabel.text = GSingleton<StorageUser>.instance.userData.userID;
        }

        /// <summary>
        /// Shows a toast only; it does not start a bind.
        /// </summary>
        private void ConnectFacebookButtonClick()
        {
            MonoSingleton<ToastMessage>.instance.SetMessage( TableUIString.GetUIString(16), 0.75f);
        }

        /// <summary>
        /// Confirmation step. Only the Yes choice calls LoginGooglePlatform, and No passes a null
        /// action.
        /// </summary>
        private void GooglePlatformButtonClick()
        {
            string contextText = TableUIString.GetUIString(898);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), contextText, TableUIString.GetUIString(311), LoginGooglePlatform, string.Empty, null);
        }

        private void ApplePlatformButtonClick()
        {
            string contextText = TableUIString.GetUIString(898);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), contextText, TableUIString.GetUIString(311), LoginApplePlatform, string.Empty, null);
        }

        /// <summary>
        /// InitializeLoginPlatform calls LoginPlatformInitializeEndAction when it finishes, which
        /// continues the bind.
        /// </summary>
        private void LoginGooglePlatform()
        {
            LoginPlatformManager.instance.InitializeLoginPlatform(LoginPlatformType.Google, LoginPlatformInitializeEndAction);
        }

        private void LoginApplePlatform()
        {
            LoginPlatformManager.instance.InitializeLoginPlatform(LoginPlatformType.Apple, LoginPlatformInitializeEndAction);
        }

        private void LoginPlatformInitializeEndAction()
        {
            // Raised before any login work so the UI is blocked until one of the paths that calls
            // CancelPlatformLogin runs.
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.Loading, BINDING_BLOCKER_KEY);

            bool isLogin = LoginPlatformManager.instance.IsLogin();
            Debug.LogWarning("[GameOptionAccountPopup] LoginPlatformInitializeEndAction, isLogin= " + isLogin);

            // If no session exists, Login reports its result to BindingPlatform. Otherwise
            // BindingPlatform is called directly with true.
            if (isLogin == false)
            {
                LoginPlatformManager.instance.Login(BindingPlatform);
            }
            else
            {
                BindingPlatform(true);
            }
        }

        /// <summary>
        /// Waits half a second and then asks for the account data. The callback builds the
        /// platform-specific bind request and sends it, with ResponseBinding handling the reply.
        /// </summary>
        IEnumerator WaitingServerAuthKey(bool result)
        {
            yield return YieldUtil.GetWaitForSeconds(0.5f);
            Debug.LogWarning(" Step 3");

            HTTPRequest request = null;
            LoginPlatformManager.instance.GetAccountLoginInfo((List<string> accountInfo) =>
            {
                Debug.LogWarning(" Step 4");
                Debug.LogWarning("accountInfo Count : " + accountInfo.Count);
                Debug.LogWarning("LoginPlatformManager.instance.currentLoginPlatformType : " + LoginPlatformManager.instance.currentLoginPlatformType);
                switch (LoginPlatformManager.instance.currentLoginPlatformType)
                {
                    // Google sends a single value from accountInfo, used as authCode.
                    case LoginPlatformType.Google:
                        request = new HTTPRequest("bind/google");
                        request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
                        request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
                        request.EncodeStr("authCode", accountInfo[0]);
                        break;
                    // Apple reads five entries in order: player ID, public key URL, signature,
                    // salt and timestamp. The timestamp string is parsed with Convert.ToUInt64,
                    // which throws if it is not a non-negative integer.
                    case LoginPlatformType.Apple:
                        request = new HTTPRequest("bind/apple");
                        request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
                        request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
                        request.EncodeStr("playerID", accountInfo[0]);
                        request.EncodeStr("publicKeyURL", accountInfo[1]);
                        request.EncodeStr("signature", accountInfo[2]);
                        request.EncodeStr("salt", accountInfo[3]);
                        request.EncodeUInt64("timestamp", Convert.ToUInt64(accountInfo[4])); // CurrentTimestamp 는 uint64타입임. 0x3fff ffff ffff ff
                        break;
                }
                NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseBinding);
            });
        }

        /// <summary>
        /// A false result or a NONE platform counts as failure. In that case the blocker is
        /// lowered, an error popup is shown and the method returns before the coroutine starts.
        /// </summary>
        private void BindingPlatform(bool result)
        {
            if (result == false || LoginPlatformManager.instance.currentLoginPlatformType == LoginPlatformType.NONE)
            {
                CancelPlatformLogin();

                switch (LoginPlatformManager.instance.currentLoginPlatformType)
                {
                    // An Apple failure shows its own message. Confirming opens the FAQ page for
                    // the current language, or does nothing if the language table data is missing.
                    case LoginPlatformType.Apple: 
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(1058), string.Empty, 
                            () =>
                            {
                                var customData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
                                if (customData == null)
                                {
                                    return;
                                }

                                string pageLink = customData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kFAQ);

                                Application.OpenURL(pageLink);
                            }, 
                            string.Empty, null);
                        return;                    
                    default: 
                        // Every other platform type, including NONE, gets the generic failure
                        // message.
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(804), string.Empty, null, string.Empty, null);
                        return;
                }
            }

            StartCoroutine(WaitingServerAuthKey(result));
        }

        /// <summary>
        /// The reply must contain alreadySigned and differentUser, and nick when differentUser is
        /// true. alreadySigned is only logged and does not change the flow.
        /// </summary>
        private void ResponseBinding(HTTPResponse res, params object[] param)
        {
            var dec = res.DecodeDic();

            bool alreadySigned = dec["alreadySigned"].DecodeBool();
            if (alreadySigned)
            {
                Debug.LogWarning("[GameOptionAccountPopup] ResponseBinding, Aready Binding");
            }

            bool differentUser = dec["differentUser"].DecodeBool();
            if (differentUser == true)
            {
                string userNick_ = dec["nick"].DecodeStr();
                // The nickname is wrapped in NGUI color tags so it is highlighted and the
                // following text returns to white, then inserted at {0} of the message.
                userNick_ = "[FFF358]" + userNick_ + "[FFFFFF]";
                string contextText_ = string.Format(TableUIString.GetUIString(899), userNick_);
                // Yes switches to the login scene with the new platform. No only lowers the
                // blocker, leaving the current user in place.
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), contextText_, string.Empty, ChangeLoginScene, string.Empty, CancelPlatformLogin);
            }
            else
            {
                ChangeLoginScene();
            }
        }

        /// <summary>
        /// Saves the platform name before the scene change so it is stored when the login scene
        /// loads. The blocker is lowered first so it does not remain after the scene switch.
        /// </summary>
        private void ChangeLoginScene()
        {
            CancelPlatformLogin();
            EncryptedPlayerPrefs.SetString(PJConst.LOGIN_PLATFORM_KEY, LoginPlatformManager.instance.currentLoginPlatformType.ToString());
            SceneChanger.ChangeScene(SceneList.Login, true);
        }

        private void CancelPlatformLogin()
        {
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, BINDING_BLOCKER_KEY);
        }

        /// <summary>
        /// The static currentOptionPopup is set before it is used to fetch the settings popup, so
        /// the two must stay in this order.
        /// </summary>
        private void OpenSettingTab()
        {
            GameOptionSettingPopup.currentOptionPopup = UIPopupNo.kGameSettingOptionPopup;
            GameOptionSettingPopup gameOptionPopup = PopupBase.GetPopup<GameOptionSettingPopup>(GameOptionSettingPopup.currentOptionPopup);
            gameOptionPopup.OpenPopup(false, false, false);
        }

        /// <summary>
        /// The toast is shown before the copy, so it appears even if the copy does not happen.
        /// </summary>
        private void PlayerIDCopyButtonClick()
        {
            MonoSingleton<ToastMessage>.instance.SetMessage( TableUIString.GetUIString(793), 0.75f);
            PlatformBridge.CopyToClipboard(GSingleton<StorageUser>.instance.userData.userID);
        }

        private void NoticeButtonClick()
        {
            LobbyNoticePopup lobbyNoticePopup = PopupBase.GetPopup<LobbyNoticePopup>(UIPopupNo.kLobbyNoticePopup);
            lobbyNoticePopup.OpenPopup(true, false, false);
        }

        /// <summary>
        /// This and the link handlers below share one pattern: read the language table data, return
        /// silently when it is null, pick a link by the current localizing value and page type,
        /// then open it.
        /// </summary>
        private void CommunityButtonClick()
        {
            TableCustomDataManager.SettingLanguageData data = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (data == null)
            {
                return;
            }

            // The community button opens the link stored under the kFacebook page type.
            string pageLink = data.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kFacebook);

            Application.OpenURL(pageLink);
        }

        private void TermsOfServiceButtonClick()
        {
            TableCustomDataManager.SettingLanguageData data = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (data == null)
            {
                return;
            }

            string pageLink = data.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kTermsOfService);

            Application.OpenURL(pageLink);
        }

        private void PrivacyPolicyButtonClick()
        {
            TableCustomDataManager.SettingLanguageData data = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (data == null)
            {
                return;
            }

            // The privacy button uses the kPersonalInformationCollection link type.
            string pageLink = data.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kPersonalInformationCollection);

            Application.OpenURL(pageLink);
        }

        private void HelpAndSupportButtonClick()
        {
            TableCustomDataManager.SettingLanguageData data = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (data == null)
            {
                return;
            }

            string pageLink = data.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kContact);
            // The link is a format string. Placeholders {0} to {5} receive userNo, userID, device
            // model, platform, OS and app version, so a link containing only {0} gets just the
            // user number. A brace that is not a valid placeholder makes string.Format throw.
            pageLink = string.Format(pageLink, GSingleton<StorageUser>.instance.userNo
                                                , GSingleton<StorageUser>.instance.userData.userID
                                                , SystemInfo.deviceModel
                                                , Application.platform
                                                , SystemInfo.operatingSystem
                                                , Application.version);
            
            Application.OpenURL(pageLink);
        }
        
        private void FAQButtonClick()
        {
            TableCustomDataManager.SettingLanguageData data = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (data == null)
            {
                return;
            }

            // Unlike the FAQ link opened from the Apple failure popup, this one is filled with the
            // same six user and device values as the help link.
            string pageLink = data.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kFAQ);
            pageLink = string.Format(pageLink, GSingleton<StorageUser>.instance.userNo
                                                , GSingleton<StorageUser>.instance.userData.userID
                                                , SystemInfo.deviceModel
                                                , Application.platform
                                                , SystemInfo.operatingSystem
                                                , Application.version);
            
            Application.OpenURL(pageLink);
        }

        /// <summary>
        /// Opens the help popup on top of this one without fade or scale effects.
        /// </summary>
        private void HelpButtonClick()
        {
            HelpPopup helpPopup = PopupBase.GetPopup<HelpPopup>(UIPopupNo.kHelpPopup);
            helpPopup.OpenPopup(true, false, false);
        }
    }
}
