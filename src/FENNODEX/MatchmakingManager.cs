/*
 * Drives the client side of matchmaking. Request methods check that no match is pending and that
 * the matchmaking server manager accepts requests, then forward to it. The pending match lives in
 * one MatchingData instance. Setting it with a real battle mode shows a lazily created waiting
 * prefab and locks the back button, while clearing it hides the prefab, unlocks the button and
 * drops every registered response listener. StartAIGame goes straight to the single-player scene.
 * StartGame connects the PvP handler with ResponseMatching as its callback, which notifies
 * listeners, handles error codes and moves to the multiplayer scene on success or reconnect.
 */
namespace FENNODEX
{
	using UnityEngine;
	using System.Collections.Generic;
    using QUADABEX;
	using Debug = QUADABEX.Debug;

	public class MatchmakingManager : MonoSingleton<MatchmakingManager> {
		private const string MATCHING_PREFAB_PATH = "UIPrefab/MatchingPrefab";

		private MatchingPrefab	_matchingPrefab = null;


		/// <summary>
		/// Snapshot of one pending match. A battle mode of NONE marks it empty, and that is what
		/// ClearData restores.
		/// </summary>
		public class MatchingData
		{
			private BattleModeType				_battleModeType = BattleModeType.NONE;
			private MatchmakingProtocol.Target	_channel		= MatchmakingProtocol.Target.NONE_TG;
			private ulong						_channelRoomIndex;
			private string						_battleToken	= string.Empty;
			private ulong						_sequence;
			private float						_matchingEstimatedTime;

			#region Properties
			public BattleModeType battleModeType
			{
				get
				{
					return _battleModeType;
				}
			}

			public MatchmakingProtocol.Target channel
			{
				get
				{
					return _channel;
				}
			}

			public ulong channelRoomIndex
			{
				get
				{
					return _channelRoomIndex;
				}
			}

			public string battleToken
			{
				get
				{
					return _battleToken;
				}
			}

			public ulong sequence
			{
				get
				{
					return _sequence;
				}
			}

			public float matchingEstimatedTime
			{
				get
				{
					return _matchingEstimatedTime;
				}
			}
			#endregion

			public void SetData( BattleModeType battleModeType_, MatchmakingProtocol.Target channel_, ulong channelRoomIndex_, string battleToken_, ulong sequence_, float matchingEstimatedTime_ )
			{
				_battleModeType			= battleModeType_;
				_channel				= channel_;
				_channelRoomIndex		= channelRoomIndex_;
				_battleToken			= battleToken_;
				_sequence				= sequence_;
				_matchingEstimatedTime	= matchingEstimatedTime_;
			}

			public void ClearData()
			{
				_battleModeType			= BattleModeType.NONE;
				_channel				= MatchmakingProtocol.Target.NONE_TG;
				_channelRoomIndex		= 0;
				_battleToken			= string.Empty;
				_sequence				= 0;
				_matchingEstimatedTime	= 0f;
			}

			/// <summary>
			/// Copies every field except the estimated time, which keeps its current value. A null
			/// source leaves this instance untouched.
			/// </summary>
			public void CopyData( MatchingData matchingData )
			{
				if (matchingData == null)
				{
					return;
				}

				_battleModeType			= matchingData.battleModeType;
				_channel				= matchingData.channel;
				_channelRoomIndex		= matchingData.channelRoomIndex;
				_battleToken			= matchingData.battleToken;
				_sequence				= matchingData.sequence;
			}

			public bool IsUsableData()
			{
				if (_battleModeType == BattleModeType.NONE)
				{
					return false;
				}
				return true;
			}
		}
		private MatchingData _currentMatchingData = new MatchingData();

		private List<System.Action<Protocol.Response>>	_pvpResponseActionList = new List<System.Action<Protocol.Response>>();

		#region Property

		public string GetCurrentMatchingBattleToken()
		{
			return _currentMatchingData.battleToken;
		}

		#endregion


