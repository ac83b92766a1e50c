/*
 * Runs the startup screen from the asset bundle check to the first real scene. Start asks the
 * server for the bundle URL, and ResponseBundleVersion starts the asset bundle loader. The
 * loader's success callback calls SettingDatas, which clears cached data, reapplies the language
 * and requests the player's info. That reply either restarts an interrupted PVP game or calls
 * CheckTutorial, which picks the tutorial battle or the lobby and goes through the synopsis scene
 * on a player's first pass. Update polls the loader's download info every frame to drive the
 * progress bar.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;


namespace FENNODEX
{
	public class StartUpView : StartUpUIBase
	{
		#region Enums parts
		/// <summary>
		/// Values are keys into the dictionary TREE.GetChildList returns, so each must match an
		/// existing child's key or the indexer in OnInitialize throws KeyNotFoundException.
		/// </summary>
		enum Parts
		{
			kLoadingImageChangerComponent = 0,
			kWaitCheckDownloadFileSize 		= 1,
			kDownloadAllow 					= 2,
			kDownloadProgress 				= 10,
			kTutorialSkip 					= 100

		};
		enum DownloadAllowParts
		{
			kDownloadFileSizeLabel = 1,
			kButtons               = 100
		};
		enum DownloadAllowButtons
		{
			kOkButton = 1,
			kCancelButton = 2
		};
		
		enum DownloadProgressParts
		{
			kSlider = 1,
			kLabel,
			kDownloadAlertObject
		};
		
		enum TutorialSkipParts
		{
			kProceedButton = 1,
			kSkipButton,
			kEditorInput = 10
		};

		/// <summary>
		/// Same key LogoView writes, so SettingDatas rereads the language chosen on the logo
		/// screen.
		/// </summary>
		private const string LANGUAGE_KEY = "LANGUAGE";
		/// <summary>
		/// Appended to the user number, e.g. user 1234 gives "1234_SYNOPSIS"; SynopsisView builds
		/// the same key to mark the synopsis as seen.
		/// </summary>
		private const string SYNOPSIS_POSTFIX = "_SYNOPSIS";
		#endregion
		
		
		#region Charatcer Setting
		LoadingImageChangerComponent _loadingImageChangerComponent;
		GameObject _waitCheckDownloadFileSizeObject;
		#endregion

		#region Download Progress Setting
		GameObject _downloadAllowParent;
		UILabel    _downloadAllowFileSizeLabel;
		GameObject _downloadProgressParent;

		UISlider _downloadProgressSlider;
		UILabel _downloadProgressLabel;
		GameObject _downloadAlertObject;

		GameObject _tutorialSkipParent;
		UIInput _tutorialSkipEditorInput;

		System.Action _downloadAllowOkButtonAction;
		#endregion
		
		#region Initialize Method
		protected override void OnInitialize()
		{
			// Parts are looked up by integer key, then their children by key again; the OK and
			// Cancel buttons sit one level deeper, under the kButtons child of the download-allow
			// parent.
			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(this.gameObject);
			
			_loadingImageChangerComponent = parts[(int)Parts.kLoadingImageChangerComponent].GetComponent<LoadingImageChangerComponent>();
			_loadingImageChangerComponent.Initialize(true);
			_waitCheckDownloadFileSizeObject = parts[(int)Parts.kWaitCheckDownloadFileSize];

			_downloadAllowParent     = parts[(int)Parts.kDownloadAllow];
			_downloadProgressParent  = parts[(int)Parts.kDownloadProgress];
			_tutorialSkipParent      = parts[(int)Parts.kTutorialSkip];

			Dictionary<int, GameObject> childObjects = null;
			GameObject tempObject = null;
			UIButton uiButton = null;
			
			childObjects = TREE.GetChildList<GameObject>(_downloadAllowParent);
			_downloadAllowFileSizeLabel = childObjects[(int)DownloadAllowParts.kDownloadFileSizeLabel].GetComponent<UILabel>();
			tempObject = childObjects[(int)DownloadAllowParts.kButtons];
			childObjects = TREE.GetChildList<GameObject>(tempObject);
			uiButton = childObjects[(int)DownloadAllowButtons.kOkButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, OnClickDownloadAllowOkButton);
			uiButton = childObjects[(int)DownloadAllowButtons.kCancelButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, OnClickDownloadAllowCancelButton);
			
			childObjects = TREE.GetChildList<GameObject>(_downloadProgressParent);
			_downloadProgressSlider = childObjects[(int)DownloadProgressParts.kSlider].GetComponent<UISlider>();
			_downloadProgressLabel = childObjects[(int)DownloadProgressParts.kLabel].GetComponent<UILabel>();
			_downloadAlertObject = childObjects[(int)DownloadProgressParts.kDownloadAlertObject];
			
			childObjects = TREE.GetChildList<GameObject>(_tutorialSkipParent);
			uiButton = childObjects[(int)TutorialSkipParts.kProceedButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, OnClickTutorialProceedButton);
			uiButton = childObjects[(int)TutorialSkipParts.kSkipButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, OnClickTutorialSkipButton);
			_tutorialSkipEditorInput = childObjects[(int)TutorialSkipParts.kEditorInput].GetComponent<UIInput>();

			// Everything starts hidden. ResponseBundleVersion shows the waiting object during the
			// bundle check, and Update shows or hides the progress parent itself, so that parent
			// is not touched here.
			_waitCheckDownloadFileSizeObject.SetActive(false);
			_downloadAllowParent.SetActive( false );
			_tutorialSkipParent.SetActive(false);
			_tutorialSkipEditorInput.gameObject.SetActive(false);
		}
		#endregion


		#region Button Eventes
		void OnClickDownloadAllowOkButton()
		{
			if( _downloadAllowOkButtonAction != null )
				_downloadAllowOkButtonAction.Invoke();

			_downloadAllowParent.SetActive( false );
		}
		void OnClickDownloadAllowCancelButton()
		{
			// Declining the download ends the application; in the Unity editor Application.Quit
			// does nothing.
			Application.Quit();
		}

		void OnClickTutorialProceedButton()
		{
			// Sets the tutorial to begin at the Section1 start table number; CheckTutorial then
			// finds it already at least that value and leaves it unchanged.
			int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( QUADABEX.TutorialSkipType.Section1 );
			QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.SetCurrentTutorialTableNo( tableNo );

			CheckTutorial();
		}
		void OnClickTutorialSkipButton()
		{
			// CheckTutorial passes this same SkipBattleTutorial table number to IsInclusiveValue
			// when choosing between the tutorial battle and the lobby.
			int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( QUADABEX.TutorialSkipType.SkipBattleTutorial );
			
			QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.SetCurrentTutorialTableNo( tableNo );
			
			CheckTutorial();
		}
		#endregion
		
		
		#region Unity Event
		void Start()
		{
			HTTPRequest request = new HTTPRequest( "version/bundle" );
			request.EncodeInt( "osType", (int)PlatformInfoManager.GetCurrentOSType() );
			QUADABEX.NetSingleton<QUADABEX.LoginHTTPHandler_Clone>.instance.SendRequest( request, ResponseBundleVersion );
		}

		void ResponseBundleVersion( HTTPResponse res, params object[] param )
		{
			string assetBundleUrl = res.DecodeStr( "url" );
			// Without a URL nothing can be loaded, so a warning popup is shown whose single button
			// quits the application, and loading stops here.
			if( string.IsNullOrEmpty( assetBundleUrl ) == true ){
				GSingleton< QUADABEX.GlobalMessagePopup >.instance.OpenPopup( QUADABEX.GlobalMessagePopup.PopupType.Yes
				                                                       , QUADABEX.TableUIString.GetUIString( (int)UIString.EtcMessageID.WARNING )
				                                                       , QUADABEX.TableUIString.GetUIString( (int)UIString.EtcMessageID.B16_CHECK_URL_GOOGLEPLAY )
				                                                       , QUADABEX.TableUIString.GetUIString( (int)UIString.ShopMessageID.B04_20 )
				                                                       , () => { Application.Quit(); }, string.Empty, null );
				return;
			}

			// Shown while the loader checks what to download; each of the three callbacks hides it
			// again, and Update also hides it once a download is running.
			_waitCheckDownloadFileSizeObject.SetActive( true );
			// Callbacks in order: success goes on to SettingDatas, failure shows a quit popup, and
			// the third receives the download size plus an action; the URL comes last.
			QUADABEX.MonoSingleton< QUADABEX.AssetBundleLoader >.instance.LoadAssetBundles(
				() => {
				_waitCheckDownloadFileSizeObject.SetActive( false );
				SettingDatas();
			}
			,() => {
				_waitCheckDownloadFileSizeObject.SetActive( false );
				GSingleton< QUADABEX.GlobalMessagePopup >.instance.OpenPopup( QUADABEX.GlobalMessagePopup.PopupType.Yes
				                                                       , QUADABEX.TableUIString.GetUIString( (int)UIString.EtcMessageID.WARNING )
				                                                       , QUADABEX.TableUIString.GetUIString( (int)UIString.EtcMessageID.B16_NOT_NETWORK )
				                                                       , QUADABEX.TableUIString.GetUIString( (int)UIString.ShopMessageID.B04_20 )
				                                                       , () => { Application.Quit(); }, string.Empty, null );
			}
			,( ulong downloadFileSize, System.Action action ) => {
				// The size is not shown to the player: the action runs at once, and then all
				// stored replay battle data files are deleted.
				_waitCheckDownloadFileSizeObject.SetActive( false );
				action();
				GSingleton<StorageReplay>.instance.DeleteAllReplayBattleDataFile();
			}, assetBundleUrl );
		}
		void Update()
		{
			if( _downloadProgressParent == null )
				return;

			QUADABEX.AssetBundleLoader.AssetBundleDownloadInfo info = QUADABEX.MonoSingleton< QUADABEX.AssetBundleLoader >.instance.assetBundleDownloadInfo;
			// When the loader is not downloading, the progress panel is hidden; activeInHierarchy
			// is checked first so SetActive is not called every frame.
			if( info.isDownloadAssetBundle == false ){
				if( _downloadProgressParent.activeInHierarchy == true )
					_downloadProgressParent.SetActive( false );
				return;
			}

			// Once a download runs, the waiting indicator gives way to the progress panel.
			_waitCheckDownloadFileSizeObject.SetActive( false );
			if( _downloadProgressParent.activeInHierarchy == false )
				_downloadProgressParent.SetActive( true );


			// Negative progress is clamped to 0. Example: progress 0.456 on order index 2 of 10
			// sets the slider to 0.456 and the label to "3 / 10 [45.6%]", with the order shown
			// one-based. The alert object appears only once the percentage is above zero.
			float ratio = Mathf.Max(0, info.currentDownloadAssetBundleProgress);
			_downloadProgressSlider.value = ratio;

			float percentage = (ratio*100);
			_downloadAlertObject.SetActive( percentage > 0f );
			_downloadProgressLabel.text = Util.StringFormat( new string[]{ ( info.currnetDownloadAssetBundleOrder + 1 ).ToString(), " / ",info.totalDownloadAssetBundleCount.ToString(), " [", percentage.ToString( "0.0" ), "%]" } );
		}
		#endregion

		void SettingDatas()
		{
			// Captured before the table singletons are cleared below, to serve as the fallback
			// language.
			QUADABEX.LocalizingNations lang = TableSingleton< QUADABEX.StringTableLoader >.instance.localizing;

			// Resets cached tables and the kingdom, league, user, buff, tutorial and shop stores
			// before the player's info is requested below.
			TableSingletonManager.ClearAllTableSingleton();
			TableCustomDataManager.ClearTableCustomDataList();
			GSingleton<KingdomDataPoolManager>.instance.ClearAllData();
			GSingleton<LeagueDataManager>.instance.ClearAllData();
			GSingleton<UserDataPoolManager>.instance.ClearData();
			GSingleton<BuffDataManager>.instance.ClearData();
			QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.ClearData();
			GSingleton<StorageShop>.instance.ClearFlag();
			QUADABEX.MonoSingleton<IAPManager>.instance.ReadyForInitialize();

			int language = PlayerPrefs.GetInt(LANGUAGE_KEY, 0);
			// Only saved values 1 to 3 are kept; anything else, such as the default 0 when no key
			// exists, or 5, falls back to the language captured above.
			if( language <= 0 || language > 3 )
				language = (int) lang;

			TableSingleton< QUADABEX.StringTableLoader >.instance.ChangeLocalizeNation( (QUADABEX.LocalizingNations)language );


			// The reply is applied in order: server time gap, user data, then each optional
			// section only when its key is present.
			GSingleton<GameInfoNetManager>.instance.RequestMyInfo( GSingleton<StorageUser>.instance.key, GSingleton<StorageUser>.instance.userNo, (HTTPResponse res) => {
				string serverTimeString = res.DecodeStr( "serverTime" );
				GSingleton<ServerTimeManager>.instance.SetServerTimeGap( ServerType.kLobby, serverTimeString );

				GSingleton<StorageUser>.instance.SetUserData( res );
				
				Dictionary< string, HTTPResponse > jsonData = res.DecodeDic();
				
				if( jsonData.ContainsKey( "completedTutorial" ) )
					QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.SetTutorialCompleteTableNo( res.DecodeInt( "completedTutorial" ) );
				
				if( jsonData.ContainsKey( "shop" ) )
					GSingleton<StorageShop>.instance.SetShopData( jsonData["shop"], true );

				if( jsonData.ContainsKey( "contents" ) ){
					// jsonData is replaced here by the nested contents dictionary, which is why
					// the shopItemLimits check below decodes the top level of res again.
					jsonData = jsonData["contents"].DecodeDic();
					if( jsonData.ContainsKey( "on" ) )
						GSingleton<StorageEvent>.instance.SetContentsOnData( jsonData["on"] );
					
					if( jsonData.ContainsKey( "events" ) )
						GSingleton<StorageEvent>.instance.SetContentsEventData( jsonData["events"] );
				}

				if( res.DecodeDic().ContainsKey("shopItemLimits") )
				{
					HTTPResponse[] shopItemLimits = res.DecodeArr("shopItemLimits");
					GSingleton<StorageUser>.instance.SetShopItemLimitDataList(shopItemLimits);
				}

				// The same flag goes to both the option controller and the local push manager.
				bool isEnablePush = res.DecodeBool( "enablePush" );
				GSingleton<GameOptionController>.instance.SetPushNotificationEnable( isEnablePush );
				QUADABEX.MonoSingleton<QUADABEX.LocalPushManager>.instance.isLocalPushEnable = isEnablePush;

				// These addresses are read from StorageUser after SetUserData has been given this
				// reply.
				QUADABEX.NetSingleton< MessageServerManager_Clone >.instance.Initialize( GSingleton<StorageUser>.instance.MessageServerAddress );
				QUADABEX.NetSingleton< MatchmakingServerManager_Clone >.instance.Initialize( GSingleton<StorageUser>.instance.MatchmakingServerAddress );

				GSingleton< StorageNotice >.instance.currNoticeNo = res.DecodeInt( "currNoticeNo" );
				GSingleton< StorageNotice >.instance.currPatchNoteNo = res.DecodeInt( "currPatchNoteNo" );
				
				GSingleton<StorageUser>.instance.userData.isOpenLadderMode = res.DecodeBool( "isInLeague" );

                //로직 재시작
                PVPReconnectData reconnectData = PVPReconnectData.ConvertToData(res);
                // ConvertToData returns null unless the reply has isRestart set to true, so this
                // test passes only when a restart was asked for.
                if (reconnectData != null && reconnectData.isRestart)
                {
                    // The handler is added before the game starts; the tutorial and synopsis
                    // routing in the else branch does not run on this path.
                    QUADABEX.MonoSingleton<MatchmakingManager>.instance.AddPVPResponseAction(ProcessReconnectPVPResponse);
                    QUADABEX.MonoSingleton<MatchmakingManager>.instance.StartGame(reconnectData.pvpHost, reconnectData.pvpPort,
                        reconnectData.battleToken, reconnectData.battleModeType, true);
                }
                else
                {
                    CheckTutorial();
                }
			});
		}
        /// <summary>
        /// Handles matchmaking responses while reconnecting. MATCHING_FAILED, or a matching status
        /// of WAIT or CANCEL, sends the player to the lobby; a missing Matching or any other status
        /// does nothing here.
        /// </summary>
        void ProcessReconnectPVPResponse(Response res)
        {
            if (res.Error == ErrorCode.MATCHING_FAILED)
            {
                QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Lobby);
                return;
            }

            if (res.Matching == null)
                return;

            switch (res.Matching.Status)
            {
                case GameStatus.WAIT:
                case GameStatus.CANCEL:
                    {
                        QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Lobby);
                    }
                    break;
            }
        }
		
		#region Private Methods
		/// <summary>
		/// Read-only holder for the reconnect fields of the player-info reply, built by
		/// ConvertToData.
		/// </summary>
		class PVPReconnectData 
		{
            string _pvpHost = string.Empty;
			int _pvpPort = 0;
			ulong _roomIndex = 0;
			string _battleToken = string.Empty;
			QUADABEX.BattleModeType _battleModeType = QUADABEX.BattleModeType.NONE;
			bool _isRestart = false;

			public PVPReconnectData(string pvpHost_, int pvpPort_, ulong roomIndex_, string battleToken_, int battleModeType_, bool isRestart_)
			{
                _pvpHost = pvpHost_;
                _pvpPort = pvpPort_;
                _roomIndex = roomIndex_;
                _battleToken = battleToken_;
				_battleModeType = (QUADABEX.BattleModeType)battleModeType_;
				_isRestart = isRestart_;
            }

            public string pvpHost { get { return _pvpHost; } }
            public int pvpPort { get { return _pvpPort; } }
            public ulong roomIndex { get { return _roomIndex; } }
            public string battleToken { get { return _battleToken; } }
			public QUADABEX.BattleModeType battleModeType { get { return _battleModeType; } }
			public bool isRestart { get { return _isRestart; } }

            /// <summary>
            /// Returns null for a null reply or when isRestart is absent or false. Otherwise each
            /// other field falls back to empty or 0 when its key is missing; for example, isRestart
            /// true with no port key gives pvpPort 0. Keys are checked in the top-level dictionary
            /// and decoded from res at the same level.
            /// </summary>
            public static PVPReconnectData ConvertToData(HTTPResponse res)
            {
                if (res == null)
                    return null;

                Dictionary<string, HTTPResponse> contentsValue = res.DecodeDic();

				bool isRestart = false;
				if( contentsValue.ContainsKey( "isRestart" ) )
				{
					isRestart = res.DecodeBool("isRestart");
				}

                if (!isRestart)
                    return null;


                string pvpHost = string.Empty;
                if (contentsValue.ContainsKey("ipAddr"))
                {
                    pvpHost = res.DecodeStr( "ipAddr" );
                }

                int pvpPort = 0;
                if (contentsValue.ContainsKey("port"))
                {
                    pvpPort = res.DecodeInt( "port" );
                }

                ulong roomIndex = 0;
                if (contentsValue.ContainsKey("roomNo"))
                {
                    roomIndex = res.DecodeUInt64("roomNo");
                }

                string battleToken = string.Empty;
                if (contentsValue.ContainsKey("token"))
                {
					battleToken = res.DecodeStr( "token" );
                }

				// A missing key leaves 0, which the constructor casts to a BattleModeType.
				int battleModeType = 0;
                if (contentsValue.ContainsKey("battleModeType"))
                {
					battleModeType = res.DecodeInt( "battleModeType" );
                }

                PVPReconnectData data = new PVPReconnectData(pvpHost, pvpPort, roomIndex, battleToken, battleModeType, isRestart);

                return data;
            }
        }

		void CheckTutorial()
		{
			_tutorialSkipParent.SetActive(false);

			// Raises the current tutorial table number to at least the Section1 start, e.g. a
			// current 5 against a start of 10 becomes 10, while 12 stays 12.
			int chapter1TableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( QUADABEX.TutorialSkipType.Section1 );
			if( QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.currentTutorialTableNo < chapter1TableNo )
				QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.SetCurrentTutorialTableNo( chapter1TableNo );

			QUADABEX.SceneList	nextScene = QUADABEX.SceneList.None;

			int lobbySkipTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>( TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData ).GetTutorialStartTableNo( QUADABEX.TutorialSkipType.SkipBattleTutorial );
			// A true result selects TutorialBattle mode in the SingleInGame scene; otherwise the
			// next scene is the lobby.
			if( QUADABEX.MonoSingleton<FENNODEX.TutorialProcessInfo>.instance.IsInclusiveValue( lobbySkipTableNo, 0 ) ){
				GSingleton<StorageBattle>.instance.SetBattleModeType( QUADABEX.BattleModeType.TutorialBattle );
				nextScene = QUADABEX.SceneList.SingleInGame;
			}
			else {
				nextScene = QUADABEX.SceneList.Lobby;
			}


			// SynopsisView sets this per-user flag after its fade. Until then, the chosen scene is
			// stored with SynopsisView.SetNextScene and the synopsis plays first.
			string prefsName = GSingleton<StorageUser>.instance.userNo.ToString() + SYNOPSIS_POSTFIX;
			bool isComplete = QUADABEX.PJPlayerPrefs.GetBool(prefsName, false);
			if( isComplete == false ){
				SynopsisView.SetNextScene( nextScene );
				QUADABEX.SceneChanger.ChangeScene( QUADABEX.SceneList.Synopsis );
			}
			else {
				QUADABEX.SceneChanger.ChangeScene( nextScene );
			}
		}
		#endregion
	}
}
