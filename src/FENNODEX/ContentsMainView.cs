/*
 * Drives the lobby's main screen. OnInitialize binds buttons, pages and badges from integer-keyed
 * child dictionaries of the prefab. Each OpenView refreshes music and daily gold limit data, then
 * SetUI redraws badges, tier-up popups, the booster button animation, the mini game button and the
 * speech bubbles. The battle mode panel is a toggle driven by _isOpenBattleMode through
 * BattlePageOpen. That method also picks the plunder mode, stored in _battleMode and
 * _plunderBattleData, which the battle checks and speech bubbles read. Coroutines are started and
 * stopped by name so that one copy of each runs, and CloseView stops them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using QUADABEX;

namespace FENNODEX
{
    public partial class ContentsMainView : ContentsUIBase
    {
        #region Const Values
        private const string BOOSTER_PACK_PREFAB_PATH = "ListItem/BoosterPackItem";        

        private const int FINN_SPEECH = 0;

        /// <summary>
        /// Base number of booster pack slots. CheckForStartBattle adds the opened ad slots to it
        /// before comparing, while the LobbyWaitingBoosterFull speech condition compares the plain
        /// pack count against it.
        /// </summary>
        private const int MAX_BOOSTER_PACK_SLOT = 4;
        /// <summary>
        /// Seconds each booster button animation object stays active in SetBoosterPackState. A pack
        /// won in battle shows the battle-get object for 0.4 s and then the complete object for 0.4
        /// s, so 0.8 s in total before the final state is set.
        /// </summary>
        private const float BOOSTER_PACK_BATTLE_GET_ACTION_TIME = 0.4f;
        private const float BOOSTER_PACK_ATTENDANCE_GET_ACTION_TIME = 0.4f;
        private const float BOOSTER_PACK_GET_COMPLETE_ACTION_TIME = 0.4f;

        private const string MAP_CHANGE_SOUND = "map_change_sound";

        /// <summary>
        /// These three values are passed, in this order, to
        /// GainWealthUIDirectingPoolComponent.Initialize in OnInitialize.
        /// </summary>
        private const string DIRECTING_OBJECT_NAME = "TileGainWealthUIDirectingObject";
        private const int DEFAULT_CREATE_UI_DIRECTING_OBJECT = 27;
        private const int DEFAULT_CREATE_UI_DELTA_VALUE_DIRECTING_OBJECT = 1;

        /// <summary>
        /// Values are the integer child keys under the kTopRight part, read from the dictionary
        /// TREE.GetChildList returns. Changing a value without changing the prefab makes the lookup
        /// in OnInitialize throw KeyNotFoundException.
        /// </summary>
        public enum TopRight
        {
            kHelpButton = 0,
            kWatchGameButton = 1,
            kRainkingInfoButton = 2,
            kSocialButton = 3,
            kOptionButton = 4,
            kEventQuestButton = 5,
            kNewsButton = 6,
        }

        /// <summary>
        /// Values index the parts collection and GetPart calls, so each must match a key present in
        /// the prefab; gaps in the numbering are keys, not counts.
        /// </summary>
        private enum Parts
        {
            kLobbyCharacterAttackMotionButton = 1,
            kBoosterPackPage = 7,

            kBattleModeTrans = 20,
            kCloseCollider = 99,


            kFinnSpeechBubble = 101,
            kJakeSpeechBubble = 102,

            kTopRight = 200,
            kBottomLeft = 300,
            kBottomRight = 400,
            kBottom = 450,

            kMapInfoMenuOpenButton = 51,
            kMapInfoMenu = 52,

            kMapInfoPackPage = 500,
            kLadderInfoPage = 501,

            kBoosterPackCheatObject = 999,

            kMiniGameButton = 1000,
            kShowImage = 1003,

            kDailyRewardBuff = 2001,

            kTileDirectingObjectPool = 3000,
            kLobbyBlurMode = 9999,
        }
        #endregion

        /// <summary>
        /// Hidden during OnInitialize and activated again on every SetUI.
        /// </summary>
        DailyRewardBuff _dailyRewardBuff = null;

        /// <summary>
        /// Starts hidden, together with the LobbyMain blur camera, in OnInitialize.
        /// </summary>
        GameObject _lobbyBlurBG;

        #region Const Names Values
        UIButton _lobbyCharacterAttackMotionButton;
        #endregion

        #region Const Values - BattleModeTrans
        /// <summary>
        /// Integer keys of the children of the kBattleModeTrans object; the two Info parts enums
        /// below key nested children of its kInfoTrans and of the bottom-right common panel.
        /// </summary>
        private enum BattleModeTransParts
        {
            kBackground = 1,

            kNormalBattle = 21,
            kPracticeBattle = 22,

            kPlunderBattle = 23,

            kTeamBattle = 24,
            kStoryBattle = 25,
            kLadderBattle = 26,

            kInfoTrans = 31,
            kLadderChangeButton = 32,


            kCloseBtn = 99,
        }

        private enum BattleModeInfoParts
        {
            kBattlePageOpen = 2,
            kBattleNewMark = 3,
            kRevisionModeButton = 11,
            kRevisionModeCheck = 12,
        }

        private enum BattleModePageInfoTransParts
        {
            IPLogo = 1,
            WorldText = 2,
            Trophy = 3,
        }
        #endregion

        #region Const Values - Sub UI
        #region Const Values - Bottom Left
        /// <summary>
        /// Child keys under the kBottomLeft part: the booster page button and the parent whose
        /// position is the target of the tile directing effect.
        /// </summary>
        private enum BottomLeft
        {
            kBoosterPackPageBtn = 5,
            kTileDirectingDestinationParent = 6,
        }
        #endregion

        #region Const Values - Bottom Right
        private enum BottomRight
        {
            kCommonObj = 1
        }
        #endregion

        #region Const Values - Bottom
        /// <summary>
        /// Child keys under the kBottom part; the same values key
        /// _bottomMenuNewMarkObjectDictionary.
        /// </summary>
        private enum Bottom
        {
            kDeckSettingButton = 1,
            kKingdomButton = 2,
            kQuestButton = 3,
            kShopButton = 4,
        }
        #endregion

        #region Const Values - Info
        /// <summary>
        /// Keys of UIButton children of the map info menu; kCloseBackground is the backdrop that
        /// closes the menu.
        /// </summary>
        private enum MapInfoMenu
        {
            kWorldInfo = 1,
            kLadderInfo = 2,
            kCloseBackground = 99,
        }
        #endregion

        /// <summary>
        /// Rebuilt from scratch by SetWaitSpeechBubble, sorted by speechBubbleImgFlow, and walked
        /// in order by WaitSpeechBubbleSequence using _waitSpeechDataIdx.
        /// </summary>
        List<QUADABEX.TableContentsExplanationData> _waitSpeechBubbleList = null;

        /// <summary>
        /// Table number read by SpecificSpeechBubbleSequence; that coroutine sets it back to -1
        /// when its bubble ends.
        /// </summary>
        int _specificSpeechDataNo = -1;
        /// <summary>
        /// Position in _waitSpeechBubbleList of the next bubble to show. SetWaitSpeechBubble resets
        /// it to 0, and each sequence wraps it to 0 after the last entry.
        /// </summary>
        int _waitSpeechDataIdx = -1;
        





        UIButton _battleUIOpenBtn;
        UIPanel _battleCommon;
        UIButton _revisionModeBtn;
        GameObject _revisionModeCheck;

        UIButton _kingdomButton;
        UIButton _deckSettingButton;
        UIButton _achievementMenuButton;
        UIButton _helpButton;
        UIButton _watchGameButton;
        UIButton _rankingMenuButton;
        UIButton _socialButton;
        UIButton _optionButton;
        UIButton _eventQuestBtn;
        UIButton _newsBtn;

        GameObject _eventQuestNewMark;
        GameObject _watchGameNewMark;
        GameObject _rankingNewMark;
        GameObject _achievementNewMark;
        GameObject _shopNewMark;
        GameObject _shopTempNewSpecialMark;
        GameObject _socialNewMark;
        GameObject _battleNewMark;
        GameObject _deckNewMark;
        GameObject _kingdomNewMark;

        /// <summary>
        /// Filled with exactly four entries in OnInitialize. SetBottomMenuNewIcon indexes it
        /// directly, so it may only be passed those four keys.
        /// </summary>
        Dictionary<Bottom, GameObject> _bottomMenuNewMarkObjectDictionary = new Dictionary<Bottom, GameObject>();
        /// <summary>
        /// Holds only the watch game, ranking, social and event quest marks. SetTopRightMenuNewIcon
        /// indexes it directly, so passing kHelpButton, kOptionButton or kNewsButton would throw
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<TopRight, GameObject> _topRightMenuNewMarkObjectDictionary = new Dictionary<TopRight, GameObject>();

        /// <summary>
        /// The five animation-state objects under the booster page button. SetBoosterPackState
        /// turns them all off and then enables the ones for the current state.
        /// </summary>
        Dictionary<BoosterPackBtnActionPart, GameObject> _boosterPackActionObtList = null;

        UIButton _shopButton;

        UILabel _finnSpeech;
        UILabel _jakeSpeech;
#endregion

        /// <summary>
        /// Assigned by DisplayProfilePicFriends when the Graph API call returns a texture.
        /// </summary>
        public Sprite _facebookFriendProfilePic { get; set; }

        #region Const Values - Battle Transform
        // Battle Transform
        bool _isOpenBattleMode = false;
        /// <summary>
        /// Panel that BattleModeParentSetActive shows at once and hides only after its
        /// PlayTweenWhenEnable tween has played in reverse.
        /// </summary>
        GameObject _battleModeParent;
        PlayTweenWhenEnable _battleModeParentPlayTweenWhenEnable;

        BattleButton _normalBattleButton = null;
        BattleButton _plunderBattleButton = null;
        BattleButton _practiceBattleButton = null;
        BattleButton _teamBattleButton = null;
        BattleButton _storyBattleButton = null;
        /// <summary>
        /// Swapped with _normalBattleButton by SetLeagueMode, so at most one of the two is visible.
        /// </summary>
        BattleLeagueButton _leagueBattleButton = null;
        UIButton _leagueChangeButton;
        /// <summary>
        /// Starts false, so the ladder button and rank trophy are shown until ChangeLeagueMode
        /// flips it; it keeps its value between lobby visits.
        /// </summary>
        bool _isLeagueMode;
        #endregion

        #region Const Values - Battle Tranform - Info 
        /// <summary>
        /// Tier icon, tier name and trophy score on the battle page, all rewritten by SetLeagueMode
        /// for the current mode.
        /// </summary>
        UISprite _battleModeIpLogo;
        UILabel _worldText;
        TrophyUIComponent _trophyUIComponent;


        UIButton _battleModeTransCloseButton;
        #endregion


        #region Const Valaues - Booster Pack Page
        UIButton _boosterPackPageOpenButton;
        BoosterPackPage _boosterPackPage;
        #endregion


        #region Const Values - Map Info Page
        UIButton _mapInfoOpenButton;
        GameObject _mapInfoMenuParent;
        UIButton _worldInfoButton;
        UIButton _ladderInfoButton;

        /// <summary>
        /// Both info pages receive RefreshLobbyData as their refresh callback and
        /// MapInfoCloseAction as their close callback in OnInitialize.
        /// </summary>
        MapInfoPage _mapInfoPage;

        LeagueInfoPage _leagueInfoPage;
        #endregion

        #region Const Values - MiniGame Button
        UIButton _miniGameButton;
        /// <summary>
        /// Children of the mini game button keyed by card table number; ActiveMiniGameButton shows
        /// only the child whose key equals the front lobby unit's card number.
        /// </summary>
        Dictionary<int, GameObject> _miniGameButtonDictionary;
        #endregion

        /// <summary>
        /// World position used as the end point of each tile flying in SetTileDirecting.
        /// </summary>
        UnityEngine.Transform _tileDirectingDestinationTransform = null;
        GainWealthUIDirectingPoolComponent _gainWealthUIDirectingPoolComponent = null;

        /// <summary>
        /// Binds the screen once its prefab parts exist. Every lookup indexes a dictionary or calls
        /// transform.Find directly, so a renamed or missing child throws here rather than failing
        /// later. The fields set here, such as _mapInfoPage, _boosterPackPage and the battle
        /// buttons, are used without null checks by OpenView and SetUI.
        /// </summary>
        protected override void OnInitialize()
        {
            // Child dictionaries of the four screen regions, keyed by the integers the TopRight,
            // BottomLeft, BottomRight and Bottom enums use.
            Dictionary<int, GameObject> topRightGameObjectList = TREE.GetChildList<GameObject>(parts[(int)Parts.kTopRight]);
            Dictionary<int, GameObject> bottomLeftGameObjectList = TREE.GetChildList<GameObject>(parts[(int)Parts.kBottomLeft]);
            Dictionary<int, GameObject> bottomRightGameObjectList = TREE.GetChildList<GameObject>(parts[(int)Parts.kBottomRight]);
            Dictionary<int, GameObject> bottomRGameObjectList = TREE.GetChildList<GameObject>(parts[(int)Parts.kBottom]);

            Dictionary<int, GameObject> tempGameObject = null;

            #region DailyRewardBuff
            _dailyRewardBuff = GetPart<DailyRewardBuff>(Parts.kDailyRewardBuff);
            _dailyRewardBuff.gameObject.SetActive(false);
            #endregion

            // The directing pool is added at runtime to the kTileDirectingObjectPool part, and its
            // GameObject is put on the "Popup" layer through SetLayerComponent.
            _gainWealthUIDirectingPoolComponent = parts[(int)Parts.kTileDirectingObjectPool].AddComponent<GainWealthUIDirectingPoolComponent>();
            _gainWealthUIDirectingPoolComponent.Initialize(DIRECTING_OBJECT_NAME, DEFAULT_CREATE_UI_DIRECTING_OBJECT, DEFAULT_CREATE_UI_DELTA_VALUE_DIRECTING_OBJECT);
            SetLayerComponent sLayerComponent = _gainWealthUIDirectingPoolComponent.gameObject.AddComponent<SetLayerComponent>();
            sLayerComponent.SetLayer("Popup");

            #region Character Action Button
            _lobbyBlurBG = parts[(int)Parts.kLobbyBlurMode];
            _lobbyBlurBG.SetActive(false);
            // The lobby starts without blur: both the blur background part and the LobbyMain blur
            // camera are turned off.
            QUADABEX.MonoSingleton<LobbyMain>.instance.SetActiveBlurCamera(false);


            _lobbyCharacterAttackMotionButton = parts[(int)Parts.kLobbyCharacterAttackMotionButton].GetComponent<UIButton>();
            EventDelegate.Add(_lobbyCharacterAttackMotionButton.onClick, AttackMotionButtonClick);
            #endregion

            #region Battle buttons

            // The bottom-right common panel holds the battle page open button, the battle new mark
            // and the revision mode controls, keyed by BattleModeInfoParts.
            _battleCommon = bottomRightGameObjectList[(int)BottomRight.kCommonObj].GetComponent<UIPanel>();

            tempGameObject = TREE.GetChildList<GameObject>(_battleCommon.gameObject);

            _battleUIOpenBtn = tempGameObject[(int)BattleModeInfoParts.kBattlePageOpen].GetComponent<UIButton>();
            EventDelegate.Add(_battleUIOpenBtn.onClick, BattlePageOpen);

            _battleNewMark = tempGameObject[(int)BattleModeInfoParts.kBattleNewMark];

            _revisionModeBtn = tempGameObject[(int)BattleModeInfoParts.kRevisionModeButton].GetComponent<UIButton>();
            EventDelegate.Add(_revisionModeBtn.onClick, RevisionModeBtnClick);
            _revisionModeCheck = tempGameObject[(int)BattleModeInfoParts.kRevisionModeCheck];


            #region Battle Mode Transform
            _battleModeParent = parts[(int)Parts.kBattleModeTrans];
            _battleModeParentPlayTweenWhenEnable = _battleModeParent.GetComponent<PlayTweenWhenEnable>();
            // The tween is initialized and the children are collected before the panel is
            // deactivated, so the battle page starts closed and is only opened through
            // BattlePageOpen.
            _battleModeParentPlayTweenWhenEnable.Initialize();

            Dictionary<int, GameObject> tempBattleModeTransformGameObjectDictionary = TREE.GetChildList<GameObject>(_battleModeParent);
            _battleModeParent.SetActive(false);

            _normalBattleButton = new BattleButton(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kNormalBattle]);
            _normalBattleButton.SetButtonAction(BattleStartButtonClick);

            _leagueBattleButton = new BattleLeagueButton(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kLadderBattle]);
            _leagueBattleButton.SetButtonAction(LadderrStartButtonClick);
            _leagueBattleButton.SetLockButtonAction(LeagueBattleLockButtonClick);
            // The league join limit is read from TableInitTable with key 1;
            // LeagueBattleLimitButtonClick and SetLeagueMode read the same value, so the label,
            // the toast and the state check agree.
            _leagueBattleButton.SetLimitButton(QUADABEX.TableInitTable.GetLeagueJoinLimit(1), LeagueBattleLimitButtonClick);
            _leagueBattleButton.SetLeagueRewardButtonAction(LeagueBattleRewardButtonClick);

            _plunderBattleButton = new BattleButton(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kPlunderBattle]);
            _plunderBattleButton.SetButtonAction(PlunderBattleStartButtonClick);
            _plunderBattleButton.SetLockButtonAction(PlunderBattleLockButtonClick);
            // When the plunder event timer runs out, the button disables itself and then
            // RefreshBattlePageUIForEvents reloads the contents state and reopens the battle page.
            _plunderBattleButton.SetTimeEndAction(RefreshBattlePageUIForEvents);

            // Initial lock toast text; BattlePageOpen replaces it with the message for whichever
            // lock reason applies.
            _plunderLockMessage = QUADABEX.TableUIString.GetUIString(854);

            _practiceBattleButton = new BattleButton(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kPracticeBattle]);
            _practiceBattleButton.SetButtonAction(PracticeBattleStartButtonClick);
            _practiceBattleButton.SetLockButtonAction(PracticeBattleLockButtonClick);

            _teamBattleButton = new BattleButton(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kTeamBattle]);
            _teamBattleButton.SetButtonAction(TeamBattleStartButtonClick);
            // Team and story buttons start locked with the same label. While locked,
            // BattleButton.ButtonClick returns early, so only the lock toast can be reached.
            _teamBattleButton.SetLock(true);
            _teamBattleButton.SetLockButtonLabel(QUADABEX.TableUIString.GetUIString(527));
            _teamBattleButton.SetLockButtonAction(TeamBattleLockButtonClick);

            _storyBattleButton = new BattleButton(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kStoryBattle]);
            _storyBattleButton.SetButtonAction(StoryBattleStartButtonClick);
            _storyBattleButton.SetLock(true);
            _storyBattleButton.SetLockButtonLabel(QUADABEX.TableUIString.GetUIString(527));
            _storyBattleButton.SetLockButtonAction(StoryBattleLockButtonClick);

            tempGameObject = TREE.GetChildList<GameObject>(tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kInfoTrans]);
            _battleModeIpLogo = tempGameObject[(int)BattleModePageInfoTransParts.IPLogo].GetComponent<UISprite>();
            _worldText = tempGameObject[(int)BattleModePageInfoTransParts.WorldText].GetComponent<UILabel>();
            _trophyUIComponent = tempGameObject[(int)BattleModePageInfoTransParts.Trophy].GetComponent<TrophyUIComponent>();
            _trophyUIComponent.Initialize();

            // GetComponentInChildren is used here because the button sits below the keyed child
            // rather than on it; the same holds for the close button.
            _leagueChangeButton = tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kLadderChangeButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(_leagueChangeButton.onClick, ChangeLeagueMode);
            // With _isLeagueMode still false, the ladder button is shown and the league button
            // hidden.
            _normalBattleButton.SetActive(!_isLeagueMode);
            _leagueBattleButton.SetActive(_isLeagueMode);
            

            _battleModeTransCloseButton = tempBattleModeTransformGameObjectDictionary[(int)BattleModeTransParts.kCloseBtn].GetComponentInChildren<UIButton>();
            EventDelegate.Add(_battleModeTransCloseButton.onClick, CloseBattlePage);
            #endregion            
            #endregion

            #region Bottom Buttons
            _deckSettingButton = bottomRGameObjectList[(int)Bottom.kDeckSettingButton].GetComponent<UIButton>();
            _kingdomButton = bottomRGameObjectList[(int)Bottom.kKingdomButton].GetComponent<UIButton>();
            _achievementMenuButton = bottomRGameObjectList[(int)Bottom.kQuestButton].GetComponent<UIButton>();
            _shopButton = bottomRGameObjectList[(int)Bottom.kShopButton].GetComponent<UIButton>();

            // transform.Find returns null when no child has that name, so each button must have a
            // "NewMark" child, and the shop button also a "TempNewSpecialMark" child, or
            // .gameObject throws.
            _deckNewMark = _deckSettingButton.transform.Find("NewMark").gameObject;
            _kingdomNewMark = _kingdomButton.transform.Find("NewMark").gameObject;
            _achievementNewMark = _achievementMenuButton.transform.Find("NewMark").gameObject;
            _shopNewMark = _shopButton.transform.Find("NewMark").gameObject;
            _shopTempNewSpecialMark = _shopButton.transform.Find("TempNewSpecialMark").gameObject;

            _bottomMenuNewMarkObjectDictionary.Add(Bottom.kDeckSettingButton, _deckNewMark);
            _bottomMenuNewMarkObjectDictionary.Add(Bottom.kKingdomButton, _kingdomNewMark);
            _bottomMenuNewMarkObjectDictionary.Add(Bottom.kQuestButton, _achievementNewMark);
            _bottomMenuNewMarkObjectDictionary.Add(Bottom.kShopButton, _shopNewMark);
            #endregion

            #region Top Right Buttions
            _helpButton = topRightGameObjectList[(int)TopRight.kHelpButton].GetComponent<UIButton>();
            _watchGameButton = topRightGameObjectList[(int)TopRight.kWatchGameButton].GetComponent<UIButton>();
            _rankingMenuButton = topRightGameObjectList[(int)TopRight.kRainkingInfoButton].GetComponent<UIButton>();
            _socialButton = topRightGameObjectList[(int)TopRight.kSocialButton].GetComponent<UIButton>();
            _optionButton = topRightGameObjectList[(int)TopRight.kOptionButton].GetComponent<UIButton>();
            _eventQuestBtn = topRightGameObjectList[(int)TopRight.kEventQuestButton].GetComponent<UIButton>();
            _newsBtn = topRightGameObjectList[(int)TopRight.kNewsButton].GetComponent<UIButton>();

            _eventQuestNewMark = _eventQuestBtn.transform.Find("NewMark").gameObject;
            _watchGameNewMark = _watchGameButton.transform.Find("NewMark").gameObject;
            _rankingNewMark = _rankingMenuButton.transform.Find("NewMark").gameObject;
            _socialNewMark = _socialButton.transform.Find("NewMark").gameObject;

            _topRightMenuNewMarkObjectDictionary.Add(TopRight.kWatchGameButton, _watchGameNewMark);
            _topRightMenuNewMarkObjectDictionary.Add(TopRight.kRainkingInfoButton, _rankingNewMark);
            _topRightMenuNewMarkObjectDictionary.Add(TopRight.kSocialButton, _socialNewMark);
            _topRightMenuNewMarkObjectDictionary.Add(TopRight.kEventQuestButton, _eventQuestNewMark);
            #endregion

            #region Speech Buble Buttons
            _finnSpeech = GetPart<UILabel>(Parts.kFinnSpeechBubble);
            _jakeSpeech = GetPart<UILabel>(Parts.kJakeSpeechBubble);
            // Both bubbles stay hidden until WaitSpeechBubbleSequence shows one.
            _finnSpeech.gameObject.SetActive(false);
            _jakeSpeech.gameObject.SetActive(false);

            _waitSpeechBubbleList = new List<TableContentsExplanationData>(); 
            #endregion

            #region Events
            // Convert.ToString on an enum value gives its member name, which is the form that
            // Enum.Parse in OpenContentsView and OpenPopup accepts.
            EventDelegate _desiredCall = null;

            EventDelegate.Add(_kingdomButton.onClick, KingdomButtonClick);

            _desiredCall = UI.MakeEventDelegate(this, "OpenContentsView", Convert.ToString(UIViewNo.kDeckView));
            EventDelegate.Add(_deckSettingButton.onClick, _desiredCall); //Temp Event

            EventDelegate.Add(_optionButton.onClick, OpenOptionPopup);
            EventDelegate.Add(_eventQuestBtn.onClick, OpenEventPopup);
            EventDelegate.Add(_newsBtn.onClick, OpenNews);
            // The news, help and social buttons start hidden; SetTutorialUI keeps help and social
            // hidden as well.
            _newsBtn.gameObject.SetActive(false);

            _desiredCall = UI.MakeEventDelegate(this, "OpenPopup", Convert.ToString(UIPopupNo.kHelpPopup));
            EventDelegate.Add(_helpButton.onClick, _desiredCall); //Temp Event
            _helpButton.gameObject.SetActive(false);

            EventDelegate.Add(_watchGameButton.onClick, OpenRecordRoom);
            EventDelegate.Add(_rankingMenuButton.onClick, RankingButtonClick);


            _desiredCall = UI.MakeEventDelegate(this, "OpenContentsView", Convert.ToString(UIViewNo.kAchievementsView));
            EventDelegate.Add(_achievementMenuButton.onClick, _desiredCall); //Temp Event

            _desiredCall = UI.MakeEventDelegate(this, "OpenPopup", Convert.ToString(UIPopupNo.kSocialPopup));
            EventDelegate.Add(_socialButton.onClick, _desiredCall); //Temp Event
            _socialButton.gameObject.SetActive(false);

            EventDelegate.Add(_shopButton.onClick, ShopButtonClick);            

            #endregion

            #region Booster Pack Page Button
            _boosterPackPageOpenButton = bottomLeftGameObjectList[(int)BottomLeft.kBoosterPackPageBtn].GetComponent<UIButton>();
            EventDelegate.Add(_boosterPackPageOpenButton.onClick, OpenBoosterPage);


            // The booster button's children are keyed by the BoosterPackBtnActionPart values, so
            // all five keys must exist or one of these Add lines throws.
            Dictionary<int, GameObject> boosterPackActionObtList = TREE.GetChildList<GameObject>(_boosterPackPageOpenButton.gameObject);
            _boosterPackActionObtList = new Dictionary<BoosterPackBtnActionPart, GameObject>();
            _boosterPackActionObtList.Add(BoosterPackBtnActionPart.Empty, boosterPackActionObtList[(int)BoosterPackBtnActionPart.Empty]);
            _boosterPackActionObtList.Add(BoosterPackBtnActionPart.GetCompleteAction, boosterPackActionObtList[(int)BoosterPackBtnActionPart.GetCompleteAction]);
            _boosterPackActionObtList.Add(BoosterPackBtnActionPart.HasOpenAction, boosterPackActionObtList[(int)BoosterPackBtnActionPart.HasOpenAction]);
            _boosterPackActionObtList.Add(BoosterPackBtnActionPart.BattleGetAction, boosterPackActionObtList[(int)BoosterPackBtnActionPart.BattleGetAction]);
            _boosterPackActionObtList.Add(BoosterPackBtnActionPart.AttendanceGetAction, boosterPackActionObtList[(int)BoosterPackBtnActionPart.AttendanceGetAction]);

            _boosterPackPage = parts[(int)Parts.kBoosterPackPage].GetComponent<BoosterPackPage>();
            #endregion

            #region Map Info Menu
            _mapInfoOpenButton = parts[(int)Parts.kMapInfoMenuOpenButton].GetComponent<UIButton>();
            EventDelegate.Add(_mapInfoOpenButton.onClick, OpenMapInfoMenu);

            _mapInfoMenuParent = parts[(int)Parts.kMapInfoMenu];
            // The map info menu stays hidden until OpenMapInfoMenu shows it with a scale tween.
            _mapInfoMenuParent.SetActive(false);
            Dictionary<int, UIButton> mapInfoMenuButtonDictionary = TREE.GetChildList<UIButton>(_mapInfoMenuParent);
            _worldInfoButton = mapInfoMenuButtonDictionary[(int)MapInfoMenu.kWorldInfo];
            EventDelegate.Add(_worldInfoButton.onClick, OpenWorldInfoPage);

            _ladderInfoButton = mapInfoMenuButtonDictionary[(int)MapInfoMenu.kLadderInfo];
            EventDelegate.Add(_ladderInfoButton.onClick, OpenLadderInfoPage);

            UIButton mapInfoMenuCloseButton = mapInfoMenuButtonDictionary[(int)MapInfoMenu.kCloseBackground].GetComponent<UIButton>();
            EventDelegate.Add(mapInfoMenuCloseButton.onClick, CloseMapInfoMenu);


            _mapInfoPage = parts[(int)Parts.kMapInfoPackPage].GetComponent<MapInfoPage>();
            _mapInfoPage.Initialize(RefreshLobbyData, MapInfoCloseAction);

            _leagueInfoPage = parts[(int)Parts.kLadderInfoPage].GetComponent<LeagueInfoPage>();
            _leagueInfoPage.Initialize(RefreshLobbyData, MapInfoCloseAction);
            #endregion

            #region MiniGame Button
            _miniGameButton = GetPart<UIButton>(Parts.kMiniGameButton);
            EventDelegate.Add(_miniGameButton.onClick, MiniGameButtonClick);
            _miniGameButtonDictionary = TREE.GetChildList<GameObject>(_miniGameButton.gameObject);
            #endregion

            #region Tile Value Directing Action
            _tileDirectingDestinationTransform = bottomLeftGameObjectList[(int)BottomLeft.kTileDirectingDestinationParent].transform;
            // The plunder event, the daily gold limit count and the in-game wealth record flag are
            // read once here. BattlePageOpen and RefreshBattlePageUIForEvents later refresh
            // _plunderData, and UpdateFixedUI clears _isShowInGameWealthDirection the first time
            // it runs.
            _plunderData = GSingleton<StorageEvent>.instance.plunderContents.GetCurrentPlunderBattleMode();
            _dailyGoldLimitCount = QUADABEX.TableShopItem.GetAbleToGainCount(QUADABEX.PJConst.DAILY_GOLD_REWARD_DATA);
            _isShowInGameWealthDirection = GSingleton<StorageUser>.instance.SetUserInGameWealthRecordData();
            #endregion
        }

        /// <summary>
        /// Reads the daily gold shop limit before SetUI, because CheckForStartBattle compares its
        /// count and reset time. When no limit data exists, the previous _dailyGoldResetTime is
        /// kept, but the gold check is skipped since it tests _shopItemLimitData first.
        /// </summary>
        public override void OpenView()
        {
            UpdateLobbyBGM();

            _shopItemLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(QUADABEX.PJConst.DAILY_GOLD_REWARD_DATA);
            if (_shopItemLimitData != null)
            {
                _dailyGoldResetTime = Util.ConvertUnixTimeToDateTime(_shopItemLimitData.resetTime);
            }

            base.OpenView();
            SetUI();
        }

        /// <summary>
        /// StopAllCoroutines ends the booster and speech bubble coroutines. The attack motion timer
        /// started with Invoke is not a coroutine and is not cancelled by it.
        /// </summary>
        public override void CloseView()
        {
            base.CloseView();
            StopAllCoroutines();            
        }

        /// <summary>
        /// Refreshes the lobby on every open. Order: tutorial redirect, lobby prefab, badges,
        /// booster state, tier-up popups, lobby data, mini game button, battle page close, the
        /// notice check, then the refunded purchases last.
        /// </summary>
        private void SetUI()
        {
            // The fixed info bar is forced back to its normal display each time the lobby opens.
            MonoSingleton<FixedUI>.instance.SetDisplayMode(FixedUI.FixedUIDisplayMode.kNormal);
            _dailyRewardBuff.Activate();

            _revisionModeCheck.SetActive(false);

            // This builds the bubble list for the current battle page state. BattlePageOpen near
            // the end of SetUI rebuilds it again through SpeechBubbleOnOff(true).
            SetWaitSpeechBubble();

            //조건에 맞지 않는게 있다면 리다이렉션
            ShowTutorialMainView();

            // The notice popup at the end may only appear when no tutorial is playing and no
            // tier-up popup was opened below; both paths of the tier-up branch clear this flag.
            bool tierUpCheck = !MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial;

            #region LobbyMgr SetLobbyData
            // The lobby scene switches to the tier selected on the map page without a sound.
            // RefreshLobbyData repeats the same comparison later, but by then the tiers match, so
            // it does not play the map change sound on open.
            LadderTier infoTier = _mapInfoPage.currentInfoTier;
            if (infoTier != MonoSingleton<LobbyMain>.instance.curTier)
            {
                MonoSingleton<LobbyMain>.instance.SetLobbyPrefab(infoTier);
            }
            #endregion

            #region New Mark UI
            SetTopRightMenuNewIcon(TopRight.kWatchGameButton, TopRight.kEventQuestButton);
            SetBottomMenuNewIcon(Bottom.kDeckSettingButton, Bottom.kKingdomButton, Bottom.kQuestButton, Bottom.kShopButton);
            SetBattleNewIcon();
            #endregion

            #region BoosterPack
            // Stopping by name before starting keeps a single SetBoosterPackState running.
            // StopCoroutine with a string only stops coroutines that were started with the same
            // string form.
            StopCoroutine("SetBoosterPackState");
            StartCoroutine("SetBoosterPackState");
            #endregion

            #region Tier UpCheck(Scenario, WorldUI)
            
            // A max tier change is marked complete before any popup opens, so a later SetUI does
            // not show it again. Fixed UI refresh is then deferred to WorldOpenPopupCloseAction,
            // which runs when the world popup closes.
            if (GSingleton<StorageUser>.instance.userData.isChangeMaxTier)
            {
                GSingleton<StorageUser>.instance.userData.SetChangedMaxTierComplete();
                LadderTier newTier = GSingleton<StorageUser>.instance.userData.maxTier;
                string scenarioPrefabName = string.Empty;
                TableLadderTierData ladderTable = TableLadderTier.GetData((int)newTier);
                // A missing tier row and an empty scenarioPrefab both leave the name empty, which
                // sends control to the branch that opens WorldOpenPopup directly.
                if ((ladderTable != null) && ladderTable.scenarioPrefab.HasStringValue())
                {
                    scenarioPrefabName = ladderTable.scenarioPrefab;
                }
               
                if (!string.IsNullOrEmpty(scenarioPrefabName))
                {
                    tierUpCheck = false;
                    SynopsisPlayPopup synopsisPopup = PopupBase.GetPopup<SynopsisPlayPopup>(UIPopupNo.kSynopsisPlayPopup);
                    // With a scenario, the synopsis popup plays first and the world open popup is
                    // chained from its close callback, so the two never show together.
                    synopsisPopup.SetDataWithOpenPopup(newTier);
                    //시나리오가 있는 팝업을 띄우고 해당 팝업이 닫히는 시점에 WorldUI로 변경되는 Open Popup을 띄운다.
                    synopsisPopup.SetCloseAfterFunc(() =>
                    {
                        WorldOpenPopup worldOpenPopup = PopupBase.GetPopup<WorldOpenPopup>(UIPopupNo.kWorldOpenPopup);
                        worldOpenPopup.OpenDefaultPopup();
                        worldOpenPopup.SetCloseAfterFunc(WorldOpenPopupCloseAction);
                    });
                }
                else
                {
                    tierUpCheck = false;
                    WorldOpenPopup worldOpenPopup = PopupBase.GetPopup<WorldOpenPopup>(UIPopupNo.kWorldOpenPopup);
                    worldOpenPopup.OpenDefaultPopup();
                    worldOpenPopup.SetCloseAfterFunc(WorldOpenPopupCloseAction);
                }
            }
            else
            {
                // Without a tier change, the wealth directing or fixed UI refresh happens
                // immediately.
                UpdateFixedUI();
            }

            #endregion

            #region Map Info
            RefreshLobbyData();
            #endregion

            #region MiniGame
            ActiveMiniGameButton();
            #endregion

            #region Battle Transform
            // Forcing the flag to true and toggling it means every SetUI ends with the battle page
            // closed, chat visible and speech bubbles restarted.
            _isOpenBattleMode = true;
            BattlePageOpen();
            #endregion

            #region Check Notice PopUp           
            if (tierUpCheck)
            {
                // The last patch note and notice numbers seen are stored locally and default to 0.
                // If either differs from the server's current number, both are saved before the
                // popup opens, so it shows once per change; for example, a stored notice of 0 and
                // a current notice of 5 opens the popup and stores 5.
                int nowPatchNoteNumber = PJPlayerPrefs.GetInt(PJConst.PATCH_NO, 0);
                int nowNoticeNumber = PJPlayerPrefs.GetInt(PJConst.NOTICE_NO, 0);

                if ((GSingleton<StorageNotice>.instance.currPatchNoteNo != nowPatchNoteNumber) ||
                    (GSingleton<StorageNotice>.instance.currNoticeNo != nowNoticeNumber))
                {
                    PJPlayerPrefs.SetInt(PJConst.NOTICE_NO, GSingleton<StorageNotice>.instance.currNoticeNo);
                    PJPlayerPrefs.SetInt(PJConst.PATCH_NO, GSingleton<StorageNotice>.instance.currPatchNoteNo);

                    LobbyNoticePopup sLobbyPopup = PopupBase.GetPopup<LobbyNoticePopup>(UIPopupNo.kLobbyNoticePopup);
                    sLobbyPopup.OpenPopup(true, true, true);
                }
            }
            #endregion

            #region Refunded Purchases
            // Purchases refunded by the store (my-info's voidedPurchases) are offered again to be
            // bought, with the store readied for their prices as the shop does.
            if (GSingleton<StorageUser>.instance.GetVoidedPurchasesCount() > 0)
            {
                // The IAP module is initialized only when the config enables it, but the refund
                // popup opens either way.
                if (GSingleton<PJConfigHandler>.instance.IsIAPModuleOn())
                {
                    MonoSingleton<IAPManager>.instance.Initialize();
                }

                PopupBase.GetPopup(UIPopupNo.kWithdrawRefundPopup).OpenPopup(true);
            }
            #endregion
        }

        /// <summary>
        /// Checked in the same priority as OpenPagesClose: chat, the battle page, then the three
        /// lobby pages.
        /// </summary>
        public bool IsOpenPages()
        {
            if (MonoSingleton<ChattingView>.instance.isChattingOpen)
            {
                return true;
            }

            if (_isOpenBattleMode)
            {
                return true;
            }
            if (_mapInfoPage.isOpen)
            {
                return true;
            }

            if(_leagueInfoPage.isOpen)
            {
                return true;
            }

            if (_boosterPackPage.isOpen)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Closes only one level per call: chat, otherwise the battle page, otherwise every open
        /// lobby page. A caller may need to call it repeatedly until IsOpenPages returns false.
        /// </summary>
        public void OpenPagesClose()
        {
            if (MonoSingleton<ChattingView>.instance.isChattingOpen)
            {
                MonoSingleton<ChattingView>.instance.CloseChattingView();
            }
            else if (_isOpenBattleMode)
            {
                CloseBattlePage();
            }
            else
            {
                if (_mapInfoPage.isOpen)
                {
                    _mapInfoPage.ClosePage();
                }

                if (_leagueInfoPage.isOpen)
                {
                    _leagueInfoPage.ClosePage();
                }

                if (_boosterPackPage.isOpen)
                {
                    _boosterPackPage.ClosePage();
                }
            }
        }

        public void UpdateLobbyBGM()
        {
            MonoSingleton<BGMController>.instance.SetBGM(FENNODEXUtil.GetLobbyBGMName(), true, 1.0f);
        }

        #region Fixed UI Edit
        /// <summary>
        /// The wealth directing runs at most once after OnInitialize, because the flag is cleared
        /// after the first call. In that branch only the effects are started and UpdateUIData is
        /// not called; later calls only refresh the fixed UI data.
        /// </summary>
        private void UpdateFixedUI()
        {
            if(_isShowInGameWealthDirection)
            {
                ulong delta = 0;
                int tileCount = 0;
                GSingleton<StorageUser>.instance.CheckDeltaInGameWealthRecordData(out delta, out tileCount);

                if (delta > 0)
                {
                    // Gold gained since the recorded snapshot flies from the screen origin to the
                    // gold info bar over 0.7 s.
                    MonoSingleton<FixedUI>.instance.StartForceDirection(FixedUI.InfoType.kGold, WealthType.Gold, delta, 0.7f, Vector3.zero, MonoSingleton<FixedUI>.instance.GetInfoBarWorldPosition(FixedUI.InfoType.kGold));
                }

                if(tileCount > 0)
                {
                    // Each gained tile is animated; the caller checks for a positive count, so the
                    // division inside SetTileDirecting never gets a zero.
                    SetTileDirecting(tileCount, 0.5f, 0.5f);
                }

                _isShowInGameWealthDirection = false;
            }
            else
            {
                MonoSingleton<FixedUI>.instance.UpdateUIData();
            }
        }

        /// <summary>
        /// Queues one delta label and one flying tile per gained tile. For 4 tiles with times 0.5
        /// and 0.5, delayTime is 1.0 and the step is 0.5 / 4 = 0.125, so the tiles get delays 1.0,
        /// 0.875, 0.75 and 0.625. Each tile is also given a random offset at a random angle whose
        /// length is an integer from -4 up to 3, since Random.Range with ints excludes the maximum.
        /// </summary>
        private void SetTileDirecting(int gainTileValue, float directingTime, float durationTime)
        {    
            Vector3 startDirectingPosition = Vector3.left * 0.35f;
            float delayTime = directingTime + durationTime;
            _gainWealthUIDirectingPoolComponent.SetUIDeltaDirectingData(((ulong)gainTileValue), startDirectingPosition, ((float)gainTileValue * 0.5f), delayTime, 0);

            float directingDelayTime = durationTime / (float)gainTileValue;
            Vector3 position = Vector3.zero;
            for (int idx = 0; idx < gainTileValue; ++idx)
            {
                position = Vector3.zero;
                position = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f)) * Vector3.up * (float)UnityEngine.Random.Range(-gainTileValue, gainTileValue);

                _gainWealthUIDirectingPoolComponent.SetUIDirectingData("blueteam_tile", startDirectingPosition, _tileDirectingDestinationTransform.position, position, delayTime - (directingDelayTime * idx), directingDelayTime);
            }
        }
        #endregion

        /// <summary>
        /// Switches the lobby scene to the map page's selected tier and plays the map change sound
        /// only when the tier actually changes. It then restores the unit saved under the per-user
        /// key, defaulting to 0, and redraws the map page.
        /// </summary>
        private void RefreshLobbyData()
        {
            LadderTier infoTier = _mapInfoPage.currentInfoTier;
            if (infoTier != MonoSingleton<LobbyMain>.instance.curTier)
            {
                MonoSingleton<LobbyMain>.instance.SetLobbyPrefab(infoTier);
                ResourceLoader.PlayEffectSound("Sound/Se/", MAP_CHANGE_SOUND);
            }

            int savedUnit = QUADABEX.PJPlayerPrefs.GetInt(PJConst.SAVE_UNIT + GSingleton<StorageUser>.instance.userNo, 0);
            MonoSingleton<LobbyMain>.instance.SetLobbyUnit(savedUnit);

            _mapInfoPage.SetUI();
        }

        /// <summary>
        /// The button is shown only when the front lobby unit's card number is a key of the child
        /// dictionary. In that case exactly the matching child is activated; otherwise the children
        /// are left as they are and only the parent is hidden.
        /// </summary>
        private void ActiveMiniGameButton()
        {
            TableCardData frontUnitData = MonoSingleton<LobbyMain>.instance.lobbyCurrentCardTableData;
            bool activeMiniGameButton = false;
            if (frontUnitData != null)
            {
                int frontUnitNumber = frontUnitData.no;
                if (_miniGameButtonDictionary.ContainsKey(frontUnitNumber))
                {
                    activeMiniGameButton = true;
                    // Dictionary's enumerator implements IDictionaryEnumerator, so this cast
                    // exposes Key and Value without generic access.
                    IDictionaryEnumerator itr = (IDictionaryEnumerator)_miniGameButtonDictionary.GetEnumerator();
                    int key = 0;
                    GameObject value = null;
                    while (itr.MoveNext())
                    {
                        key = (int)itr.Key;
                        value = itr.Value as GameObject;
                        value.SetActive(key == frontUnitNumber);
                    }
                }
            }

            _miniGameButton.gameObject.SetActive(activeMiniGameButton);
        }

        /// <summary>
        /// Shows menu buttons by tutorial progress using three thresholds. GetBoosterPack1 unlocks
        /// achievements, shop and the info bar plus buttons; the literal 2000 unlocks ranking,
        /// event quest and watch game; SelectKingdom2 unlocks the kingdom button and chat. For
        /// example, table number 1999 keeps ranking hidden and 2000 shows it, while help and social
        /// stay hidden at every step.
        /// </summary>
        private void SetTutorialUI(int tutorialTableNo)
        {
            _achievementMenuButton.gameObject.SetActive(tutorialTableNo >= (int)TutorialProcessInfo.TutorialProcessTableNum.GetBoosterPack1);
            _shopButton.gameObject.SetActive(tutorialTableNo >= (int)TutorialProcessInfo.TutorialProcessTableNum.GetBoosterPack1);

            _socialButton.gameObject.SetActive(false);
            _rankingMenuButton.gameObject.SetActive(tutorialTableNo >= 2000);
            _helpButton.gameObject.SetActive(false);

            _eventQuestBtn.gameObject.SetActive(tutorialTableNo >= 2000);
            _watchGameButton.gameObject.SetActive(tutorialTableNo >= 2000);

            _kingdomButton.gameObject.SetActive(tutorialTableNo >= (int)TutorialProcessInfo.TutorialProcessTableNum.SelectKingdom2);

            MonoSingleton<ChattingView>.instance.SetChattingLock(tutorialTableNo < (int)TutorialProcessInfo.TutorialProcessTableNum.SelectKingdom2);
            MonoSingleton<LobbyMain>.instance.SetTutorialUI(tutorialTableNo);
            MonoSingleton<FixedUI>.instance.SetInfoBarPlusButtonActive(tutorialTableNo >= (int)TutorialProcessInfo.TutorialProcessTableNum.GetBoosterPack1);
        }


        /// <summary>
        /// OnLoad에서 바로 시작하지 않은 경우의 Tutorial Start 지점
        /// </summary>
        /// <param name="nextSectionTutorialTableNo"></param>
        public void ShowTutorialMainView(int nextSectionTutorialTableNo = 0)
        {
            // A playing tutorial is left alone. Otherwise a zero argument means the stored current
            // step is used.
            if (MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial)
            {
                return;
            }
            else
            {
                int currentProcessTableNo = nextSectionTutorialTableNo;
                if (currentProcessTableNo == 0)
                {
                    currentProcessTableNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
                }

                // Button visibility is set before any redirect, so it matches the step even when
                // another view opens.
                SetTutorialUI(currentProcessTableNo);                

                // Redirect checks run in order and the first match returns. A step from the
                // Section5 and Section6 start numbers opens the booster page, the fixed 609 and
                // 621 range opens the deck view, and a step from Section27 to EndPoint opens the
                // kingdom main view.
                int basePoint = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section5);
                int startPoint = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section6);
                if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(startPoint, basePoint))
                {
                    if (!_boosterPackPage.isOpen)
                    {
                        OpenBoosterPage();
                    }
                    return;
                }

                if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(621, 609))
                {
                    //덱 작성 시작 지점
                    ContentsUIBase.GetView(UIViewNo.kDeckView).OpenView();
                    return;
                }

                int finishBasePoint = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section27);
                int finishStartPoint = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.EndPoint);
                if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(finishStartPoint, finishBasePoint))
                {
                    //왕국 선택으로 가있을 경우 리다이렉션
                    ContentsUIBase.GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
                    return;
                }
                
                // Passing this method as the finish callback makes each tutorial section end by
                // re-entering here, which chooses the next redirect or section.
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(currentProcessTableNo, ProcessTutorialAddtionalAction, ShowTutorialMainView);
            }
        }

        /// <summary>
        /// 튜토리얼 시작 지점
        /// </summary>
        /// <param name="tableNo"></param>
        private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction)
        {
            // Per-step hook called while the tutorial runs. Steps that move to another screen
            // report false to processFinishAction and return; every other step falls through to
            // the final call. This variable is never changed, so that final call always passes
            // true.
            bool processFinishActionProcess = true;

            switch (tableNo)
            {
                case (int)TutorialProcessInfo.TutorialProcessTableNum.NextOpenBooster:
                    processFinishAction(false);
                    if (!_boosterPackPage.isOpen)
                    {
                        OpenBoosterPage();
                    }
                    return;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.MakeDeck:
                    processFinishAction(false);
                    ContentsUIBase.GetView(UIViewNo.kDeckView).OpenView();
                    return;

                // BattlePageOpen toggles the page, so it is only called when the page is closed.
                case (int)TutorialProcessInfo.TutorialProcessTableNum.OpenBattleMode:
                    if (!_isOpenBattleMode)
                    {
                        BattlePageOpen();
                    }
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.BattleModeSelect:
                    processFinishAction(false);
                    // The battle start still goes through CheckForStartBattle, so the gold and
                    // booster-slot warnings can appear during the tutorial.
                    BattleStartButtonClick();
                    return;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.ChangeNickName:
                    // The rename popup is only offered while no rename has been used.
                    if (GSingleton<StorageUser>.instance.nickNameChangeCount <= 0)
                    {
                        ChangeNamePopup sChangeNamePopup = PopupBase.GetPopup<ChangeNamePopup>(UIPopupNo.kChangeNamePopup);
                        sChangeNamePopup.SetDataWithOpenPopup(true, false, true, true);
                    }                    
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.OpenSpecialShop:
                    processFinishAction(false);
                    // The shop info request is asynchronous; ShowTutorialMainView is re-entered
                    // from its callback once the data has arrived.
                    GSingleton<GameInfoNetManager>.instance.RequestShopInfo(
                        () =>
                        {
                            ShowTutorialMainView();
                        });
                    return;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.KingdomManual:
                    //There is nothing
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.TierUpReuse:
                    //There is nothing
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.ShowTierUpScenario:
                    // The tier change is marked complete here, so the tier-up branch of SetUI does
                    // not open the world popup a second time.
                    GSingleton<StorageUser>.instance.userData.SetChangedMaxTierComplete();

                    WorldOpenPopup newWorldUIPopup = PopupBase.GetPopup<WorldOpenPopup>(UIPopupNo.kWorldOpenPopup);
                    newWorldUIPopup.OpenPopup(false, true, true);
                    newWorldUIPopup.SetCloseAfterFunc(WorldOpenPopupCloseAction);
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.TierUpReuse2:
                    WorldOpenPopup currentPopup = PopupBase.GetPopup<WorldOpenPopup>(UIPopupNo.kWorldOpenPopup);
                    // An open world popup is closed and its close action is then run directly,
                    // restoring BGM, lobby data and fixed UI.
                    if( currentPopup.isOpen)
                    {
                        currentPopup.ClosePopup();
                        WorldOpenPopupCloseAction();
                    }                    
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.NotOpenRewardMent:
                    //There is nothing
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.FinishPlunderModeBranch:
                    // Both steps close an open battle page, since BattlePageOpen toggles it shut.
                    if (_isOpenBattleMode)
                    {
                        BattlePageOpen();
                    }
                    break;
                case (int)TutorialProcessInfo.TutorialProcessTableNum.FirstGetEquipment:
                    if (_isOpenBattleMode)
                    {
                        BattlePageOpen();
                    }
                    break;

                case (int)TutorialProcessInfo.TutorialProcessTableNum.GetKingdom:
                    processFinishAction(false);
                    ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();
                    return;                
            }

            processFinishAction(processFinishActionProcess);
        }


        #region Map Info Page Control
        private void OpenWorldInfoPage()
        {
            OpenMapInfoPage(false);            
        }
        private void OpenLadderInfoPage()
        {
            OpenMapInfoPage(true);
        }

        private void CloseMapInfoMenu()
        {
            _mapInfoMenuParent.SetActive(false);
        }

        /// <summary>
        /// Players above Prologue get the menu with its scale tween restarted from the beginning;
        /// Prologue players go straight to the world page, which OpenMapInfoPage then refuses below
        /// Show1.
        /// </summary>
        private void OpenMapInfoMenu()
        {
            QUADABEX.MonoSingleton<LobbyMain>.instance.OnGuideCharacterSound(QUADABEX.MonoSingleton<LobbyMain>.instance.curTier);

            if (GSingleton<StorageUser>.instance.userData.tier > LadderTier.Prologue)
            {
                TweenScale tweener = _mapInfoMenuParent.GetComponent<TweenScale>();
                _mapInfoMenuParent.SetActive(true);

                tweener.ResetToBeginning();
                tweener.Play(true);
            }
            else
            {
                OpenWorldInfoPage();
            }
        }


        /// <summary>
        /// Closes the menu first, then does nothing further below tier Show1. The chosen page is
        /// toggled. Speech bubbles and the mini game button follow only _mapInfoPage.isOpen, so
        /// toggling the league page keeps bubbles running and refreshes the mini game button.
        /// </summary>
        private void OpenMapInfoPage(bool isLeague)
        {
            CloseMapInfoMenu();

            if (GSingleton<StorageUser>.instance.userData.tier < LadderTier.Show1)
            {
                return;
            }

            if (isLeague)
            {
                if (_leagueInfoPage.isOpen)
                {
                    _leagueInfoPage.ClosePage();
                }
                else
                {
                    _leagueInfoPage.OpenPage();
                }
            }
            else
            {
                if (_mapInfoPage.isOpen)
                {
                    _mapInfoPage.ClosePage();
                }
                else
                {
                    _mapInfoPage.OpenPage();
                }
            }

            SpeechBubbleOnOff(!_mapInfoPage.isOpen);
            if (_mapInfoPage.isOpen)
            {
                _miniGameButton.gameObject.SetActive(false);
            }
            else
            {
                ActiveMiniGameButton();
            }            
        }

        /// <summary>
        /// Called by both info pages when they close, to restore bubbles and the mini game button
        /// according to the map page's state.
        /// </summary>
        private void MapInfoCloseAction()
        {
            SpeechBubbleOnOff(!_mapInfoPage.isOpen);
            ActiveMiniGameButton();
        }
        #endregion

        #region Facebook Code
        void AuthCallback(Facebook.Unity.ILoginResult result)
        {
            if (Facebook.Unity.FB.IsLoggedIn == false)
            {
                QUADABEX.Debug.Log("[FacebookLoginPlatform] AythCallback, User cancelled login");
            }
        }

        void DisplayProfilePicFriends(Facebook.Unity.IGraphResult result)
        {
            QUADABEX.Debug.LogWarning("Facebook Result Display");
            if (result.Texture != null)
            {
                // The sprite takes a fixed 128 by 128 region from the texture's origin. The pivot
                // is new Vector2(), which is (0, 0), the bottom-left corner.
                _facebookFriendProfilePic = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
            }
        }

        void DeepLinkCallback(Facebook.Unity.IAppLinkResult result)
        {
            if (string.IsNullOrEmpty(result.Url) == false)
            {
                Uri targetUrl = new Uri(result.Url);
                string query = targetUrl.Query;
                int trueIndex = query.IndexOf("request_ids");
                if (trueIndex != -1)
                {
                }
            }
        }
        #endregion

        #region Battle Transform Or Lobby Event
        /// <summary>
        /// Does nothing when the page is already closed, because BattlePageOpen would otherwise
        /// reopen it.
        /// </summary>
        private void CloseBattlePage()
        {
            if (_isOpenBattleMode == true)
            {
                BattlePageOpen();
            }
        }

        private void OpenOptionPopup()
        {
            //기존처럼 GameOptionPopup을 공유화해서 gameObject만을 Active시키면 Settings Popup이 다른 상태에서 동일하게 보임
            //Current Option Popup에 맞는 Popup을 Singleton Instance로 호출할 수 있도록 수정

            QUADABEX.PopupBase optionPopup = QUADABEX.PopupBase.GetPopup(GameOptionSettingPopup.currentOptionPopup);
            optionPopup.OpenPopup(false, true, false);
        }

        private void OpenEventPopup()
        {
            EventPopup sEventPopup = PopupBase.GetPopup<EventPopup>(UIPopupNo.kEventQuestPopup);
            sEventPopup.OpenDefaultPopup();
            // Closing the event popup recomputes only the event quest badge, so rewards claimed
            // inside it clear the mark.
            sEventPopup.SetCloseAfterFunc(() => {
                SetTopRightMenuNewIcon(TopRight.kEventQuestButton);                
            });            
        }

        private void OpenNews()
        {
            LobbyNoticePopup sLobbyPopup = PopupBase.GetPopup<LobbyNoticePopup>(UIPopupNo.kLobbyNoticePopup);
            sLobbyPopup.OpenPopup(true, true, true);
        }

        private void RankingButtonClick()
        {
            QUADABEX.Debug.LogWarning("OpenRanking View");
            ContentsUIBase.GetView<RankingView>(UIViewNo.kRankingHub).OpenView();
        }

        /// <summary>
        /// Opening the replay room clears the new-record flag and hides its badge at once, without
        /// waiting for the next SetUI.
        /// </summary>
        private void OpenRecordRoom()
        {
            ContentsUIBase.GetView(UIViewNo.kRecordRoomView).OpenView();
            GSingleton<StorageReplay>.instance.isNewRecord = false;
            _watchGameNewMark.SetActive(false);
        }

        private void ShopButtonClick()
        {
            GSingleton<StorageShop>.instance.isNewSpecialItemPackExposed = false;
            // The server's day of the month is stored under a per-user key; CheckBottomMenuNewIcon
            // compares it with today's day to decide the shop badge.
            PJPlayerPrefs.SetInt(PJConst.SHOP_ENTRANCE_DAY + GSingleton<StorageUser>.instance.userNo.ToString(), GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).Day);
            ContentsUIBase.GetView(UIViewNo.kShopView).OpenView();            
        }

        /// <summary>
        /// Starts a Facebook login when not logged in. The Graph request for profile and friend
        /// pictures and the app link request are issued right after the login call, not from
        /// AuthCallback.
        /// </summary>
        public void OpenSocialPage()
        {

            if (Facebook.Unity.FB.IsLoggedIn == false)
            {
                QUADABEX.Debug.LogWarning("OpenSocalPage");
                List<string> permissions = new List<string>()
                {
                    "public_profile",
                    "email",
                    "user_friends"
                };

                Facebook.Unity.FB.LogInWithReadPermissions(permissions, AuthCallback);
            }

            string query = "/me?fields=id,email,first_name,last_name,picture,friends.limit(1000).fields(first_name,last_name,id,picture),invitable_friends.limit(1000).fields(first_name,last_name,id,picture)";
            Facebook.Unity.FB.API(query, Facebook.Unity.HttpMethod.GET, this.DisplayProfilePicFriends);

            Facebook.Unity.FB.GetAppLink(DeepLinkCallback);
        }
        #endregion

        /// <summary>
        /// Runs after the world open popup closes. It restores the lobby music, switches to the new
        /// tier's scene and performs the fixed UI update that SetUI deferred.
        /// </summary>
        private void WorldOpenPopupCloseAction()
        {
            UpdateLobbyBGM();
            RefreshLobbyData();
            UpdateFixedUI();
        }

        #region Binding function call using String Value
        /// <summary>
        /// Turns an enum member name back into a view number and opens that view. Enum.Parse throws
        /// ArgumentException for a name that is not a UIViewNo member; null or empty input returns
        /// without action.
        /// </summary>
        private void OpenContentsView(string viewNoString)
        {
            if (string.IsNullOrEmpty(viewNoString))
            {
                return;
            }

            QUADABEX.UIViewNo desireViewNo = (QUADABEX.UIViewNo)Enum.Parse(typeof(QUADABEX.UIViewNo), viewNoString);
            QUADABEX.ContentsUIBase contentsUIBase = QUADABEX.ContentsUIBase.GetView(desireViewNo);
            if (contentsUIBase != null)
            {
                contentsUIBase.OpenView();
            }
        }

        /// <summary>
        /// Parses the popup number the same way. Speech bubbles are hidden while the popup is open
        /// and rebuilt from its close callback.
        /// </summary>
        private void OpenPopup(string popupNoString)
        {
            if (string.IsNullOrEmpty(popupNoString))
            {
                return;
            }

            QUADABEX.UIPopupNo desirePopupNo = (QUADABEX.UIPopupNo)Enum.Parse(typeof(QUADABEX.UIPopupNo), popupNoString);
            QUADABEX.PopupBase popupBase = QUADABEX.PopupBase.GetPopup(desirePopupNo);
            if (popupBase != null)
            {
                SpeechBubbleOnOff(false);
                popupBase.OpenDefaultPopup();
                popupBase.SetCloseAfterFunc(() =>
                {
                    SpeechBubbleOnOff(true);
                });
            }
        }

        #endregion

        #region Tool Button        
        private void RevisionModeBtnClick()
        {
        }

        /// <summary>
        /// CancelInvoke before Invoke makes repeated taps restart the timer, so units return to
        /// Move once the last attack animation has had its full length.
        /// </summary>
        private void AttackMotionButtonClick()
        {
            QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnitState(UnitState.Attack);
            CancelInvoke("SetCurrentUnitsToMove");
            Invoke("SetCurrentUnitsToMove", QUADABEX.MonoSingleton<LobbyMain>.instance.GetAttackAnimationTime());
        }

        private void SetCurrentUnitsToMove()
        {
            QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnitState(UnitState.Move);
        }

        /// <summary>
        /// A kingdom number of 0 opens the kKingdomView; any other number opens the kingdom main
        /// view with its data.
        /// </summary>
        private void KingdomButtonClick()
        {
            if (GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() == 0)
            {
                QUADABEX.ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();
            }
            else
            {
                QUADABEX.ContentsUIBase.GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
            }
        }

        /// <summary>
        /// Returns silently without a front unit and logs an error when the unit has no mini game
        /// child. Otherwise it shows the same toast with UI string 16 and failure sound used by the
        /// team and story buttons.
        /// </summary>
        private void MiniGameButtonClick()
        {
            #region MiniGame Button Event
            TableCardData frontUnitData = MonoSingleton<LobbyMain>.instance.lobbyCurrentCardTableData;
            if (frontUnitData == null)
            {
                return;
            }

            int frontUnitNumber = frontUnitData.no;
            if (!_miniGameButtonDictionary.ContainsKey(frontUnitNumber))
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[ContentsMainView] MiniGameButtonClick, _miniGameButtonDictionary not contain cardTableNo. tableNo= ", frontUnitNumber);
                return;
            }
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
            #endregion
        }
        #endregion

        #region Battle Mode Transform
        #region BattleStart Button
        /// <summary>
        /// Below the Ladder mode tier limit, the battle runs locally as a TutorialBattle: the
        /// wealth record is taken, as OnInitialize also does, and the single-player scene loads. At
        /// or above it, ladder matchmaking is requested. Both paths first pass CheckForStartBattle.
        /// </summary>
        private void BattleStartButtonClick()
        {
            LadderTier tutorialModeLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(QUADABEX.BattleModeType.Ladder);                        
            if (GSingleton<StorageUser>.instance.userData.tier < tutorialModeLimit)
            {
                CheckForStartBattle(() => {
                    GSingleton<StorageUser>.instance.SetUserInGameWealthRecordData();
                    GSingleton<StorageBattle>.instance.SetBattleModeType(QUADABEX.BattleModeType.TutorialBattle);
                    SceneChanger.ChangeScene(SceneList.SingleInGame);
                });                
            }
            else
            {                
                CheckForStartBattle(() => {
                    MonoSingleton<MatchmakingManager>.instance.RequestMatching(QUADABEX.BattleModeType.Ladder);
                });
            }            
        }
        #endregion
        private void LadderrStartButtonClick()
        {
            CheckForStartBattle(() => { MonoSingleton<MatchmakingManager>.instance.RequestMatching(QUADABEX.BattleModeType.League); });
        }

        private void LeagueBattleLockButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(84), "Sound/Se/", "failure_sound");
        }

        /// <summary>
        /// The toast reuses join limit key 1, the same value written on the limit button in
        /// OnInitialize.
        /// </summary>
        private void LeagueBattleLimitButtonClick()
        {
            int limitScore = TableInitTable.GetLeagueJoinLimit(1);
            FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(1032), limitScore.ToString()), "Sound/Se/", "failure_sound");

        }

        private void LeagueBattleRewardButtonClick()
        {
            // After the server grants the reward, the league button state and the fixed info bar
            // are redrawn with the new data.
            GSingleton<GameInfoNetManager>.instance.RequestLeagueReward(() => { SetLeagueMode(_isLeagueMode); MonoSingleton<FixedUI>.instance.UpdateUIData(); });
        }

        private void PlunderBattleLockButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(_plunderLockMessage, "Sound/Se/", "failure_sound");
        }

        /// <summary>
        /// Without a possible plunder battle, a failure sound plays and a popup explains why. A
        /// tier below the mode's limit gets a Yes popup naming the required tier; otherwise a YesNo
        /// popup shows the stage's plunderExplanation, and Yes opens the deck view. A possible
        /// battle requests matching for the current _battleMode after CheckForStartBattle.
        /// </summary>
        private void PlunderBattleStartButtonClick()
        {
            bool possible = PlunderBattlePossibleCheck();
            if (!possible)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "failure_sound");
                LadderTier currentTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(_battleMode);
                string description = string.Empty;
                if (GSingleton<StorageUser>.instance.userData.tier < currentTierLimit)
                {
                    description = string.Format(TableUIString.GetUIString(746), FENNODEXUtil.GetTierName(currentTierLimit));

                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(570), description);
                }
                else
                {
                    QUADABEX.Debug.LogWarning("Debug StorageUser.instance.userData.tier : " + GSingleton<StorageUser>.instance.userData.tier);
                    int tempValue = TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier);
                    QUADABEX.Debug.LogWarning("Debug tempValue: " + tempValue);

                    description = Util.StringFormat(TableUIString.GetUIString(14), "\n\n", _plunderBattleData.plunderExplanation, "\n\n", TableUIString.GetUIString(15));

                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(404), description, TableUIString.GetUIString(311), ContentsUIBase.GetView(UIViewNo.kDeckView).OpenView);
                }
                return;
            }

            CheckForStartBattle(() =>
            {
                MonoSingleton<MatchmakingManager>.instance.RequestMatching(_battleMode);
            });
        }

        private void PracticeBattleLockButtonClick()
        {
            // The toast names the tier from which practice battle unlocks, taken from the Training
            // mode limit.
            LadderTier practiceBattleTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(BattleModeType.Training);
            FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(practiceBattleTierLimit)), "Sound/Se/", "failure_sound");
        }

        /// <summary>
        /// Practice battle is not gated by CheckForStartBattle; it records wealth, sets Training
        /// mode, sends the analytics log and loads the single-player scene directly.
        /// </summary>
        private void PracticeBattleStartButtonClick()
        {
            GSingleton<StorageUser>.instance.SetUserInGameWealthRecordData();
            GSingleton<StorageBattle>.instance.SetBattleModeType(BattleModeType.Training);

            GSingleton<UnityAnalyticsManager>.instance.SendBattleTrainingLog();

            SceneChanger.ChangeScene(SceneList.SingleInGame);
        }

        private void TeamBattleLockButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }

        private void TeamBattleStartButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }

        private void StoryBattleLockButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }
        private void ChangeLeagueMode()
        {
            _isLeagueMode = !_isLeagueMode;
            SetLeagueMode(_isLeagueMode);            
        }

        /// <summary>
        /// Redraws the battle page header for the chosen mode. League mode clamps a lower tier to
        /// League1 for display. An open ladder shows the league tier and season score. Otherwise
        /// the button shows reward when claimable, limit when ladderPoint is under the join limit,
        /// or closed; for example, a limit of 1000 with 800 points shows kLimit. The non-open case
        /// blanks the icon, shows "-" and passes -1 as the score. Ladder mode shows the user's tier
        /// and ladderPoint.
        /// </summary>
        private void SetLeagueMode(bool isLeagueMode)
        {
            _isLeagueMode = isLeagueMode;

            
            _normalBattleButton.SetActive(!_isLeagueMode);
            _leagueBattleButton.SetActive(_isLeagueMode);

            _trophyUIComponent.SetTrophyType(_isLeagueMode ? TrophyScoreType.kLeague : TrophyScoreType.kRank);


            if (_isLeagueMode)
            {
                LadderTier tier = GSingleton<StorageUser>.instance.userData.leagueUserData.leagueTier;
                if((int)tier < (int)LadderTier.League1)
                {
                    tier = LadderTier.League1;
                }
                if(GSingleton<StorageUser>.instance.userData.isOpenLadderMode)
                {
                    _leagueBattleButton.SetLeagueButtonState(BattleLeagueButton.LeagueState.kOpen);

                    _battleModeIpLogo.spriteName = TableLadderTier.GetLobbyResourceIPIcon((int)tier);
                    _worldText.text = TableLadderTier.GetTierNameString((int)tier);
                    _trophyUIComponent.SetData(GSingleton<StorageUser>.instance.userData.leagueUserData.seasonScore);
                }
                else
                {
                    if (GSingleton<StorageUser>.instance.userData.leagueUserData.isAbleToRequestReward)
                    {
                        _leagueBattleButton.SetLeagueButtonState(BattleLeagueButton.LeagueState.kReward);
                    }
                    else
                    {
                        int limits = TableInitTable.GetLeagueJoinLimit(1);
                        if (GSingleton<StorageUser>.instance.userData.ladderPoint < limits)
                        {
                            _leagueBattleButton.SetLeagueButtonState(BattleLeagueButton.LeagueState.kLimit);
                        }
                        else
                        {
                            _leagueBattleButton.SetLeagueButtonState(BattleLeagueButton.LeagueState.kClose);                            
                            _leagueBattleButton.SetLockButtonLabel(TableUIString.GetUIString(853));
                        }
                    }

                    _battleModeIpLogo.spriteName = string.Empty;
                    _worldText.text = "-";
                    _trophyUIComponent.SetData(-1);
                }
            }
            else
            {
                _battleModeIpLogo.spriteName = TableLadderTier.GetLobbyResourceIPIcon((int)GSingleton<StorageUser>.instance.userData.tier);
                _worldText.text = TableLadderTier.GetTierNameString((int)GSingleton<StorageUser>.instance.userData.tier);
                _trophyUIComponent.SetData(GSingleton<StorageUser>.instance.userData.ladderPoint);
            }
        }

        private void StoryBattleStartButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }
        #endregion

        #region PopUp Call
        /// <summary>
        /// Warns about lost rewards before a battle, showing at most one popup. The first warning
        /// applies when the daily gold count has reached its limit and the reset time has not
        /// passed. The second applies when packs reach the slots, for example 4 packs plus 0 ad
        /// packs against 4 plus 0 ad slots. Each YesNo popup passes battleAction as its Yes
        /// callback, so the battle still starts once confirmed; with no warning it starts at once.
        /// </summary>
        private void CheckForStartBattle(System.Action battleAction)
        {
            if (_shopItemLimitData != null)
            {
                int dailyGoldCount = _shopItemLimitData.count;
                if (dailyGoldCount >= _dailyGoldLimitCount && !GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _dailyGoldResetTime))
                {
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(404), TableUIString.GetUIString(106), TableUIString.GetUIString(311), battleAction);
                    return;
                }
            }

            int boosterPackCount = GSingleton<StorageUser>.instance.GetBoosterPackCount() + GSingleton<StorageUser>.instance.GetAdsSlotBoosterPackCount();
            int maxBoosterPackSlot = MAX_BOOSTER_PACK_SLOT + GSingleton<StorageUser>.instance.GetOpenAdPackSlotCount();
            if (boosterPackCount >= maxBoosterPackSlot)
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(404), TableUIString.GetUIString(105), TableUIString.GetUIString(311), battleAction);
                return;
            }

            battleAction();
        }
        #endregion

        /// <summary>
        /// Plunder is possible when the user meets _battleMode's tier limit, stage data exists, and
        /// every nonzero rarity requirement is met by at least one deck card of that rarity. The
        /// quantity of that card must be at least the paired minimum: with a minimum of 3, a card
        /// holding 2 fails and one holding 3 passes. Zero entries in cardTypeMinLimitList are
        /// skipped, and cardMinLimitList is read at the same index.
        /// </summary>
        private bool PlunderBattlePossibleCheck()
        {
            LadderTier currentTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(_battleMode);
            if (GSingleton<StorageUser>.instance.userData.tier < currentTierLimit)
            {
                return false;
            }

            if (_plunderBattleData == null)
            {
                return false;
            }

            OutGameDeckData currentDeckData = GSingleton<StorageUser>.instance.userData.privateUserData.currentDeckData;
            List<CardData> deckCardList = new List<CardData>(currentDeckData.cardUnitNoList.Count);
            for (int idx = 0; idx < currentDeckData.cardUnitNoList.Count; ++idx)
            {
                deckCardList.Add(GSingleton<StorageUser>.instance.GetCardData(currentDeckData.cardUnitNoList[idx]));
            }

            for (int idx = 0; idx < _plunderBattleData.cardTypeMinLimitList.Count; ++idx)
            {
                if ((int)_plunderBattleData.cardTypeMinLimitList[idx] == 0)
                {
                    continue;
                }

                var limitRarity = _plunderBattleData.cardTypeMinLimitList[idx];
                var limitCount = _plunderBattleData.cardMinLimitList[idx];
                int foundIndex = deckCardList.FindIndex((CardData cardData) =>
                {
                    return cardData.cardTableData.rarity == limitRarity && !(cardData.quantity < limitCount);
                });

                if (foundIndex == -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Speech bubbles pause while the page is open. Its close callback restarts them and reruns
        /// SetBoosterPackState, so packs opened on the page update the button animation.
        /// </summary>
        private void OpenBoosterPage()
        {
            SpeechBubbleOnOff(false);

            _boosterPackPage.OpenPage();
            _boosterPackPage.SetCloseAfterFunc(()=>
            {
                SpeechBubbleOnOff(true);

                StopCoroutine("SetBoosterPackState");
                StartCoroutine("SetBoosterPackState");
            });
        }

        /// <summary>
        /// Showing is immediate. Hiding happens only when the panel is active in the hierarchy: UI
        /// events are blocked, the tween plays in reverse, and its one-time finish action unblocks
        /// events and deactivates the panel. An already inactive panel is left untouched.
        /// </summary>
        private void BattleModeParentSetActive(bool isActive)
        {
            if (isActive)
            {
                _battleModeParent.SetActive(true);
            }
            else
            {
                if (!isActive && _battleModeParent.activeInHierarchy)
                {
                    _battleModeParentPlayTweenWhenEnable.SetTweenFinishedAction(() =>
                    {
                        MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.None);
                        _battleModeParent.SetActive(false);
                    }, PlayTweenWhenEnable.TweenFinishedActionType.kOnce);

                    MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.None);
                    _battleModeParentPlayTweenWhenEnable.PlayReverse();
                }                
            }
        }

        #region Plunder Battle Exception
        /// <summary>
        /// Runs when the plunder timer ends. After the server returns the contents state, the
        /// plunder event is re-read and the flag is forced false, so BattlePageOpen opens the page
        /// freshly populated.
        /// </summary>
        private void RefreshBattlePageUIForEvents()
        {
            GSingleton<GameInfoNetManager>.instance.RequestContentsState(() =>
            {
                _plunderData = GSingleton<StorageEvent>.instance.plunderContents.GetCurrentPlunderBattleMode();                

                _isOpenBattleMode = false;
                BattlePageOpen();
            });            
        }
        #endregion

        private void BattlePageOpen()
        {
            // Each call flips the page. Chat is hidden and speech bubbles stop while it is open,
            // and both return when it closes. Only opening reruns the mode setup below; closing
            // leaves _battleMode and _plunderBattleData as they were.
            _isOpenBattleMode = !_isOpenBattleMode;

            MonoSingleton<ChattingView>.instance.SetChattingUIActive(!_isOpenBattleMode);
            BattleModeParentSetActive(_isOpenBattleMode);

            SpeechBubbleOnOff(!_isOpenBattleMode);

            // The ladder and league switch is offered only above the Prologue tier.
            if (GSingleton<StorageUser>.instance.userData.tier > LadderTier.Prologue)
            {
                _leagueChangeButton.gameObject.SetActive(true);
            }
            else
            {
                _leagueChangeButton.gameObject.SetActive(false);
            }


            if (_isOpenBattleMode)
            {
                SetLeagueMode(_isLeagueMode);

                LadderTier userTier = GSingleton<StorageUser>.instance.userData.tier;
                // PlunderNormal is the default used for the tier limit check when no plunder event
                // is active.
                BattleModeType currentPlunderMode = BattleModeType.PlunderNormal;
                bool isActivePlunderMode = false;
                #region Check _plunderData
                // Plunder counts as active only when an event exists and the user's tier has stage
                // settings greater than zero for all three difficulties, even though only the
                // event's own difficulty is used.
                if (_plunderData != null && 
                    TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier) > 0 &&
                    TableStage.GetPlunderHardSetting((int)GSingleton<StorageUser>.instance.userData.tier) > 0 &&
                    TableStage.GetPlunderHellSetting((int)GSingleton<StorageUser>.instance.userData.tier) > 0)
                {
                    isActivePlunderMode = true;
                    _battleMode = GSingleton<StorageEvent>.instance.GetPlunderBattleModeType(_plunderData.eventType);
                    // Saving the event's start time under a per-user key is what clears the battle
                    // new mark, because SetBattleNewIcon compares the same key with the event
                    // start.
                    QUADABEX.PJPlayerPrefs.SetString(QUADABEX.PJConst.PLUNDER_BATTLE_START_TIME + GSingleton<StorageUser>.instance.userNo.ToString(), _plunderData.startTime.ToString());
                    switch (_battleMode)
                    {
                        case BattleModeType.PlunderNormal:
                            _plunderBattleData = TableStageControl.GetData(TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier));                            
                            break;
                        case BattleModeType.PlunderHard:
                            _plunderBattleData = TableStageControl.GetData(TableStage.GetPlunderHardSetting((int)GSingleton<StorageUser>.instance.userData.tier));                            
                            break;
                        case BattleModeType.PlunderHell:
                            _plunderBattleData = TableStageControl.GetData(TableStage.GetPlunderHellSetting((int)GSingleton<StorageUser>.instance.userData.tier));                            
                            break;
                    }
                    currentPlunderMode = _battleMode;
                    _plunderBattleButton.SetEventData(_plunderData, _plunderBattleData);
                }
                else
                {
                    isActivePlunderMode = false;
                    _battleMode = BattleModeType.NONE;
                    _plunderBattleData = null;
                }
                #endregion

                TableCustomDataManager.BattleModeStageData tableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData);
                LadderTier plunderBattleTierLimit = tableData.GetBattleModeTierLimit(currentPlunderMode);                
                bool isPlunderTierLimit = userTier < plunderBattleTierLimit;
                LadderTier practiceBattleTierLimit = tableData.GetBattleModeTierLimit(BattleModeType.Training);
                bool isTrainingTierLimit = userTier < practiceBattleTierLimit;

                int tutorialStep = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
                int tutorialBasePoint = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section15);
                // Before the Section15 start step, plunder and practice are greyed out and
                // _battleMode is set to NONE, so the plunder speech bubbles and checks are
                // inactive.
                if (tutorialStep < tutorialBasePoint)
                {
                    _plunderBattleButton.SetModeEnable(false);
                    _practiceBattleButton.SetModeEnable(false);
                    _battleMode = BattleModeType.NONE;
                }
                else
                {
                    _plunderBattleButton.SetModeEnable(isActivePlunderMode && !isPlunderTierLimit);
                    _practiceBattleButton.SetModeEnable(!isTrainingTierLimit);
                }

                _battleNewMark.SetActive(false);

                // The lock overlay and its label come from the first applicable reason: a tier
                // limit uses strings 738 and 953, and an inactive event uses 853 and 854. When
                // neither applies, the label is set to empty and the previous toast text is kept,
                // which matters only while the button is locked.
                _plunderBattleButton.SetLock(isPlunderTierLimit || !isActivePlunderMode);

                string descString = string.Empty;
                if(isPlunderTierLimit)
                {
                    descString = string.Format(TableUIString.GetUIString(738), FENNODEXUtil.GetTierName(plunderBattleTierLimit));
                    _plunderLockMessage = TableUIString.GetUIString(953);
                }
                else if(!isActivePlunderMode)
                {
                    descString = TableUIString.GetUIString(853);
                    _plunderLockMessage = TableUIString.GetUIString(854);
                }
                _plunderBattleButton.SetLockButtonLabel(descString);

                _plunderBattleButton.SetTimerUIActive(!isPlunderTierLimit && isActivePlunderMode);
                _plunderBattleButton.SetDifficultyUIActive(!isPlunderTierLimit && isActivePlunderMode);

                _practiceBattleButton.SetLock(isTrainingTierLimit);
                _practiceBattleButton.SetLockButtonLabel(string.Format(TableUIString.GetUIString(1093), FENNODEXUtil.GetTierName(practiceBattleTierLimit)));
            }
        }

        #region Booster Pack State
        /// <summary>
        /// Resets all five booster button objects, then, if the last battle awarded a pack, plays
        /// the battle-get object and then the complete object for 0.4 s each. Finally it shows
        /// either the HasOpenAction or the Empty object depending on HasBoosterPackOpenCheck. The
        /// battle-get flag is only read here.
        /// </summary>
        IEnumerator SetBoosterPackState()
        {
            #region Booster Pack Action Set
            using (Dictionary<BoosterPackBtnActionPart, GameObject>.Enumerator itr = _boosterPackActionObtList.GetEnumerator())
            {
                while (itr.MoveNext())
                {
                    itr.Current.Value.SetActive(false);
                }
            }

            if (GSingleton<StorageUser>.instance.isBoosterPackBattleGet)
            {              
                _boosterPackActionObtList[BoosterPackBtnActionPart.BattleGetAction].SetActive(true);
                yield return QUADABEX.YieldUtil.GetWaitForSeconds(BOOSTER_PACK_BATTLE_GET_ACTION_TIME);
                _boosterPackActionObtList[BoosterPackBtnActionPart.BattleGetAction].SetActive(false);
                
                _boosterPackActionObtList[BoosterPackBtnActionPart.GetCompleteAction].SetActive(true);
                yield return QUADABEX.YieldUtil.GetWaitForSeconds(BOOSTER_PACK_GET_COMPLETE_ACTION_TIME);
                _boosterPackActionObtList[BoosterPackBtnActionPart.GetCompleteAction].SetActive(false);
            }

            
            bool hasBoosterPackOpen = HasBoosterPackOpenCheck();            
            _boosterPackActionObtList[BoosterPackBtnActionPart.Empty].SetActive(!hasBoosterPackOpen);
            _boosterPackActionObtList[BoosterPackBtnActionPart.HasOpenAction].SetActive(hasBoosterPackOpen);
            #endregion            
        }

        /// <summary>
        /// Returns true at the first of seven checks that passes. The last check is negated, so it
        /// also returns true when no booster pack is unlocked.
        /// </summary>
        private bool HasBoosterPackOpenCheck()
        {
            if (GSingleton<StorageUser>.instance.HasOpenFreeBoosterPack()) //무료 훨씬 작은 팩 카드가 갈 수 있는지 체크
            {
                return true;
            }
            if (GSingleton<StorageUser>.instance.HasOpenFreeHugeBoosterPack()) //무료 훨씬 큰 팩 카드가 갈 수 있는지 체크
            {
                return true;
            }
            if (GSingleton<StorageUser>.instance.HasOpenTileBoosterPack()) //타일카드가 갈 수 있는지 체크
            {
                return true;
            }
            if (GSingleton<StorageUser>.instance.HasAbleToShowAd()) //광고 카드팩이 열려있는지 체크
            {
                return true;
            }
            if (GSingleton<StorageUser>.instance.HasOpenAdsBoosterPack())
            {
                return true;
            }
            if (GSingleton<StorageUser>.instance.HasOpenBoosterPack()) //이미 있는 카드팩이 갈 수 있는지 체크
            {
                return true;
            }
            if (!GSingleton<StorageUser>.instance.HasUnlockedBoosterPack()) //잠긴 카드팩이 있으면 갈 수 있는지 체크
            {
                return true;
            }

            return false;
        }
        #endregion

        #region New Mark Control
        /// <summary>
        /// Each argument must be a key of _topRightMenuNewMarkObjectDictionary; the mark is set to
        /// the result of CheckTopRightMenuNewIcon.
        /// </summary>
        private void SetTopRightMenuNewIcon(params TopRight[] param)
        {
            for (int idx = 0; idx < param.Length; ++idx)
            {
                _topRightMenuNewMarkObjectDictionary[param[idx]].SetActive(CheckTopRightMenuNewIcon(param[idx]));
            }              
        }

        /// <summary>
        /// Only the watch game and event quest menus have rules here; any other menu returns false.
        /// The event quest mark appears when any of the event quest, event daily or event
        /// achievement types has a claimable reward.
        /// </summary>
        private bool CheckTopRightMenuNewIcon(TopRight menu)
        {
            bool menuNewIconCheck = false;
            switch (menu)
            {
                case TopRight.kWatchGameButton:
                    menuNewIconCheck = GSingleton<StorageReplay>.instance.isNewRecord;
                    break;

                case TopRight.kEventQuestButton:
                    menuNewIconCheck = GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType(QuestType.EventQuest)
                        || GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType(QuestType.EventDaily)
                        || GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType(QuestType.EventAchievement);
                    break;                
            }

            return menuNewIconCheck;
        }

        private void SetBottomMenuNewIcon(params Bottom[] param)
        {
            // The special shop mark is reset first because the shop case below may turn it on and
            // return false, which hides the normal shop mark in its place.
            _shopTempNewSpecialMark.SetActive(false);

            for (int idx = 0; idx < param.Length; ++idx)
            {
                _bottomMenuNewMarkObjectDictionary[param[idx]].SetActive(CheckBottomMenuNewIcon(param[idx]));
            }
        }

        /// <summary>
        /// Decides one bottom menu badge from local and server state.
        /// </summary>
        private bool CheckBottomMenuNewIcon(Bottom menu)
        {
            bool menuNewIconCheck = false;
            switch (menu)
            {
                case Bottom.kDeckSettingButton:
                    //#. Card Upgrade Check
                    //Condition - 1. Gold가 충분한 상태
                    //          - 2. 동일한 카드 2장 이상 보유
                    menuNewIconCheck = GSingleton<StorageUser>.instance.HasUpgradePossibleCard();                  
                    if (!menuNewIconCheck)
                    {
                        //#. 획득한 카드 목록
                        //Condition - 1. 덱 설정에서 새롭게 획득한 카드 확인
                        menuNewIconCheck = (PJPlayerPrefs.GetList(PJConst.NEW_CARD_LIST + GSingleton<StorageUser>.instance.userNo.ToString())).Count > 0;
                    }
                    
                    if (!menuNewIconCheck)
                    {
                        //#. 획득한 특수 카드 목록
                        //Condition - 1. 덱 설정에서 새롭게 획득한 특수 카드 확인
                        menuNewIconCheck = (PJPlayerPrefs.GetList(PJConst.NEW_SPECIAL_LIST + GSingleton<StorageUser>.instance.userNo.ToString())).Count > 0;
                    }
                    break;
                    
                case Bottom.kKingdomButton:
                    //#. 왕국 보상 - 시즌 보상
                    //Condition - 1. 신규 시즌
                    //          - 2. 왕국 존재 여부
                    //          - 3. 보상 받았는지 여부
                    if (GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() > 0)
                    {
                        // The saved season is stored as a string defaulting to "0", and
                        // Convert.ToUInt64 throws on a non-numeric value. When no season schedule
                        // exists, the flag stays false and the battle reward check decides.
                        ulong savedSeason = Convert.ToUInt64(PJPlayerPrefs.GetString(PJConst.KINGDOM_SEASON + GSingleton<StorageUser>.instance.userNo.ToString(), "0"));
                        KingdomScheduleData season = GSingleton<KingdomDataPoolManager>.instance.GetKingdomScheduleData(KingdomBattleScheduleType.Season);
                        if (season != null)
                        {
                            menuNewIconCheck = (savedSeason == season.no) ? false : true;
                        }                        
                            
                        if(!menuNewIconCheck)
                        {
                            KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
                            menuNewIconCheck = GSingleton<KingdomDataPoolManager>.instance.IsReceivAbleKingdomBattleReward(kingdomData.kingdomNo, GSingleton<StorageUser>.instance.userNo, kingdomData.kingdomCreatedTime);
                        }
                    }
                    break;
                    
                case Bottom.kQuestButton:
                    //#. Achievements
                    //Condition - 1. 달성된 업적중 보상받지 않은 업적 존재 유무 확인
                    menuNewIconCheck = GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType(QuestType.Achievement);
                    break;

                case Bottom.kShopButton:
                    //100판 이상한 상점 관련 처리
                    if (GSingleton<StorageShop>.instance.isNewSpecialItemPackExposed)
                    {
                        _shopTempNewSpecialMark.SetActive(true);
                        return false;
                    }

                    //Condition - 1. 광고 무료 카드팩 가능 여부
                    bool abilitityToReset = false;
                    // The shop mark shows when the ad card reset is available and ads are not
                    // locked. Otherwise it shows when the stored entry day of the month differs
                    // from today's server day, so an unvisited shop lights up once per day.
                    if (!ShopView.IsAdLock())
                    {
                        DateTime paidDateTime = DateTime.UtcNow;
                        bool SoldOutCheck = false;

                        abilitityToReset = ShopView.IsAbleUI(PJConst.ADS_CARD_RESET_TABLE_NO, out SoldOutCheck, out paidDateTime);
                    }
                    menuNewIconCheck = abilitityToReset;

                    if (!menuNewIconCheck)
                    {
                        //#. 일일 상점 입장 체크
                        int lastShopEntranceYear = PJPlayerPrefs.GetInt(PJConst.SHOP_ENTRANCE_DAY + GSingleton<StorageUser>.instance.userNo.ToString(), 0);
                        menuNewIconCheck = !(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).Day == lastShopEntranceYear);
                    }
                    break;
            }

            return menuNewIconCheck;
        }
        #endregion

        #region Battle Page Set New Icon
        /// <summary>
        /// The battle mark shows only while a plunder event exists, the user meets its mode's tier
        /// limit, and the start time saved by BattlePageOpen differs from the event's start. The
        /// saved value defaults to "0", so an event never viewed lights it.
        /// </summary>
        private void SetBattleNewIcon()
        {
            bool battleNewIconCheck = false;
            if (_plunderData != null)
            {
                TableCustomDataManager.BattleModeStageData tableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData);

                QUADABEX.BattleModeType currentPlunderMode = GSingleton<StorageEvent>.instance.GetPlunderBattleModeType(_plunderData.eventType);
                LadderTier plunderBattleTierLimit = tableData.GetBattleModeTierLimit(currentPlunderMode);
                bool isPlunderTierLimit = GSingleton<StorageUser>.instance.userData.tier < plunderBattleTierLimit;

                if (!isPlunderTierLimit)
                {
                    double openedBattlePlunderTime = Convert.ToDouble(PJPlayerPrefs.GetString(PJConst.PLUNDER_BATTLE_START_TIME + GSingleton<StorageUser>.instance.userNo.ToString(), "0"));
                    battleNewIconCheck = (openedBattlePlunderTime == _plunderData.startTime) ? false : true;
                }
            }                

            _battleNewMark.SetActive(battleNewIconCheck);
        }
        #endregion

        #region Speech Bubble Control
        /// <summary>
        /// Turning off stops both bubble coroutines by name and hides the bubbles; turning on
        /// rebuilds the whole list through SetWaitSpeechBubble.
        /// </summary>
        private void SpeechBubbleOnOff(bool isOn)
        {
            if (!isOn)
            {
                StopCoroutine("WaitSpeechBubbleSequence");
                StopCoroutine("SpecificSpeechBubbleSequence");

                _jakeSpeech.gameObject.SetActive(false);
                _finnSpeech.gameObject.SetActive(false);
            }
            else
            {
                SetWaitSpeechBubble();
            }
        }

        /// <summary>
        /// Entries whose speechBubbleTierLimit is above the user's tier are dropped.
        /// </summary>
        private void AddWaitSpeechBubbleList(TableContentsExplanationData tableData)
        {
            if (GSingleton<StorageUser>.instance.userData.tier < tableData.speechBubbleTierLimit)
            {
                return;
            }

            _waitSpeechBubbleList.Add(tableData);
        }

        /// <summary>
        /// Rebuilds the rotation. An open battle page adds Battle3 and Battle4. A closed page adds
        /// one plunder entry chosen by _battleMode and PlunderBattlePossibleCheck, and no entry for
        /// other modes. Then every Wait-type row of the table is added and the list is sorted by
        /// flow. List.Sort is not stable, so entries with equal flow may appear in any order. An
        /// empty list starts no coroutine, so WaitSpeechBubbleSequence never indexes an empty list.
        /// </summary>
        private void SetWaitSpeechBubble()
        {
            StopCoroutine("WaitSpeechBubbleSequence");
            StopCoroutine("SpecificSpeechBubbleSequence");

            _waitSpeechBubbleList.Clear();

            
            if (_isOpenBattleMode)
            {
                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle3));
                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle4));                
            }
            else
            {
                bool possible = PlunderBattlePossibleCheck();

                switch (_battleMode)
                {
                    case BattleModeType.PlunderNormal:
                        {
                            if (possible)
                            {
                                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle5));                                
                            }
                            else
                            {
                                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle6));                                
                            }
                        }
                        break;

                    case BattleModeType.PlunderHard:
                        {
                            if (possible)
                            {
                                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle7));                                
                            }
                            else
                            {
                                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle8));                                
                            }
                        }
                        break;

                    case BattleModeType.PlunderHell:
                        {
                            if (possible)
                            {
                                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle9));                                
                            }
                            else
                            {
                                AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData((int)ContentsExplanationData.Battle10));                                
                            }
                        }
                        break;
                }
            }

            using (Dictionary<int, QUADABEX.TableContentsExplanationData>.Enumerator itr = QUADABEX.TableContentsExplanation.GetSheet().GetEnumerator())
            {
                while(itr.MoveNext())
                {
                    if(itr.Current.Value.speechBubbleOnType == SpeechBubbleImgOnType.Wait)
                    {
                        AddWaitSpeechBubbleList(itr.Current.Value);
                    }
                }
            }

            _waitSpeechBubbleList.Sort((TableContentsExplanationData a, TableContentsExplanationData b)=> {
                return a.speechBubbleImgFlow.CompareTo(b.speechBubbleImgFlow);
            });

            _waitSpeechDataIdx = 0;

            if (_waitSpeechBubbleList.Count > 0)
            {
                StartCoroutine("WaitSpeechBubbleSequence");
            }
        }

        /// <summary>
        /// Shows the entry at _waitSpeechDataIdx unless its condition says skip. The special offer
        /// bubble needs a buyable pack, the booster-full bubble needs at least 4 packs, both
        /// achievement conditions always skip, and plunder bubbles need the event in READY or
        /// PROGRESS and fill the string's placeholder with the time left to start or end. Only the
        /// first element of each list is used.
        /// </summary>
        private IEnumerator WaitSpeechBubbleSequence()
        {
            _finnSpeech.gameObject.SetActive(false);
            _jakeSpeech.gameObject.SetActive(false);

            QUADABEX.TableContentsExplanationData speechData = _waitSpeechBubbleList[_waitSpeechDataIdx];
            bool isNext = false;
            string additionalData = string.Empty;
            //#. Speech Bubble Check
            //Condition - 1. Check condition for display speech bubble
            switch (speechData.speechBubbleImgCondition)
            {
                case SpeechBubbleImgConditionType.LobbyWaitingSpecialOffer:                    
                    isNext = !GSingleton<StorageShop>.instance.HasCanBuySpecialItemPack();
                    break;

                case SpeechBubbleImgConditionType.LobbyWaitingAchievement:
                    isNext = true;
                    break;

                case SpeechBubbleImgConditionType.LobbyWaitingBoosterFull:                    
                    isNext = GSingleton<StorageUser>.instance.GetBoosterPackCount() < MAX_BOOSTER_PACK_SLOT;
                    break;

                case SpeechBubbleImgConditionType.LobbyWaitingAchievementNotReward:
                    isNext = true;
                    break;

                case SpeechBubbleImgConditionType.PlunderModeNormalStart:
                case SpeechBubbleImgConditionType.PlunderModeHardStart:
                case SpeechBubbleImgConditionType.PlunderModeHellStart:
                    double serverTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
                    if (_plunderData.CurrentEventState(serverTime) == EventState.READY)
                    {
                        TimeSpan remainTimeSpan = (Util.ConvertUnixTimeToDateTime(_plunderData.startTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
                        additionalData = FENNODEXUtil.GetDisplayTimeString(remainTimeSpan);
                    }
                    else
                    {
                        isNext = true;
                    }

                    break;

                case SpeechBubbleImgConditionType.PlunderModeNormalProgress:
                case SpeechBubbleImgConditionType.PlunderModeHardProgress:
                case SpeechBubbleImgConditionType.PlunderModeHellProgress:
                    double serverTime2 = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
                    if (_plunderData.CurrentEventState(serverTime2) == EventState.PROGRESS)
                    {
                        TimeSpan remainTimeSpan = (Util.ConvertUnixTimeToDateTime(_plunderData.endTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
                        additionalData = FENNODEXUtil.GetDisplayTimeString(remainTimeSpan);
                    }
                    else
                    {
                        isNext = true;
                    }
                    break;
            }

            if (!isNext)
            {
                // The bubble appears after speechBubbleImgPlayTimeList[0] seconds and stays for
                // speechBubbleImgExposureList[0] more, checked in 0.1 s ticks. With 1 and 3 the
                // loop runs about 40 ticks and shows the text near the tenth; adding 0.1 as a
                // float can push the show by one tick.
                float finnPlayTime = speechData.speechBubbleImgPlayTimeList[0] + speechData.speechBubbleImgExposureList[0];                

                float totalPlayTime = finnPlayTime;
                float playTime = 0;
                float updateTick = 0.1f;

                bool finnIsOn = false;
                while (totalPlayTime > playTime)
                {
                    if (speechData.speechBubbleImgTypeList[0] == QUADABEX.SpeechBubbleImgType.SpeechBubbleImg
                        && playTime >= speechData.speechBubbleImgPlayTimeList[0]
                        && finnIsOn == false)
                    {
                        string preParseString = speechData.speechBubbleImgStringList[0];

                        if (!string.IsNullOrEmpty(additionalData))
                        {
                            _finnSpeech.text = string.Format(preParseString, additionalData);
                        }
                        else
                        {
                            _finnSpeech.text = preParseString;
                        }

                        _finnSpeech.transform.localPosition = new Vector3(speechData.speechBubbleImgXLocationList[0], speechData.speechBubbleImgYLocationList[0], 0);
                        _finnSpeech.gameObject.SetActive(true);
                        finnIsOn = true;
                    }

                    playTime = playTime + updateTick;

                    yield return new WaitForSeconds(updateTick);
                }
            }
            _finnSpeech.gameObject.SetActive(false);
            _jakeSpeech.gameObject.SetActive(false);

            // After the last entry the index wraps to 0 and the rotation pauses for the
            // re-exposure time from init table key 1. The coroutine restarts itself by name so
            // StopCoroutine("WaitSpeechBubbleSequence") can end the chain.
            ++_waitSpeechDataIdx;
            if (_waitSpeechDataIdx >= _waitSpeechBubbleList.Count)
            {
                _waitSpeechDataIdx = 0;
                yield return new WaitForSeconds(QUADABEX.TableInitTable.GetSpeechBubbleImgReExposure(1));
            }
            StartCoroutine("WaitSpeechBubbleSequence");
        }

        /// <summary>
        /// Shows the single entry numbered _specificSpeechDataNo with the same delay and exposure
        /// timing, but with no condition, placeholder or position. It then clears the number,
        /// advances the wait rotation index, and hands control back to WaitSpeechBubbleSequence.
        /// </summary>
        private IEnumerator SpecificSpeechBubbleSequence()
        {
            _finnSpeech.gameObject.SetActive(false);
            _jakeSpeech.gameObject.SetActive(false);

            QUADABEX.TableContentsExplanationData speechData = QUADABEX.TableContentsExplanation.GetData(_specificSpeechDataNo);

            float finnPlayTime = speechData.speechBubbleImgPlayTimeList[0] + speechData.speechBubbleImgExposureList[0];            

            float totalPlayTime = finnPlayTime;
            float playTime = 0;
            float updateTick = 0.1f;            

            bool finnIsOn = false;            
            while (totalPlayTime > playTime)
            {
                if (speechData.speechBubbleImgTypeList[0] == QUADABEX.SpeechBubbleImgType.SpeechBubbleImg
                    && playTime >= speechData.speechBubbleImgPlayTimeList[0]
                    && finnIsOn == false)
                {
                    _finnSpeech.text = speechData.speechBubbleImgStringList[0];
                    _finnSpeech.gameObject.SetActive(true);
                    finnIsOn = true;
                }
                
                playTime = playTime + updateTick;

                yield return new WaitForSeconds(updateTick);
            }
            _specificSpeechDataNo = -1;

            _finnSpeech.gameObject.SetActive(false);
            _jakeSpeech.gameObject.SetActive(false);

            ++_waitSpeechDataIdx;
            if (_waitSpeechDataIdx >= _waitSpeechBubbleList.Count)
            {
                _waitSpeechDataIdx = 0;

                yield return new WaitForSeconds(QUADABEX.TableInitTable.GetSpeechBubbleImgReExposure(1));
            }
            StartCoroutine("WaitSpeechBubbleSequence");
        }
        #endregion
    }
}