		/// <summary>
		/// Refuses when a usable match is already pending, logging its token, or when the
		/// matchmaking server manager is not ready. Only the second case shows the player a toast
		/// with sound.
		/// </summary>
		private bool IsMatchingRequestAble()
		{
			if (_currentMatchingData.IsUsableData())
			{
				Debug.LogErrorWithAdditionalData("[MatchmakingManager] IsRequestAble, Already has usable matchingdata. Something wrong. UsableData Token= ", _currentMatchingData.battleToken);

				return false;
			}

			if (NetSingleton<MatchmakingServerManager_Clone>.instance.IsRequestAble() == false)
			{
                string errorMessage = TableMainServerError.GetMessage(53004);
                FENNODEXUtil.OnToastMessageAndEffectSound(errorMessage, "Sound/Se/", "failure_sound");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs the general check first, then asks the server manager about this channel. Either
		/// failure stops the request, and the channel failure shows the same toast.
		/// </summary>
		private bool IsMatchingRequestAble( int channel )
		{
			if (IsMatchingRequestAble() == false)
			{ 
				return false;
			}

			if (NetSingleton<MatchmakingServerManager_Clone>.instance.IsRequestAble(channel) == false)
			{
                string errorMessage = TableMainServerError.GetMessage(53004);
                FENNODEXUtil.OnToastMessageAndEffectSound(errorMessage, "Sound/Se/", "failure_sound");
				return false;
			}

			return true;
		}


		public void RequestMatching(BattleModeType battleModeType)
		{
			if (IsMatchingRequestAble() == false)
			{
				return;
			}

			NetSingleton<MatchmakingServerManager_Clone>.instance.RequestMatching(battleModeType);
		}

		public void RequestCustomizeKingdomMatchOpen( BattleModeType battleModeType, MatchmakingProtocol.Target channel, string message = "730" )
		{
			if (IsMatchingRequestAble(((int)channel)) == false)
			{
				return;
			}

			NetSingleton<MatchmakingServerManager_Clone>.instance.RequestCustomizeKingdomMatchOpen(battleModeType, channel, message);
		}

		public void RequestCustomizedKingdomMatchAccept( BattleModeType battleModeType
													  , MatchmakingProtocol.Target channel 
													  , string battleToken , ulong sequence)
		{
			if (IsMatchingRequestAble(((int)channel)) == false)
			{
				return;
			}
			NetSingleton<MatchmakingServerManager_Clone>.instance.RequestCustomizedKingdomMatchAccept(battleModeType, channel, battleToken, sequence);
		}

		public void RequestCustomizeFriendMatchOpen(BattleModeType battleModeType, MatchmakingProtocol.Target channel, LadderTier mapTier, string message = "730")
		{
			if (IsMatchingRequestAble(((int)channel)) == false)
			{
				return;
			}

			NetSingleton<MatchmakingServerManager_Clone>.instance.RequestCustomizeFriendMatchOpen(battleModeType, channel, mapTier, message);
		}

		public void RequestCustomizedFriendMatchAccept( BattleModeType battleModeType
													  , MatchmakingProtocol.Target channel 
													  , string battleToken, ulong sequence)
		{
			if (IsMatchingRequestAble(((int)channel)) == false)
			{
				return;
			}
			NetSingleton<MatchmakingServerManager_Clone>.instance.RequestCustomizedFriendMatchAccept(battleModeType, channel, battleToken, sequence);
		}

		public bool RequestCurrentMatchingCancel()
		{
			if ( NetSingleton<MatchmakingServerManager_Clone>.instance.IsRequestAble() == false )
			{
				return false;
			}

			// Only sends the cancel for the pending match and returns the server manager's answer.
			// Local data is not cleared here, so each caller decides whether to clear when this
			// returns true.
			return NetSingleton<MatchmakingServerManager_Clone>.instance.RequestMatchingCancel(	_currentMatchingData.battleModeType,
																			_currentMatchingData.channel,
																			_currentMatchingData.battleToken,
																			_currentMatchingData.sequence );
		}


		#region Sub Confirm Panel

		/// <summary>
		/// Any mode other than NONE makes the data usable, so UpdateMatchingPrefab then creates or
		/// shows the waiting prefab with the new values.
		/// </summary>
		public void SetCurrentMatchingData( BattleModeType battleModeType_, MatchmakingProtocol.Target channel_, ulong channelRoomIndex_, string battleToken_, ulong sequence_, float matchingEstimatedTime_ = 0f )
		{
			_currentMatchingData.SetData( battleModeType_, channel_, channelRoomIndex_, battleToken_, sequence_, matchingEstimatedTime_ );
			UpdateMatchingPrefab();
		}

		private void ClearCurrentMatchingData()
		{
			// Order matters: the data is emptied first so that UpdateMatchingPrefab hides the
			// prefab and releases the back-button lock. Only then are the listeners registered for
			// this match dropped.
			_currentMatchingData.ClearData();
			UpdateMatchingPrefab();
			ClearPVPResponseAction();
		}

		public void CurrentMatchingCancel()
		{
			ClearCurrentMatchingData();
		}

		#endregion
		#region PvpResponseAction
		public void AddPVPResponseAction( System.Action<Protocol.Response> action )
		{
			// Delegate equality makes a second registration of the same method on the same target
			// a no-op, so that listener runs once per response.
			if (_pvpResponseActionList.Contains(action))
			{
				return;
			}

			_pvpResponseActionList.Add(action);
		}

		private void InvokePVPResponseAction( Protocol.Response Response )
		{
			// Listeners run in registration order and receive every response, including ones that
			// CheckErrorCode later treats as errors.
			for (int i = 0; i < _pvpResponseActionList.Count; ++i)
			{
				_pvpResponseActionList[i](Response);
			}
		}

		private void ClearPVPResponseAction()
		{
			_pvpResponseActionList.Clear();
		}
		#endregion
		#region Matchmaking response



		private void SetBattleLog( BattleModeType battleModeType )
		{
 			// When no prefab has been created, nothing is recorded, not even the log line.
 			if( _matchingPrefab != null )
			{
				_matchingPrefab.SuccessMatching(battleModeType);
				Debug.Log("[MatchmakingManager] SetBattleLog, BattleModeType= " + battleModeType);
			}
		}

		public void StartAIGame( int aiTableNo, string aiBattleToken, BattleModeType battleModeType )
		{
			// 전투
			SetBattleLog(battleModeType);
			GSingleton<StorageBattle>.instance.SetBattleModeType( battleModeType );
			GSingleton<StorageBattle>.instance.SetAIData( aiTableNo, aiBattleToken );
			// Clearing before the scene change hides the waiting prefab and unlocks the back
			// button, after SetBattleLog has already used the prefab.
			ClearCurrentMatchingData();
			GSingleton<StorageUser>.instance.SetUserInGameWealthRecordData();
			SceneChanger.ChangeScene(QUADABEX.SceneList.SingleInGame, true);
		}

		public void StartGame( string pvpServerHost, int pvpServerPort, string battleToken, BattleModeType battleModeType, bool isReconnecting = false )
		{
			// An existing PvP connection with the same token is kept and this call returns. With a
			// different token, the old connection is dropped and an exception popup offers a
			// restart. Execution then still falls through and connects with the new token.
			if (PVPNetHandler_Clone.instance.isConnecting)
			{
				if (string.Compare(PVPNetHandler_Clone.instance.battleToken, battleToken) == 0)
				{	// 맞지만 전투 중에요.
					Debug.LogErrorOnLocal("[MatchmakingManager] StartGame, Maybe Matchmaking Socket has problem. But we're still progress battle!");
					return;
				}
				else
				{
					Debug.LogError("[MatchmakingManager] StartGame, Progress battle token not equal to new response!!");
					PVPNetHandler_Clone.instance.DisconnectServer();
                    GlobalMobileMessagePopup.OpenInGameExceptionPopup(PVPNetHandler_Clone.instance.RestartGame);

				}
			}
			else if (_currentMatchingData.IsUsableData())
			{
				// A mode mismatch with the pending match is only logged, and the battleModeType
				// argument is still the one stored below.
				if( _currentMatchingData != null && _currentMatchingData.battleModeType != battleModeType)
				{
					Debug.LogError("[MatchmakingManager] StartGame, _currentMatchingData.battleModeType not equal to Response battleModeType. Something wrong!!!!!!!!!!");
				}
			}

			// A reconnect skips the success log on the prefab.
			if (isReconnecting == false)
			{
				SetBattleLog(battleModeType);
			}

			IxviLio.ServerInfo serverInfo = new IxviLio.ServerInfo();
			serverInfo.serverHost = pvpServerHost;
			serverInfo.serverPort = pvpServerPort;
			GSingleton<StorageBattle>.instance.SetBattleModeType(battleModeType);
			// ResponseMatching becomes the callback for PvP responses on this connection.
			PVPNetHandler_Clone.instance.StartInGame( serverInfo, battleToken, ResponseMatching );
		}

		private void ResponseMatching(Protocol.Response responseData)
		{
			Debug.LogWarning("[MatchmakingManager] ResponseMatching.");

			InvokePVPResponseAction(responseData);

			// An error drops the connection and the pending match, after listeners have already
			// seen the response.
			if (CheckErrorCode(responseData.Error))
			{
				PVPNetHandler_Clone.instance.DisconnectServer();
				ClearCurrentMatchingData();
				Debug.LogErrorOnLocal("[MatchmakingManager] ResponseMatching, Error= " + responseData.Error);
				return;
			}

			Debug.LogWarning("[MatchmakingManager] ResponseMatching, responseData.Matching.Status= " + responseData.Matching.Status);

			// Statuses other than these three leave the pending match and the scene as they are.
			switch (responseData.Matching.Status)
			{
				case Protocol.GameStatus.SUCCEED:
				case Protocol.GameStatus.RECONN:
				{ 
					// Pending data is cleared before the scene change, so the waiting prefab is
					// hidden and the back button unlocked.
					ClearCurrentMatchingData();

					GSingleton<StorageUser>.instance.SetUserInGameWealthRecordData();
					Debug.LogWarning("[MatchmakingManager] ResponseMatching, SceneChanger.ChangeScene => SceneList.MultiInGame.");

                    QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.CloseAllOpenView();
					SceneChanger.ChangeScene(QUADABEX.SceneList.MultiInGame, true);
				}	break;
				case Protocol.GameStatus.CANCEL:
				{
					ClearCurrentMatchingData();
                    string errorMessage = TableMainServerError.GetMessage(53004);
                    FENNODEXUtil.OnToastMessageAndEffectSound(errorMessage, "Sound/Se/", "failure_sound");
				}	break;
			}
		}

		/// <summary>
		/// Returns true for every code except NONE_E. Three codes open a popup whose confirm button
		/// returns to the Login scene. Every other code only shows its PvP error message as a
		/// toast.
		/// </summary>
		private bool CheckErrorCode(Protocol.ErrorCode error)
		{
			bool isError = false;
			switch (error)
			{
				case Protocol.ErrorCode.NONE_E:
					{ }	break;
				case Protocol.ErrorCode.UNHANDLED:
				case Protocol.ErrorCode.NETWORK_TIMEOUT:
				case Protocol.ErrorCode.NOT_MATCHED_GAMEDATA:
				{
					GlobalMessagePopup.instance.OpenPopup(	GlobalMessagePopup.PopupType.Yes,
															TableUIString.GetUIString(405),
															TablePvpServerError.GetMessage( (int)error ),
															TableUIString.GetUIString(311),
															() =>
															{
																SceneChanger.ChangeScene(SceneList.Login, true);
															});
					isError = true;
				} break;
				default:
				{
					string message = TablePvpServerError.GetMessage((int) error);
                    FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
					isError = true;
				} break;
			}

			return isError;
		}
		#endregion

		#region Matching Prefab

		private MatchingPrefab GetMatchingPrefab()
		{
			// Created once under the first UIRoot, or with no parent when none exists. The prefab
			// gets UpdateMatchingPrefab as its callback.
			if (_matchingPrefab == null)
			{
				Transform parentTransform = null;
				if (UIRoot.list.Count > 0)
				{
					parentTransform = UIRoot.list[0].transform;
				}

				GameObject tempGameObject = QUADABEX.ResourceLoader.CreatePrefab(MATCHING_PREFAB_PATH, parentTransform, false);
				if (tempGameObject == null)
				{
					Debug.LogError("[MatchmakingManager] GetMatchingPrefab, tempGameObject is null.");
					return null;
				}
				_matchingPrefab = tempGameObject.GetComponent<MatchingPrefab>();
				_matchingPrefab.Initialize(UpdateMatchingPrefab);
			}

			return _matchingPrefab;
		}

		private void SetMatchingPrefabActive(bool isActive)
		{
			// Before the prefab exists this does nothing, so a hide request at that point leaves
			// the back-button lock untouched.
			if (_matchingPrefab == null)
			{
				return;
			}
           // The back button is locked exactly while the prefab is shown.
           QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.SetLock(isActive);
			_matchingPrefab.gameObject.SetActive(isActive);
		}

		private void UpdateMatchingPrefab()
		{
			if (_currentMatchingData == null)
			{
				SetMatchingPrefabActive(false);
				return;
			}

			if (_currentMatchingData.IsUsableData() == false)
			{
				SetMatchingPrefabActive(false);
				return;
			}

			MatchingPrefab matchingPrefab = GetMatchingPrefab();
			SetMatchingPrefabActive(true);
			// The field is passed by ref, so the prefab can read it and can also replace the
			// manager's MatchingData instance.
			matchingPrefab.SetData( ref _currentMatchingData);
		}
		#endregion


		private void OnApplicationPause(bool isPause)
		{
			// Pausing with a pending match sends a cancel. Local data is cleared only when
			// RequestCurrentMatchingCancel returns true, so a refused cancel keeps the waiting
			// prefab.
			if ( isPause && _currentMatchingData.IsUsableData() )
			{
				if (RequestCurrentMatchingCancel())
				{
					ClearCurrentMatchingData();
				}
			}
		}

		private void OnApplicationQuit()
		{
			if ( _currentMatchingData.IsUsableData() )
			{	// 일단 요청만
				RequestCurrentMatchingCancel();
			}
		}
	}
}
