/*
 * Keeps a Socket.IO WebSocket connection to one server URL, sends events to it and routes incoming
 * events to registered callbacks, which are tried in order until one reports that it handled the
 * event. ConnectToServer builds the SocketManager and wires its events. After that, errors,
 * closes, sends to a dead socket and network reachability changes all go through
 * ReconnectToServer, whose coroutine closes and reopens the connection until SocketOpened ends it.
 * _isForceDisconnect stops that loop. Two counted UI-blocker keys dim input: one while a
 * connection is pending, and one driven by subclasses. Subclasses supply the URL and handle server
 * error codes.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SceneList = QUADABEX.SceneList;
using SceneChanger = QUADABEX.SceneChanger;
using YieldUtil = QUADABEX.YieldUtil;

using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using BestHTTP.SocketIO.Transports;
using PlatformSupport.Collections.ObjectModel;
using System;

namespace FENNODEX
{
	public abstract class SocketIONetHandlerBase : MonoBehaviour
	{
        /// <summary>
        /// The two keys are passed separately to the global UI blocker, so the connection blocker
        /// and the subclass blocker are switched on and off apart from each other.
        /// </summary>
        private const int SOCKET_IO_EVENT_BLOCKER_KEY  = 18842;
        private const int BLOCKER_KEY                  = 18843;
		private const string SERVER_ERROR_EVENT_NAME = "serverError";

        private SocketManager _socketManager;
        private bool _isDebug;
        /// <summary>
        /// Each counter records how many On calls are not yet matched by an Off call, so the
        /// SetAll...Off loops know how many releases to send.
        /// </summary>
        private int _socketIOBlockerSettingCount = 0;
        private int _blockerSettingCount = 0;

        private List<ResponseFromServer> _responseDelegateList = new List<ResponseFromServer>();
		private List<ResponseBinaryFromServer> _binaryResponseDelegateList = new List<ResponseBinaryFromServer>();
		private List<DisconnectServer> _disconnectServerDelegateList = new List<DisconnectServer>();

		private string _connectServerURL    = string.Empty;
		/// <summary>
		/// Once set to true, this stays true until the next ConnectToServer, because
		/// DisconnectFromServer only ever raises it. While true, the socket's close and error
		/// events start no reconnect.
		/// </summary>
		private bool   _isForceDisconnect   = false;
        private bool   _isReconnecting      = false;
        private string _protocolVersionHashKey = string.Empty;
		private string _logPrefix           = string.Empty;
		private NetworkReachability _previousNetworkReachability;
        private GlobalUIEventBlocker _globalUIEventBlocker = null;




        // Delegates
		public delegate bool ResponseFromServer(string eventName, System.Object[] param);
		/// <summary>
		/// For both response delegates, returning true means the event was handled and the
		/// remaining delegates are skipped.
		/// </summary>
		public delegate bool ResponseBinaryFromServer(string eventName, byte[] bytes);
		public delegate void DisconnectServer();

        
        public SocketManager SocketManager
        {
            get { return _socketManager; }
        }

		public string connectServerURL
		{
			get { return _connectServerURL; }
		}

		public abstract void ConnectToServer (string serverUrl);


		/// <summary>
		/// An empty URL logs and returns with no other change, so any existing socket stays open.
		/// isResetData is false only on the reconnect path, so delegates registered before the drop
		/// survive it.
		/// </summary>
		protected void ConnectToServer(string serverUrl, string protocolVersionHashKey, bool isDebug, bool isResetData = true)
		{
			if (string.IsNullOrEmpty(serverUrl))
			{
				InsertLog("serverUrl is null or empty");
				return;
			}

            // Any previous manager is closed first, so there is never more than one live
            // connection. This also guarantees the null check below passes.
            if (_socketManager != null)
			{
				_socketManager.Close();
				_socketManager = null;
			}

			_connectServerURL         = serverUrl;
            _protocolVersionHashKey   = protocolVersionHashKey;
            _isDebug                  = isDebug;
			_isForceDisconnect        = false;
			// Clearing the cached prefix makes GetLogPrefix rebuild it with the new URL.
			_logPrefix                = string.Empty;
            _globalUIEventBlocker     = MonoSingleton<GlobalUIEventBlocker>.instance;

			if (isResetData)
			{
				ClearResponseDelegateList();
			}
		


            if (_socketManager == null)
            {
                SocketOptions options       = new SocketOptions();
                // Auto-connect and the library's own reconnection are both turned off: Open is
                // called explicitly below, and reconnecting is driven by ReconnectFlow.
                options.AutoConnect         = false;
                options.Reconnection        = false;
                options.ConnectWith         = TransportTypes.WebSocket;

                options.AdditionalQueryParams = new ObservableDictionary<string, string>();
                options.AdditionalQueryParams.Add("userno", GSingleton<StorageUser>.instance.userNo.ToString());
                options.AdditionalQueryParams.Add("key", GSingleton<StorageUser>.instance.key);
                options.AdditionalQueryParams.Add("protocolVersion", protocolVersionHashKey);
                options.AdditionalQueryParams.Add("localizeNo", ((int)TableSingleton<StringTableLoader>.instance.localizing).ToString());
                // Setting this to false keeps the user, key, protocol-version and localization
                // parameters from being limited to the handshake.
                options.QueryParamsOnlyForHandshake = false;

                _socketManager = new SocketManager(new System.Uri(serverUrl), options);
            }

            _socketManager.Socket.On("connect",     SocketOpened);
            _socketManager.Socket.On("event",       SocketEvent);
            _socketManager.Socket.On("binaryevent", SocketBinaryEvent);
            _socketManager.Socket.On("error",       SocketError);
            _socketManager.Socket.On("disconnect",  SocketConnectionClosed);

            _socketManager.Open();

			// Releasing all pending blocks and then taking one leaves exactly one connection block
			// active, however many reconnect attempts came before. SocketOpened releases it.
			SetAllSocketIOBlockerOff();
			SetSocketIOBlockerOn();

			InsertLog("ConnectToServer");
        }

		private void ExecuteAllDisconnectDelegate()
		{
			for (int i = 0; i < _disconnectServerDelegateList.Count; ++i)
			{
				if (_disconnectServerDelegateList[i] != null)
					_disconnectServerDelegateList[i]();
			}
		}



		// 서버와 접속을 끊기때문에 연결했떤 Handler에서는 사용 할 수 없습니다.
		public void DisconnectFromServer(bool isForceDisconnect = false)
		{
			if (_socketManager != null)
			{
				_socketManager.Close();
				_socketManager = null;
			}

			SetAllSocketIOBlockerOff();
			SetAllBlockerOff();

			// Disconnect delegates run even when no socket was open, and this includes each pass
			// of ReconnectFlow.
			ExecuteAllDisconnectDelegate();

			InsertLog("DisconnectFromServer");

			if (!_isForceDisconnect)
				_isForceDisconnect = isForceDisconnect;

			// A forced disconnect also ends a running reconnect loop and drops every delegate, so
			// the handler must be registered again after a new connect.
			if (_isForceDisconnect)
			{
				StopCoroutine("ReconnectFlow");
				_isReconnecting = false;
				ClearResponseDelegateList();
			}
		}


		#region RECONNECT
        private void ReconnectToServer()
        {
			// This guard stops repeated triggers (an error followed by a close, each Update frame,
			// a failed Send) from restarting the loop while it is running.
			if (_isReconnecting) return;

			_isReconnecting = true;
			// Starting by name is what lets the string overload of StopCoroutine stop this
			// coroutine elsewhere.
			StopCoroutine("ReconnectFlow");
			StartCoroutine("ReconnectFlow");
		}

		private IEnumerator ReconnectFlow()
		{
            // Each pass closes the socket, waits 0.5 s, reconnects and then waits 5 s. An attempt
            // that has not opened within that time is torn down and retried. The loop ends when
            // SocketOpened clears _isReconnecting, or when a forced disconnect is seen.
            while (_isReconnecting)
            {
                DisconnectFromServer(false);
                yield return YieldUtil.GetWaitForSeconds(0.5f);

                // 강제 종료
                if (_isForceDisconnect) 
                    break;

                ConnectToServer(_connectServerURL, _protocolVersionHashKey, _isDebug, false);
                yield return YieldUtil.GetWaitForSeconds(5.0f);
            }

		}
		#endregion




		#region Send / Receive

        protected void Send(string eventName, params object[] args)
        {
			// If the manager is missing, or its state is Closed, nothing is sent and a reconnect
			// is started. In any other non-open state, a toast is shown but the event is still
			// emitted.
			bool needReconnect = false;

			if (_socketManager == null)
			{
				InsertLog("SendToServer, _socketManager is NULL");
				needReconnect = true;

			}
			else if (_socketManager.State != SocketManager.States.Open)
			{
				InsertLog("SendToServer, _socketManager.State is Not Open, Current State= " + _socketManager.State);

				switch (_socketManager.State)
				{
					case SocketManager.States.Closed:
						needReconnect = true;
						break;
				}

				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736), 0.75f, 0);
			}

			if (needReconnect)
			{
				ReconnectToServer();
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736), 0.75f, 0);
				return;
			}

			_socketManager.Socket.Emit(eventName, args);
		}


		/// <summary>
		/// The three Add methods ignore null and skip duplicates, so the same delegate is never
		/// invoked twice for one event.
		/// </summary>
		public void AddResponseDelegate(ResponseFromServer responseDelegate)
		{
			if (responseDelegate == null)
				return;

			if (_responseDelegateList.Contains(responseDelegate))
				return;

			_responseDelegateList.Add(responseDelegate);
		}

		public void AddBinaryResponseDelegate(ResponseBinaryFromServer responseDelegate)
		{
			if (responseDelegate == null)
				return;

			if (_binaryResponseDelegateList.Contains(responseDelegate))
				return;

			_binaryResponseDelegateList.Add(responseDelegate);
		}

		public void AddDisconnectServerDelegate(DisconnectServer disconnectServerDelegate)
		{
			if (disconnectServerDelegate == null)
				return;

			if (_disconnectServerDelegateList.Contains(disconnectServerDelegate))
				return;

			_disconnectServerDelegateList.Add(disconnectServerDelegate);
		}


		/// <summary>
		/// A successful open releases the connection block and ends the reconnect loop.
		/// </summary>
		protected virtual void SocketOpened(Socket socket, Packet packet, params object[] args)
        {
			InsertLog("SocketOpened");
			SetAllSocketIOBlockerOff();

			_isReconnecting = false;
			StopCoroutine("ReconnectFlow");
        }

        protected virtual void SocketConnectionClosed(Socket socket, Packet packet, params object[] args)
        {
            InsertLog("SocketConnectionClosed");

            // 소켓이 정상적으로 오픈 된 다음 실패로 연결이 끊기는 것이라면 다시 연결을 실시 한다.
            if (!_isForceDisconnect)
            {
                ReconnectToServer();
            }
        }

        protected virtual void SocketError(Socket socket, Packet packet, params object[] args)
        {
            InsertLogError("Socket has error!", true);

            // 소켓이 정상적으로 오픈 된 다음 에러로 연결이 끊기는 것이라면 다시 연결을 실시 한다.
            if (!_isForceDisconnect)
            {
                ReconnectToServer();
            }
        }



		/// <summary>
		/// Delegates are tried in the order they were registered. A null entry is removed, and the
		/// index is moved back so the next entry is not skipped. If no delegate returns true, the
		/// event is logged with its arguments, each followed by ", ". For example, args {5, "ok"}
		/// gives "5, ok, ".
		/// </summary>
		private void RunSocketResponseDelegate(string eventName, object[] param)
        {
			for (int i = 0; i < _responseDelegateList.Count; ++i)
			{
				if (_responseDelegateList[i] == null)
				{
					_responseDelegateList.RemoveAt(i);
					--i;
					continue;
				}

				if (_responseDelegateList[i](eventName, param))
				{
					return;
				}
			}

            // 로그 남기기 배열값을 로그로 남긴다.
            string additionalData = string.Empty;
            if (param.Length > 0)
            {
                StringBuilder argListString = new StringBuilder();

                for (int i = 0; i < param.Length; ++i)
                {
                    argListString.Append(param[i]);
                    argListString.Append(", ");
                }

                additionalData = argListString.ToString();
            }

            QUADABEX.Debug.LogErrorWithAdditionalData(GetLogPrefix() + "RunSocketResponseDelegate, No Action in Response Delegates - eventName=" + eventName, additionalData);
		}

		protected void SocketEvent(Socket socket, Packet packet, params object[] args)
		{
			string eventName = packet.EventName;

            
		
			// The comparison ignores case, so "ServerError" is also taken as the error event and
			// never reaches the response delegates.
			if (string.Compare(eventName, SERVER_ERROR_EVENT_NAME, true) == 0)
            {
				ServerError(socket, packet, args);
				return;
            }
		
			RunSocketResponseDelegate(eventName, args);
		}


		private void RunSocketBinaryResponseDelegate(string eventName, byte[] bytes)
        {
			for (int i = 0; i < _binaryResponseDelegateList.Count; ++i)
			{
				if (_binaryResponseDelegateList[i] == null)
				{
					_binaryResponseDelegateList.RemoveAt(i);
					--i;
					continue;
				}

				if (_binaryResponseDelegateList[i](eventName, bytes))
				{
					return;
				}
			}

			InsertLogError("RunSocketBinaryResponseDelegate, No Action in Response Delegates - eventName=" + eventName, false);
		}

		protected void SocketBinaryEvent(Socket socket, Packet packet, params object[] args)
		{
			string eventName = packet.EventName;

			if (string.Compare(eventName, SERVER_ERROR_EVENT_NAME, true) == 0)
			{
				ServerError(socket, packet, args);
				return;
			}

			// Only the first attachment is passed on. A binary event with no attachments would
			// fail here.
			byte[] bytes = packet.Attachments[0];
			RunSocketBinaryResponseDelegate(eventName, bytes);
		}




		/// <summary>
		/// The first decoded argument must be a dictionary holding "code". The code must convert to
		/// an int that is defined in MainServerErrorCode. If any of these checks fails, the error
		/// is logged and nothing else happens.
		/// </summary>
		private void ServerError(Socket socket, Packet packet, params object[] args)
		{
			if (packet.DecodedArgs.Length <= 0)
			{
				InsertLogError("ServerError, packet.DecodedArgs.Length <= 0", false);
				return;
			}

			Dictionary<string, object> packetArgDictionary = packet.DecodedArgs[0] as Dictionary<string, object>;
			if (packetArgDictionary == null)
			{
				InsertLogError("ServerError, packetArgDictionary is null", false);
				return;
			}

            if (packetArgDictionary.ContainsKey("code") == false)
            {
				InsertLogError("ServerError, packetArgDictionary not ContainsKey [code]", false);
                return;
            }

			int errorCode = System.Convert.ToInt32(packetArgDictionary["code"]);

            if (System.Enum.IsDefined(typeof(QUADABEX.MainServerErrorCode), errorCode) == false)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData(GetLogPrefix() + "ServerError, errorCode not defined. Code=", errorCode);
                return;
            }

            string errorMessage = string.Empty;
            // When the table has no entry for the code, the message stays empty, but the subclass
            // and popup are still called.
            var tableData = TableMainServerError.GetData(errorCode);
            if (tableData != null)
                errorMessage = tableData.message;

            QUADABEX.MainServerErrorCode serverErrorCode = (QUADABEX.MainServerErrorCode)errorCode;

			// ProcessServerError가 True인 경우 핸들러 처리 루틴에서의 넘어가는 에러코드
			//            False인 경우 공통 처리 루틴에서 처리
			if (ProcessServerError(serverErrorCode, errorMessage) == false)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405),
					errorMessage, string.Empty);
			}
		}

		protected abstract bool ProcessServerError(MainServerErrorCode serverErrorCode, string errorMessage);
        #endregion



		#region BLOCKER EVENT

		private void SetGlobalUIBlocker(bool isActive, int blockKey)
		{
			// Before the first ConnectToServer, the blocker reference is null, so this does
			// nothing. The callers still change their counters.
			if (_globalUIEventBlocker == null)
            {
                return;
            }

            if (isActive)
            {
                _globalUIEventBlocker.SetEventBlocker(true, EventBlockType.PoorNetwork, blockKey);
            }
            else
            {
                _globalUIEventBlocker.SetEventBlocker(false, blockKey);
            }
		}

		private void SetSocketIOBlockerOn()
        {
			SetGlobalUIBlocker(true, SOCKET_IO_EVENT_BLOCKER_KEY );
			_socketIOBlockerSettingCount++;
        }

        private void SetSocketIOBlockerOff()
        {
			SetGlobalUIBlocker(false, SOCKET_IO_EVENT_BLOCKER_KEY);

            _socketIOBlockerSettingCount--;

            // Off calls without a matching On are clamped at zero, so a later On is still matched
            // by a single Off.
            if (_socketIOBlockerSettingCount < 0)
            {
				_socketIOBlockerSettingCount = 0;
            }
        }

		private void SetAllSocketIOBlockerOff()
		{
			while(_socketIOBlockerSettingCount > 0)
			{
				SetSocketIOBlockerOff();
			}
		}


        protected void SetBlockerOn()
        {
			SetGlobalUIBlocker(true, BLOCKER_KEY);
			_blockerSettingCount++;
		}

		protected void SetBlockerOff()
		{
			SetGlobalUIBlocker(false, BLOCKER_KEY);

			_blockerSettingCount--;

			if (_blockerSettingCount < 0)
			{
				_blockerSettingCount = 0;
			}
		}

		protected void SetAllBlockerOff()
		{
			while (_blockerSettingCount > 0)
			{
				SetBlockerOff();
			}
		}


		#endregion


		#region UTIL

		protected string GetLogPrefix()
		{
			// The prefix is built once per connection and cached until ConnectToServer clears it.
			if (string.IsNullOrEmpty(_logPrefix))
			{
				_logPrefix = "[SocketIONetHandlerBase] URL= " + _connectServerURL + ",\t";
			}

			return _logPrefix;
		}

		protected void InsertLog(string message)
		{
			if (_isDebug == false)
			{
				return;
			}

			QUADABEX.Debug.LogWarning((GetLogPrefix() + message));
		}

		protected void InsertLogError(string message, bool isLocalError)
		{
			string log = GetLogPrefix() + message;

			// Socket errors are sent to the local-only log, while dispatch and server-error
			// problems use the normal error log.
			if (isLocalError)
			{ 
				QUADABEX.Debug.LogErrorOnLocal(log);
			}
			else
			{
				QUADABEX.Debug.LogError(log);
			}
		}


		public bool IsSocketOpen()
		{
			if (_socketManager == null)
			{
				return false;
			}

			return (_socketManager.State == SocketManager.States.Open);
		}

		private void ClearResponseDelegateList()
		{
			_responseDelegateList.Clear();
			_binaryResponseDelegateList.Clear();
			_disconnectServerDelegateList.Clear();
		}
		#endregion



        #region MONO EVENTS

        private void Update()
        {
            // Reachability is checked only while the socket is open. Because the reconnect loop
            // closes the socket, checks pause during reconnects and _previousNetworkReachability
            // keeps its last open-state value.
            if (IsSocketOpen() == false)
            {
                return;
            }

            NetworkReachability currentNetworkReachability = Application.internetReachability;

            if (currentNetworkReachability == NetworkReachability.NotReachable)
            {
                ReconnectToServer();
            }
            else
            {
                // Losing the network starts a reconnect at once. A change from one reachable type
                // to another also starts one, but a change from NotReachable to reachable does
                // not.
                if ((_previousNetworkReachability != NetworkReachability.NotReachable) && (_previousNetworkReachability != currentNetworkReachability))
                {
                    ReconnectToServer();
                }
            }

            _previousNetworkReachability = currentNetworkReachability;
        }

        private void OnApplicationQuit()
        {
            // Setting the flag before Close means that any close or error callback raised during
            // shutdown will not start a reconnect.
            _isForceDisconnect = true;

            if (_socketManager != null)
            {
                _socketManager.Close();
                _socketManager = null;
            }
        }
        #endregion



        /// <summary>
        /// Only the delegate lists are cleared here. The socket and the reconnect state are left as
        /// they are before the scene change.
        /// </summary>
        protected void ChangeToLoginScene()
		{
			ClearResponseDelegateList();
			FENNODEXUtil.ResetInGameData();

			MonoSingleton<BackButton>.instance.CloseAllOpenView();
			SceneChanger.ChangeScene(SceneList.Login, true);
		}
	}
}
