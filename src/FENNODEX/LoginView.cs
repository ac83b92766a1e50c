/*
 * Runs the login screen from first display to the scene change. OnInitialize finds child objects
 * by numeric key, wires their handlers, and shows or hides the debug-only controls. Start then
 * either waits for the live-debug password or calls StartLogin, which runs in order:
 * CheckPermission, CheckTerm, the review-state check, the maintenance check, CheckVersion, and
 * finally LoadPreviousLoginPlatform or the platform buttons. A platform login goes through
 * LoginPlatformManager, a half-second wait and an HTTP login request to ResponseLogin.
 * ResponseLogin stores the user number and key, then either asks for a nickname or animates out to
 * the StartUp scene. LoginPlatformInitialize turns on a loading blocker under LOGIN_BLOCKER_KEY,
 * and RequestLogin's failure branch or ResponseLogin turns it off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class LoginView : LoginUIBase
    {
        /// <summary>
        /// EncryptedPlayerPrefs key holding the last development nickname.
        /// RequestLoginByNickNameForDevelopment writes it, and OnInitialize reads it back into the
        /// input in debug builds.
        /// </summary>
        const string LOGIN_DEVELOPMENT_NICKNAME_KEY = "LOGIN_DEVELOPMENT_NICKNAME";

        /// <summary>
        /// Sprite names swapped onto _checkNickMark. OK is set only when a server check finds no
        /// problem; ERROR is set at start, on every failed check and on every edit of the input.
        /// </summary>
        const string CHECK_NICK_MARK_OK = "checkbox_bg_1";
        const string CHECK_NICK_MARK_ERROR = "checkbox_bg_2";

        /// <summary>
        /// These values are keys into the dictionary TREE.GetChildList returns for this object's
        /// children. They must match the keys the scene hierarchy yields, or the dictionary indexer
        /// in OnInitialize throws KeyNotFoundException.
        /// </summary>
        enum Parts
        {
            kLoginPlatformParent = 1,
            kTermsParent = 2,
            kPermission = 3,
                
            kConnectServerParent = 10,

            kDeveloperTest = 11,
            kTutorialTest = 12,

            kLiveDebugCheckerParent = 101
        }

        /// <summary>
        /// Keys of the live-debug checker's children, looked up once in OnInitialize.
        /// </summary>
        enum LiveDebugCheckerPart
        {
            PasswardInput = 1,

            CheckButton = 2,
        }

        /// <summary>
        /// Compared case-insensitively against the typed text in CheckLiveDebugPossible.
        /// </summary>
        private readonly string LIVE_LOGIN_CHECK_PW = "<LIVE_DEBUG_PASSWORD>";
        /// <summary>
        /// Shown as a toast when the live-debug password does not match.
        /// </summary>
        private readonly string LIVE_LOGIN_CHECK_PW_ERROR_MSG = "OMG~~~~~ OTL....";

        /// <summary>
        /// Keys under the terms panel: the first two open web pages, and the last two toggle the
        /// two agreement flags.
        /// </summary>
        enum TermsParts
        {
            kTerms = 1,
            kPersonalInformation = 2,
            kTermsAgree = 3,
            kPersonalInformationAgree = 4,
        }

        /// <summary>
        /// Terms panel, shown by CheckTerm until DID_AGREE_TERMS has been saved, and hidden again
        /// by AllAgreeTerms.
        /// </summary>
        GameObject _termsObject = null;
        UIButton _termsAgree = null;
        UIButton _personalInformationAgree = null;

        enum PermissionParts
        {
            kAgreeButton = 1,
        }

        /// <summary>
        /// Permission panel, shown by CheckPermission while write-storage permission is not
        /// granted, and hidden by AllowPermission.
        /// </summary>
        GameObject _permissionObject = null;
        UIButton _permissionAgreeButton = null;

        /// <summary>
        /// The login platform parent's child under key 100 holds the button grid and the nickname
        /// entry, so OnInitialize looks them up one level deeper.
        /// </summary>
        enum DirectingPart
        {
            kDirectingParent = 100,
        }

        enum LoginPlatformParts
        {
            kPlatformButtonGrid = 1,
            kEnterNickName = 2,
        }

        /// <summary>
        /// These values are the keys of the platform grid's buttons, and OnInitialize passes each
        /// key to LoginPlatformButtonClick. kFacebook is never added to showingTypeList, so a
        /// button keyed 1 is always hidden, and the click handler ignores it through its default
        /// case.
        /// </summary>
        enum LoginType
        {
            kFacebook = 1,
            kGoogle = 2,
            kGameCenter = 3,
            kGuest = 4,
        }

        GameObject _loginPlatformParent = null;
        GameObject _platformButtonParent = null;

        /// <summary>
        /// Maps a LoginType value to its button; it is filled once in OnInitialize and read again
        /// for per-OS visibility.
        /// </summary>
        Dictionary<int, UIButton> _platformButtonDictionary = null;

        GameObject _enterNickNameParent = null;
        UIInput _nickNameInput = null;

        /// <summary>
        /// Optional scene reference; ResponseCheckNickName checks it for null before animating it.
        /// </summary>
        [SerializeField]
        GameObject _nickNameAlertObject;

        enum EnterNickNameParts
        {
            kNickNameInput = 1,
            kEnter = 2,
            kCheckNickNameButton = 3,
            kCheckNickMark = 4,
        }

        GameObject _connectServerParent = null;

        /// <summary>
        /// kCheck is the check-mark object that SetConnectServerUI moves onto the selected server
        /// button; the other three are the selectable buttons.
        /// </summary>
        enum ConnectServerParts
        {
            kDemo = 1,
            kQA = 2,
            kManual = 3,

            kCheck = 10,
        }

        Dictionary<int, GameObject> _connectServerParts = null;

        /// <summary>
        /// Child of the manual button; SetConnectServerUI shows it only while the dev mode is
        /// MANUAL.
        /// </summary>
        UIInput _manualServerIPInput = null;

        enum ManualButtonParts
        {
            kMaunalInput = 1
        }

        GameObject _connectServerCheckMark = null;
        /// <summary>
        /// Debug-only field whose submitted number is turned into configData.asyncTime by
        /// AsyncTimeSubmit.
        /// </summary>
        UIInput _asyncTimeInput = null;

        UIButton _tutorialTestButton = null;

        GameObject _liveDebugChecker = null;

        UIInput _liveDebugPasswardInput = null;
        UIButton _liveDebugCheckBtn = null;

        // 로그인 화면 구조 관련
        ReviewStateCheckComponent _reviewStateCheckComponent = null;

        BeldevikAndroidPermissionChecker _beldevikAndroidPermissionChecker = null;

        public int _tutorialTableNo = 0;

        /// <summary>
        /// Inclusive nickname length bounds from row 1 of TableInitTable. With min 2 and max 12,
        /// "a" and a 13-letter name are rejected, while "ab" and a 12-letter name pass.
        /// </summary>
        int _userNickNameMinLength = 0;
        int _userNickNameMaxLength = 0;

        /// <summary>
        /// Lock overlays. _enterLock stays on until a nickname passes the server check.
        /// _checkNickLock turns on after a pass, and both flip back on any edit.
        /// </summary>
        GameObject _enterLock;
        GameObject _checkNickLock;
        UISprite _checkNickMark;

        /// <summary>
        /// True only after ResponseCheckNickName finds no problem. It is cleared by every input
        /// edit and at the start of every check response, and outside debug EnterButtonClick
        /// requires it.
        /// </summary>
        bool _isCheckNick = false;

        /// <summary>
        /// Each flag is toggled by its own button, and AllAgreeTerms runs only when both are true
        /// at the same time.
        /// </summary>
        bool _didAgreeTerms = false;
        bool _didAgreePersonalInformation = false;

        /// <summary>
        /// All lookups run first because the visibility code, the debug restore and
        /// SetConnectServerUI further down read the fields assigned here.
        /// </summary>
        protected override void OnInitialize()
        {
            Dictionary<int, GameObject> subParts;
            subParts = TREE.GetChildList<GameObject>(gameObject);

            _termsObject = subParts[(int)Parts.kTermsParent];
            // The panels start hidden, and the permission, terms and login steps later turn on
            // only the one they need.
            _termsObject.SetActive(false);
            Dictionary<int, GameObject> termsParts = TREE.GetChildList<GameObject>(_termsObject);

            UIButton termsButton = termsParts[(int)TermsParts.kTerms].GetComponent<UIButton>();
            EventDelegate.Add(termsButton.onClick, this.OpenTerms);

            UIButton personalInformationButton = termsParts[(int)TermsParts.kPersonalInformation].GetComponent<UIButton>();
            EventDelegate.Add(personalInformationButton.onClick, this.OpenPersonalInformaion);

            _termsAgree = termsParts[(int)TermsParts.kTermsAgree].GetComponent<UIButton>();
            EventDelegate.Add(_termsAgree.onClick, this.AgreeTerms);

            _personalInformationAgree = termsParts[(int)TermsParts.kPersonalInformationAgree].GetComponent<UIButton>();
            EventDelegate.Add(_personalInformationAgree.onClick, this.AgreePersonalInformation);

            _permissionObject = subParts[(int)Parts.kPermission];
            _permissionObject.SetActive(false);
            Dictionary<int, GameObject> permissionParts = TREE.GetChildList<GameObject>(_permissionObject);

            _permissionAgreeButton = permissionParts[(int)PermissionParts.kAgreeButton].GetComponent<UIButton>();
            EventDelegate.Add(_permissionAgreeButton.onClick, this.PermissionAgree);

            _loginPlatformParent = subParts[(int)Parts.kLoginPlatformParent];
            _loginPlatformParent.SetActive(false);
            Dictionary<int, GameObject> loginSubParts = TREE.GetChildList<GameObject>(_loginPlatformParent);
            
            Dictionary<int, GameObject> loginParts = TREE.GetChildList<GameObject>(loginSubParts[(int)DirectingPart.kDirectingParent]);
            _platformButtonParent = loginParts[(int)LoginPlatformParts.kPlatformButtonGrid];
            // The grid's buttons are collected directly as UIButton, keyed by their LoginType
            // value.
            _platformButtonDictionary = TREE.GetChildList<UIButton>(_platformButtonParent.gameObject);

            IDictionaryEnumerator enumerator = _platformButtonDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                UIButton platformButton = enumerator.Value as UIButton;
                // The delegate is bound by method name with one parameter, so
                // LoginPlatformButtonClick must keep that name and its int parameter. Each button
                // gets its own delegate, so one handler serves every platform.
                EventDelegate eventDelegate = new EventDelegate(this, "LoginPlatformButtonClick");
                EventDelegate.Parameter parameter = new EventDelegate.Parameter();
                // The child key becomes the argument. For example, the button keyed 2 calls
                // LoginPlatformButtonClick(2), which is kGoogle.
                parameter.value = (int)enumerator.Key;
                eventDelegate.parameters[0] = parameter;
                EventDelegate.Add(platformButton.onClick, eventDelegate);
            }

            _enterNickNameParent = loginParts[(int)LoginPlatformParts.kEnterNickName];
            Dictionary<int, GameObject> enterNickNameParts = TREE.GetChildList<GameObject>(_enterNickNameParent);

            _nickNameInput = enterNickNameParts[(int)EnterNickNameParts.kNickNameInput].GetComponent<UIInput>();
            EventDelegate.Add(_nickNameInput.onChange, NickInputChange);

            UIButton buttonEnter = enterNickNameParts[(int)EnterNickNameParts.kEnter].GetComponent<UIButton>();
            EventDelegate.Add(buttonEnter.onClick, this.EnterButtonClick);
            // The Enter button must have a child named "Lock"; otherwise Find returns null and
            // reading gameObject throws.
            _enterLock = buttonEnter.transform.Find("Lock").gameObject;
            // Enter starts locked and Check starts unlocked, so a nickname has to be checked
            // before it can be entered.
            _enterLock.SetActive(true);

            UIButton checkNickButton = enterNickNameParts[(int)EnterNickNameParts.kCheckNickNameButton].GetComponent<UIButton>();
            EventDelegate.Add(checkNickButton.onClick, this.CheckNickNameButtonClick);
            _checkNickLock = checkNickButton.transform.Find("Lock").gameObject;
            _checkNickLock.SetActive(false);

            _checkNickMark = enterNickNameParts[(int)EnterNickNameParts.kCheckNickMark].GetComponent<UISprite>();
            // The mark starts with the error sprite and stays hidden until the first Check click
            // turns it on.
            _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
            _checkNickMark.gameObject.SetActive(false);

            /////////////////////////////////////////////////////////
            _connectServerParent = subParts[(int)Parts.kConnectServerParent];
            _connectServerParts = TREE.GetChildList<GameObject>(_connectServerParent);

            _connectServerCheckMark = _connectServerParts[(int)ConnectServerParts.kCheck];

            UIButton demoButton = _connectServerParts[(int)ConnectServerParts.kDemo].GetComponent<UIButton>();
            EventDelegate.Add(demoButton.onClick, this.DemoServerButtonClick);

            UIButton qaButton = _connectServerParts[(int)ConnectServerParts.kQA].GetComponent<UIButton>();
            EventDelegate.Add(qaButton.onClick, this.QAServerButtonClick);

            UIButton manualButton = _connectServerParts[(int)ConnectServerParts.kManual].GetComponent<UIButton>();
            EventDelegate.Add(manualButton.onClick, this.ManualServerButtonClick);

            Dictionary<int, GameObject> manualServerParts = TREE.GetChildList<GameObject>(manualButton.gameObject);

            _manualServerIPInput = manualServerParts[(int)ManualButtonParts.kMaunalInput].GetComponent<UIInput>();
            EventDelegate.Add(_manualServerIPInput.onSubmit, ManualServerIPSummit);

            // The developer-test child is itself the async-time input field.
            _asyncTimeInput = subParts[(int)Parts.kDeveloperTest].GetComponent<UIInput>();
            EventDelegate.Add(_asyncTimeInput.onSubmit, this.AsyncTimeSubmit);

            _tutorialTestButton = subParts[(int)Parts.kTutorialTest].GetComponent<UIButton>();
            EventDelegate.Add(_tutorialTestButton.onClick, this.TutorialTestButtonClick);
            /////////////////////////////////////////////////////////

            _liveDebugChecker = subParts[(int)Parts.kLiveDebugCheckerParent];
            Dictionary<int, GameObject> checkerSubParts = TREE.GetChildList<GameObject>(_liveDebugChecker);

            _liveDebugPasswardInput = checkerSubParts[(int)LiveDebugCheckerPart.PasswardInput].GetComponent<UIInput>();
            _liveDebugCheckBtn = checkerSubParts[(int)LiveDebugCheckerPart.CheckButton].GetComponent<UIButton>();
            EventDelegate.Add(_liveDebugCheckBtn.onClick, this.CheckLiveDebugPossible);

            // Hidden here; Start shows it only when the config reports live debug.
            _liveDebugChecker.SetActive(false);
            /////////////////////////////////////////////////////////

            // live 환경에서는 보여주지 않게끔 수정 :00033665
            bool isInDebug = GSingleton<PJConfigHandler>.instance.IsDebug();
            _enterNickNameParent.SetActive(isInDebug);
            _connectServerParent.SetActive(isInDebug);
            _asyncTimeInput.gameObject.SetActive(isInDebug);
            _tutorialTestButton.gameObject.SetActive(isInDebug);

            // 디버그 값 세팅
            if (isInDebug)
            {
                // In debug builds this restores the last chosen dev mode (DEMO if none is stored)
                // and the manual IP, so SetConnectServerUI below places the check mark on the
                // saved choice.
                GSingleton<PJConfigHandler>.instance.configData.devMode = EncryptedPlayerPrefs.GetInt("DevMode", (int)PJConfigHandler.DEV_MODE.DEMO);
                string manualIP = EncryptedPlayerPrefs.GetString("ManualIP");
                _manualServerIPInput.value = manualIP;
                GSingleton<PJConfigHandler>.instance.configData.manualIP = manualIP;

                _nickNameInput.value = EncryptedPlayerPrefs.GetString(LOGIN_DEVELOPMENT_NICKNAME_KEY);
            }
                   
            // 리뷰 상태 체크
            _reviewStateCheckComponent = gameObject.AddComponent<ReviewStateCheckComponent>();

            // 권한
            _beldevikAndroidPermissionChecker = gameObject.AddComponent<BeldevikAndroidPermissionChecker>();
            _beldevikAndroidPermissionChecker.Initialize();
            // The three callbacks handle granted, denied, and denied with never-ask-again.
            _beldevikAndroidPermissionChecker.SetAction(AllowPermission, DenyPermission, DenyAndNeverAskAgainPermission);

            // 닉네임 설정 값
            TableInitTableData tableInitTableData = TableInitTable.GetData(1);
            _userNickNameMinLength = tableInitTableData.nickNameLimitMin;
            _userNickNameMaxLength = tableInitTableData.nickNameLimitMax;

            var osType = PlatformInfoManager.GetCurrentOSType();

            List<int> showingTypeList = new List<int>();

            // Android shows Google and Guest, iOS shows Game Center and Guest, and every other OS
            // shows Guest only; every button whose key is not in the list is deactivated.
            switch (osType)
            {
                case OSType.Android:
                    showingTypeList.Add((int)LoginType.kGoogle);                   
                    showingTypeList.Add((int)LoginType.kGuest);
                    break;
                case OSType.IOS:
                    showingTypeList.Add((int)LoginType.kGameCenter);
                    showingTypeList.Add((int)LoginType.kGuest);
                    break;
                default:
                    showingTypeList.Add((int)LoginType.kGuest);
                    break;
            }

            // A fresh enumerator is taken because the one from the wiring loop has already reached
            // the end.
            enumerator = _platformButtonDictionary.GetEnumerator();
            while(enumerator.MoveNext())
            {
                int type = (int)enumerator.Key;
                UIButton platformButton = enumerator.Value as UIButton;                
                bool isShowingPlatform = showingTypeList.Contains(type);
                platformButton.gameObject.SetActive(isShowingPlatform);
            }

            if (isInDebug)
                SetConnectServerUI();

            GSingleton<GameOptionController>.instance.LoadOptionValueAndProcessing();

            // Sound
            MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.INTRO, true, 1f);

            // 방 나가서 닿는 로그인이니 네트워크를 껌
            NetSingleton<MatchmakingNetHandler_Clone>.instance.DisconnectFromServer(true);
            NetSingleton<MessageNetHandler_Clone>.instance.DisconnectFromServer(true);
        }

        void Start()
        {
            // In live-debug mode the password panel is shown and login waits; only a correct entry
            // in CheckLiveDebugPossible calls StartLogin.
            if (GSingleton<PJConfigHandler>.instance.IsLiveDebug())
            {
                _liveDebugChecker.SetActive(true);
                return;
            }

            StartLogin();
        }

        void CheckLiveDebugPossible()
        {
            // A return value of 0 means equal ignoring case. A wrong entry leaves the panel open,
            // so the user can try again.
            if (string.Compare(_liveDebugPasswardInput.value, LIVE_LOGIN_CHECK_PW, true) == 0)
            {
                _liveDebugChecker.SetActive(false);
                StartLogin();
                return;
            }

            FENNODEXUtil.OnToastMessageAndEffectSound(LIVE_LOGIN_CHECK_PW_ERROR_MSG);
        }

        /// <summary>
        /// In debug builds the login parent is shown with its platform grid hidden, leaving only
        /// the nickname entry. Otherwise the grid is enabled but its parent stays hidden until
        /// LoadPreviousLoginPlatform or ResponseLogin shows it.
        /// </summary>
        void StartLogin()
        {
            bool isInDebug = GSingleton<PJConfigHandler>.instance.IsDebug();

            _platformButtonParent.gameObject.SetActive(!isInDebug);
            _loginPlatformParent.SetActive(isInDebug);

            CheckPermission();
        }

        /// <summary>
        /// Without a permission checker the step is skipped. With one, a granted permission
        /// continues to CheckTerm, and a missing one shows the agree panel. AllowPermission
        /// re-enters here, so the check repeats after a grant.
        /// </summary>
        void CheckPermission()
        {
            if (_beldevikAndroidPermissionChecker == null)
            {
                CheckTerm();
                return;
            }

            if (_beldevikAndroidPermissionChecker.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                CheckTerm();
            else
            {
                _permissionObject.SetActive(true);
            }
        }

        void AllowPermission()
        {
            _permissionObject.SetActive(false);
            CheckPermission();
        }

        /// <summary>
        /// Only logs; the permission panel stays open, so the user can press agree again.
        /// </summary>
        void DenyPermission()
        {
            Debug.LogWarning("[LoginView] DenyPermission.");
        }

        /// <summary>
        /// Opens a Yes-only popup with no callback, so nothing in this class moves the flow forward
        /// after this.
        /// </summary>
        void DenyAndNeverAskAgainPermission()
        {
            Debug.LogWarning("[LoginView] DenyAndNeverAskAgainPermission.");

            // 권한 거부에 따른 강제 종료.
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405),//Caution
                                                                TableUIString.GetUIString(1004), string.Empty, null, string.Empty, null);//App will be terminated to neede to agree ACCESS-EXTERNAL_STORAGE permission.            
        }
        
        /// <summary>
        /// A saved agreement goes straight to the review-state check. Otherwise the terms panel is
        /// shown, and AllAgreeTerms later resumes from the same review check.
        /// </summary>
        void CheckTerm()
        {
            if (PJPlayerPrefs.GetBool(PJConst.DID_AGREE_TERMS, false))
            {
                if (_reviewStateCheckComponent != null)
                    _reviewStateCheckComponent.CheckReviewState(CheckReviewStateEnd);
            }
            else
            {
                _termsObject.SetActive(true);
            }
        }

        void CheckReviewStateEnd(bool isReviewState)
        {
            // In review state the dev mode is forced to ONLINE and the maintenance check is
            // skipped.
            if (isReviewState)
            {
                GSingleton<PJConfigHandler>.instance.configData.devMode = (int)PJConfigHandler.DEV_MODE.ONLINE;
                CheckVersion();
            }
            else
            {
                // Passes the current UTC time so the maintenance window is judged in UTC; the
                // result arrives in CheckMaintenanceEnd.
                MonoSingleton<MaintenaceManager>.instance.CheckMaintenance(System.DateTime.UtcNow, CheckMaintenanceEnd);
            }
        }

        void CheckMaintenanceEnd(bool isProgressMaintenance)
        {
            // During maintenance a timer popup is opened with CheckVersion, NoticeButtonClick and
            // Application.Quit as its actions. Otherwise the flow goes straight to the version
            // check.
            if (isProgressMaintenance)
                GSingleton<GlobalMessagePopup>.instance.OpenTimerPopup(GlobalMessagePopup.PopupType.YesNo,
                                                                        MonoSingleton<MaintenaceManager>.instance.maintenanceTitle,
                                                                        MonoSingleton<MaintenaceManager>.instance.maintenanceMention,
                                                                        MonoSingleton<MaintenaceManager>.instance.maintenanceEndTime,
                                                                        CheckVersion,
                                                                        TableUIString.GetUIString(379),
                                                                        NoticeButtonClick,
                                                                        TableUIString.GetUIString(311), Application.Quit);
            else
                CheckVersion();
        }

        /// <summary>
        /// Does nothing when the language settings table is missing; otherwise it opens the notice
        /// page for the current localizing value.
        /// </summary>
        void NoticeButtonClick()
        {
            TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (settingLanguageData == null)
                return;

            string url = settingLanguageData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kNotice);
            Application.OpenURL(url);
        }

        /// <summary>
        /// In debug builds this returns, so the debug flow stops here and login goes through the
        /// nickname Enter button instead.
        /// </summary>
        void CheckVersion()
        {
            if (GSingleton<PJConfigHandler>.instance.IsDebug())
                return;

            HTTPRequest request = new HTTPRequest("version");
            request.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseClientVersionInfo);
        }

        void ResponseClientVersionInfo(HTTPResponse res, params object[] param)
        {
            // An empty or missing version counts as a server error, and the only action offered is
            // quitting.
            string latestVersion = res.DecodeStr("version");
            if (string.IsNullOrEmpty(latestVersion))
            {
                // Error
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405),
                                                                TableUIString.GetUIString(736), TableUIString.GetUIString(311), Application.Quit, string.Empty, null);

                return;
            }

            // The store URL is saved before comparing, because the update popup's action reads it
            // from PlatformInfoManager.
            PlatformInfoManager.storeURL = res.DecodeStr("url");
            int versionCompareResult = FENNODEXUtil.CompareVersion(Application.version, latestVersion);
            // Only a negative result from CompareVersion(local, latest) opens the update popup;
            // zero or positive continues to login.
            if (versionCompareResult < 0)
            {
                // Update Warning
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(797),  // 업데이트
                                                                    TableUIString.GetUIString(798),   // 새로운 버전의 업데이트가 있습니다.
                                                                    TableUIString.GetUIString(799),   // 업데이트
                                                                    delegate ()
                                                                    {
                                                                        // The update popup's only action opens the store and
                                                                        // quits, so there is no way to continue with the old
                                                                        // version.
                                                                        Application.OpenURL(PlatformInfoManager.storeURL);
                                                                        Application.Quit();
                                                                    }, string.Empty, null);
            }
            else
            {
                // 로그인
                LoadPreviousLoginPlatform();
            }
        }

        /// <summary>
        /// Resumes the platform saved by ResponseLogin, so a returning user skips the buttons. An
        /// empty value or "none" in any letter case shows the platform panel instead.
        /// </summary>
        void LoadPreviousLoginPlatform()
        {
            if (GSingleton<PJConfigHandler>.instance.IsDebug())
                return;

            string previewLoginPlatform = EncryptedPlayerPrefs.GetString(PJConst.LOGIN_PLATFORM_KEY);
            Debug.LogWarning("[LoginView] LoadPreviousLoginPlatform, previewLoginPlatform : " + previewLoginPlatform);

            if (string.IsNullOrEmpty(previewLoginPlatform) || previewLoginPlatform.ToLower().Equals(LoginPlatformType.NONE.ToString().ToLower()))
                _loginPlatformParent.SetActive(true);
            else
            {
                try
                {
                    // Enum.Parse without ignoreCase matches names case-sensitively, and
                    // ResponseLogin writes the value with ToString, so a stored "Google"
                    // round-trips. An unknown string throws and is handled below by showing the
                    // panel.
                    LoginPlatformType loginPlatformType = (LoginPlatformType)System.Enum.Parse(typeof(LoginPlatformType), previewLoginPlatform);
                    LoginPlatformInitialize(loginPlatformType);
                }
                catch (System.Exception e)
                {
                    Debug.LogErrorWithAdditionalData("[LoginView] LoadPreviousLoginPlatform, Parse 'LOGIN_PLATFORM' error, Error= ", e.Message);
                    _loginPlatformParent.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Saves the mode in config and in EncryptedPlayerPrefs so OnInitialize restores it, then
        /// resets server addresses so later requests use the new server.
        /// </summary>
        void SetConnectServer(PJConfigHandler.DEV_MODE devMode)
        {
            GSingleton<PJConfigHandler>.instance.configData.devMode = (int)devMode;
            EncryptedPlayerPrefs.SetInt("DevMode", GSingleton<PJConfigHandler>.instance.configData.devMode);
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
        }

        /// <summary>
        /// Moves the check mark to the selected button's local position; a dev mode outside these
        /// three leaves the mark where it was.
        /// </summary>
        void SetConnectServerUI()
        {
            int devMode = GSingleton<PJConfigHandler>.instance.configData.devMode;
            switch (devMode)
            {
                case (int)PJConfigHandler.DEV_MODE.DEMO:
                    _connectServerCheckMark.transform.localPosition = _connectServerParts[(int)ConnectServerParts.kDemo].transform.localPosition;
                    break;
                case (int)PJConfigHandler.DEV_MODE.QA:
                    _connectServerCheckMark.transform.localPosition = _connectServerParts[(int)ConnectServerParts.kQA].transform.localPosition;
                    break;
                case (int)PJConfigHandler.DEV_MODE.MANUAL:
                    _connectServerCheckMark.transform.localPosition = _connectServerParts[(int)ConnectServerParts.kManual].transform.localPosition;
                    break;
            }

            bool isManual = (devMode == (int)PJConfigHandler.DEV_MODE.MANUAL);
            _manualServerIPInput.gameObject.SetActive(isManual);
        }

        /// <summary>
        /// If the login panel is visible, it slides down 420 units over 0.4 seconds, and iTween
        /// then calls ChangeSceneToStartUp by name on this object, so that method name must not
        /// change. If not, the scene changes at once.
        /// </summary>
        void LoginFinishDirection()
        {
            if(_loginPlatformParent.activeInHierarchy)
            {
                iTween.MoveTo(_loginPlatformParent, iTween.Hash(
                                "isLocal", true,
                                "y", _loginPlatformParent.transform.localPosition.y - 420f,
                                "easeType", iTween.EaseType.easeInSine,
                                "time", 0.4f,
                                "onCompleteTarget", gameObject,
                                "onComplete", "ChangeSceneToStartUp"
                                ));
            }
            else
            {
                ChangeSceneToStartUp();
            }
            // The blocker is turned on in both branches, so input stays blocked during the slide
            // and the scene change.
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.None);
        }
        
        void ChangeSceneToStartUp()
        {
            SceneChanger.ChangeScene(SceneList.StartUp, false);
        }

        /// <summary>
        /// Google and Game Center map straight to a platform. Guest first opens a warning popup and
        /// continues only through GuestLoginWarning. Any other value, including kFacebook, is
        /// ignored.
        /// </summary>
        void LoginPlatformButtonClick(int type)
        {
            LoginType loginType = (LoginType)type;
            Debug.LogWarning("[LoginView] LoginPlatformButtonClick, loginType= " + loginType);

            LoginPlatformType loginPlatformType = LoginPlatformType.NONE;
            switch (loginType)
            {
                case LoginType.kGoogle:
                    loginPlatformType = LoginPlatformType.Google;
                    break;
                case LoginType.kGameCenter:
                    loginPlatformType = LoginPlatformType.Apple;
                    break;
                case LoginType.kGuest:
                    {
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), // 경고
                                                                                TableUIString.GetUIString(571), // 외부 계정을 사용하지 않는 게스트 로그인은<br>앱을 재설치 하거나 데이터가 초기화되면<br>계정을 찾지 못할 수 있습니다.<br>(Guest 로그아웃 시 계정 정보 초기화)<br><color=red>BM상품 미지급등의 문제 발생 시<br>해당 건에 한해서만 문의 처리되므로<br>게스트 로그인은 권장하지 않습니다.</color><br>계정을 미리 백업해 두지 않았다면<br>게스트 로그인을 사용하지 마세요.
                                                                                TableUIString.GetUIString(311), GuestLoginWarning, string.Empty, null);
                        return;
                    }
                default:
                    return;
            }

            LoginPlatformInitialize(loginPlatformType);
        }

        void GuestLoginWarning()
        {
            LoginPlatformInitialize(LoginPlatformType.Guest);
        }

        void LoginPlatformInitialize(LoginPlatformType loginPlatformType)
        {
            // Turns on the loading blocker under LOGIN_BLOCKER_KEY. It stays on until RequestLogin
            // fails or ResponseLogin finishes, both of which turn it off with the same key.
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
            GSingleton<LoginPlatformManager>.instance.InitializeLoginPlatform(loginPlatformType, LoginPlatformInitializeEndAction);
        }

        /// <summary>
        /// Any edit invalidates the last check: Enter locks again, Check unlocks, and the mark
        /// returns to the error sprite.
        /// </summary>
        void NickInputChange()
        {
            _isCheckNick = false;
            _checkNickLock.SetActive(false);
            _enterLock.SetActive(true);
            _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
        }

        /// <summary>
        /// Outside debug the nickname is length-checked locally and must have passed the server
        /// check. It is then sent with the userNo and key that ResponseLogin stored, so this works
        /// only after a platform login. Debug builds skip every check and log in by nickname.
        /// </summary>
        void EnterButtonClick()
        {
            string nickName = _nickNameInput.value;

            if (!GSingleton<PJConfigHandler>.instance.IsDebug())
            {
                // 닉네임 길이 제한
                if (string.IsNullOrEmpty(nickName))
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(467));
                    return;
                }

                if (nickName.Length < _userNickNameMinLength || nickName.Length > _userNickNameMaxLength)
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength));
                    return;
                }
            }

            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
            
            if (GSingleton<PJConfigHandler>.instance.IsDebug())
            {
                RequestLoginByNickNameForDevelopment();
            }
            else
            {
                if (!_isCheckNick)
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(583));
                    return;
                }

                HTTPRequest request = new HTTPRequest("user/nick/set");
                request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
                request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
                request.EncodeStr("nick", nickName);
                NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseSetNickName);
            }
        }

        void CheckNickNameButtonClick()
        {
            // A nickname that has already passed only shows the success message again and is not
            // re-sent.
            if (_isCheckNick)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(901));
                return;
            }

            // The mark is shown from the first Check click on, whether the result is an error or a
            // pass.
            _checkNickMark.gameObject.SetActive(true);
            string nickName = _nickNameInput.value;

            // 닉네임 길이 제한
            if (string.IsNullOrEmpty(nickName))
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(467));
                return;
            }

            // These are the same inclusive bounds as EnterButtonClick, applied before any server
            // call so invalid lengths never reach the server.
            if (nickName.Length < _userNickNameMinLength || nickName.Length > _userNickNameMaxLength)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength));
                return;
            }

            // The result arrives in ResponseCheckNickName, which is the only place _isCheckNick
            // can become true.
            GSingleton<GameInfoNetManager>.instance.RequestNickCheck(nickName, ResponseCheckNickName);
        }

        void DemoServerButtonClick()
        {
            SetConnectServer(PJConfigHandler.DEV_MODE.DEMO);
            SetConnectServerUI();
        }

        void QAServerButtonClick()
        {
            SetConnectServer(PJConfigHandler.DEV_MODE.QA);
            SetConnectServerUI();
        }

        void ManualServerButtonClick()
        {
            SetConnectServer(PJConfigHandler.DEV_MODE.MANUAL);
            SetConnectServerUI();
        }

        /// <summary>
        /// Stores the submitted IP in config and prefs exactly as typed; it takes effect the next
        /// time server addresses are reset.
        /// </summary>
        void ManualServerIPSummit()
        {
            GSingleton<PJConfigHandler>.instance.configData.manualIP = _manualServerIPInput.value;
            EncryptedPlayerPrefs.SetString("ManualIP", _manualServerIPInput.value);
        }

        /// <summary>
        /// Empty input is ignored. Convert.ToInt32 throws on non-numeric or out-of-range text.
        /// </summary>
        void AsyncTimeSubmit()
        {
            if (string.IsNullOrEmpty(_asyncTimeInput.value))
                return;
                                             
            int asyncTimeSec = System.Convert.ToInt32(_asyncTimeInput.value);
            // The int is multiplied by a long literal, so the product is computed as a long. For
            // example, "3" gives 3 * 10000 = 30000.
            GSingleton<PJConfigHandler>.instance.configData.asyncTime = asyncTimeSec * 10000L;
            Debug.LogWarning("asyncTime : " + GSingleton<PJConfigHandler>.instance.configData.asyncTime);
        }

        void TutorialTestButtonClick()
        {
            // Only recolors the button, red while a tutorial is playing and white otherwise; no
            // tutorial state is changed here.
            _tutorialTestButton.defaultColor = MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial ? Color.red : Color.white;
        }

        /// <summary>
        /// An already signed-in platform goes straight to RequestLogin(true). Otherwise
        /// LoginPlatformManager.Login runs first and reports its result to RequestLogin.
        /// </summary>
        void LoginPlatformInitializeEndAction()
        {
            bool isLogin = GSingleton<LoginPlatformManager>.instance.IsLogin();

            Debug.LogWarning("[LoginView] LoginPlatformInitializeEndAction, isLogin= " + isLogin);

            if (!isLogin)
                GSingleton<LoginPlatformManager>.instance.Login(RequestLogin);
            else
                RequestLogin(true);
        }

        /// <summary>
        /// Every login endpoint gets the OS type; the caller adds the fields specific to its
        /// platform.
        /// </summary>
        HTTPRequest GetBaseLoginRequest(string type)
        {
            HTTPRequest request = new HTTPRequest(type);
            request.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            
            return request;
        }

        void RequestLoginByNickNameForDevelopment()
        {
            HTTPRequest request = GetBaseLoginRequest("login/nick");
            request.EncodeStr("nick", _nickNameInput.value);

            // The nickname is saved before sending, so OnInitialize restores it on the next debug
            // launch even if this login fails.
            EncryptedPlayerPrefs.SetString(LOGIN_DEVELOPMENT_NICKNAME_KEY, _nickNameInput.value);

            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseLogin);
        }

        /// <summary>
        /// The loading-blocker key shared by the on and off calls; both must pass the same value.
        /// </summary>
        readonly int LOGIN_BLOCKER_KEY = 1004;
        void RequestLogin(bool result)
        {
            // A failed platform login, or a NONE platform, releases the blocker and shows a
            // platform-specific popup. The Apple popup's action opens the localized FAQ page.
            if (!result || GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType == LoginPlatformType.NONE)
            {
                MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);

                LoginPlatformType currentLoginPlatformType = GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType;
                switch (currentLoginPlatformType)
                {
                    case LoginPlatformType.Apple:
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), //Caution
                                                                        TableUIString.GetUIString(1058), string.Empty, () => 
                                                                        {
                                                                            TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
                                                                            if (settingLanguageData == null)
                                                                                return;

                                                                            string url = settingLanguageData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kFAQ);
                                                                            Application.OpenURL(url);
                                                                        }, 
                                                                        string.Empty, null);//Login sequence has number of errors. Please try again in a while.
                        break;
                    case LoginPlatformType.Google:
                    default:
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), //Caution
                                                                        TableUIString.GetUIString(804), string.Empty, null, string.Empty, null);//It was not able to get google login information. Please retry after reinstalling app
                        break;
                }
                return;
            }

            // wait for server authKey.
            StartCoroutine(WaitingServerAuthKey(result));
        }

        IEnumerator WaitingServerAuthKey(bool result)
        {
            // Waits half a second before asking for account info; the comment above ties this wait
            // to the server auth key.
            yield return YieldUtil.GetWaitForSeconds(0.5f);

            HTTPRequest request = null;

            // The account info list is read by position and differs by platform: Google uses [0]
            // as the auth code, Apple uses five entries [0..4] with [4] as the timestamp, and
            // Guest uses [0] as the id.
            GSingleton<LoginPlatformManager>.instance.GetAccountLoginInfo(delegate(List<string> accountInfo)
            {
                switch (GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType)
                {
                    case LoginPlatformType.Google:
                        request = GetBaseLoginRequest("login/google");
                        request.EncodeStr("authCode", accountInfo[0]);
                        break;
                    case LoginPlatformType.Apple:
                        request = GetBaseLoginRequest("login/apple");
                        request.EncodeStr("playerID", accountInfo[0]);
                        request.EncodeStr("publicKeyURL", accountInfo[1]);
                        request.EncodeStr("signature", accountInfo[2]);
                        request.EncodeStr("salt", accountInfo[3]);
                        // Convert.ToUInt64 throws if the timestamp text is not a non-negative
                        // integer.
                        request.EncodeUInt64("timestamp", System.Convert.ToUInt64(accountInfo[4]));
                        break;
                    case LoginPlatformType.Guest:
                        request = GetBaseLoginRequest("login/guest");
                        request.EncodeStr("id", accountInfo[0]);
                        break;
                }

                if (request != null)
                {
                    // Every built login request also carries the push token.
                    request.EncodeStr("pushRegId", GSingleton<FirebaseNotificationManager>.instance.GetToken());
                }

                NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseLogin);
            });
        }

        /// <summary>
        /// Requires userNo, key and requireToSetNick in the response. If any is missing, an error
        /// popup opens and nothing is stored.
        /// </summary>
        void ResponseLogin(HTTPResponse res, params object[] param)
        {
            Dictionary<string, HTTPResponse> dic = res.DecodeDic();
            ulong userNo = 0;
            string authKey = string.Empty;
            bool isRequireNickName = false;

            if (dic.ContainsKey("userNo"))
                userNo = dic["userNo"].DecodeUInt64();
            else
            {
                Debug.LogError("[LoginView] ResponseLogin, userNo is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405),
                                                                    TableUIString.GetUIString(804), string.Empty, null, string.Empty, null);
                return;
            }

            if (dic.ContainsKey("key"))
                authKey = dic["key"].DecodeStr();
            else
            {
                Debug.LogError("[LoginView] ResponseLogin, key is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405),
                                                                    TableUIString.GetUIString(804), string.Empty, null, string.Empty, null);
                return;
            }

            if (dic.ContainsKey("requireToSetNick"))
                isRequireNickName = dic["requireToSetNick"].DecodeBool();
            else
            {
                Debug.LogError("[LoginView] ResponseLogin, requireToSetNick is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405),
                                                                TableUIString.GetUIString(804), string.Empty, null, string.Empty, null);
                return;
            }

            GSingleton<StorageUser>.instance.userNo = userNo;
            GSingleton<StorageUser>.instance.key = authKey;
            // The platform name is saved for LoadPreviousLoginPlatform. A stored "NONE" is read
            // there as no platform, so the buttons are shown again.
            EncryptedPlayerPrefs.SetString(PJConst.LOGIN_PLATFORM_KEY, GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType.ToString());

            _platformButtonParent.gameObject.SetActive(false);

            // A user who already has a nickname leaves the screen at once. Otherwise the nickname
            // entry is shown, and ResponseSetNickName finishes later.
            if (!isRequireNickName)
                LoginFinishDirection();
            else
            {
                _loginPlatformParent.SetActive(isRequireNickName);
                _enterNickNameParent.SetActive(isRequireNickName);
            }

            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
        }

        /// <summary>
        /// The flag is cleared first, so any failure leaves Enter blocked. Problems are reported in
        /// a fixed order: punctuation, whitespace, prohibited word, length, duplicate, and only the
        /// first true one is shown. Enter unlocks only when all five flags are false.
        /// </summary>
        void ResponseCheckNickName(bool hasPunctuation, bool hasWhitespace, bool hasProhibitedWord, bool invalidLength, bool duplicated, string prohibitedWords)
        {
            _isCheckNick = false;

            bool isAlert = (hasPunctuation || hasWhitespace || hasProhibitedWord || invalidLength || duplicated);

            if (isAlert)
            {
                if (_nickNameAlertObject != null)
                {
                    // Any running tween is stopped and the scale reset before punching, so
                    // repeated alerts do not stack scale changes.
                    iTween.Stop(_nickNameAlertObject);
                    _nickNameAlertObject.transform.localScale = Vector3.one;
                    iTween.PunchScale(_nickNameAlertObject, iTween.Hash("amount", Vector3.one * 0.2f, "islocal", true, "time", 0.6f));
                }
            }

            if (hasPunctuation)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;

                // When the server names the offending words, they are listed in a popup with a
                // colour prefix; otherwise only a toast is shown.
                if (!string.IsNullOrEmpty(prohibitedWords))
                    GSingleton<GlobalMessagePopup>.instance.OpenDescriptionPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(902), 
                                                                                    "[F42020FF]" + prohibitedWords, string.Empty, null, string.Empty, null);
                else
                    FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(902));//Can not contain special characters
            }
            else if (hasWhitespace)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(902));//Can not contain special characters
            }
            else if (hasProhibitedWord)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;

                if (!string.IsNullOrEmpty(prohibitedWords))
                    GSingleton<GlobalMessagePopup>.instance.OpenDescriptionPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(902), 
                                                                                    "[F42020FF]" + prohibitedWords, string.Empty, null, string.Empty, null);
                else
                    FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(902));//Can not contain special characters
            }
            else if (invalidLength)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength));//Nickname must be between {0}~{1} letters.
            }
            else if (duplicated)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(584));//Nickname is already in use.
            }
            else
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_OK;
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(901), "Sound/Se/", "success_sound");
                _enterLock.SetActive(false);
                _checkNickLock.SetActive(true);
                // Set last, after the locks flip, so Enter and Check reflect the pass together.
                _isCheckNick = true;
            }
        }

        void ResponseSetNickName(HTTPResponse res, params object[] param)
        {
            // A response without the nickname opens a popup whose action quits the app; otherwise
            // the screen finishes as after a normal login.
            if (res.IsEmpty("nick"))
            {
                Debug.LogError("[LoginView] ResponseSetNickName, nick is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(578) + " " + TableUIString.GetUIString(405), 
                                                                string.Empty, Application.Quit, string.Empty, null);
                return;
            }

            LoginFinishDirection();
        }

        /// <summary>
        /// Does nothing when the language settings table is missing; otherwise it opens the terms
        /// page for the current localizing value.
        /// </summary>
        void OpenTerms()
        {
            TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (settingLanguageData == null)
                return;

            string url = settingLanguageData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kTermsOfService);
            Application.OpenURL(url);
        }

        /// <summary>
        /// Works like OpenTerms but opens the personal-information page.
        /// </summary>
        void OpenPersonalInformaion()
        {
            TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            if (settingLanguageData == null)
                return;

            string url = settingLanguageData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kPersonalInformationCollection);
            Application.OpenURL(url);
        }

        void AgreeTerms()
        {
            // Each click toggles the flag and its sprite. Clicking terms and then personal
            // information makes both true and calls AllAgreeTerms; clicking terms twice leaves it
            // false.
            _didAgreeTerms = !_didAgreeTerms;
            _termsAgree.GetComponent<UIButton>().normalSprite = _didAgreeTerms ? "btn_1" : "btn_2";

            if(_didAgreeTerms&&_didAgreePersonalInformation)
            {
                AllAgreeTerms();
            }
        }

        void AgreePersonalInformation()
        {
            // Works like AgreeTerms, mirrored for the personal-information flag.
            _didAgreePersonalInformation = !_didAgreePersonalInformation;
            _personalInformationAgree.GetComponent<UIButton>().normalSprite = _didAgreePersonalInformation ? "btn_1" : "btn_2";

            if(_didAgreeTerms&&_didAgreePersonalInformation)
            {
                AllAgreeTerms();
            }
        }
        
        void AllAgreeTerms()
        {
            // The agreement is saved so CheckTerm skips the panel on later launches, and the flow
            // resumes at the review-state check.
            PJPlayerPrefs.SetBool(PJConst.DID_AGREE_TERMS, true);
            _termsObject.SetActive(false);

            if (_reviewStateCheckComponent != null)
                _reviewStateCheckComponent.CheckReviewState(CheckReviewStateEnd);
        }

        /// <summary>
        /// Asks the OS for write-storage permission. The answer arrives through the three callbacks
        /// registered in OnInitialize.
        /// </summary>
        void PermissionAgree()
        {
            if (_beldevikAndroidPermissionChecker == null)
                return;

            _beldevikAndroidPermissionChecker.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
    }
}
