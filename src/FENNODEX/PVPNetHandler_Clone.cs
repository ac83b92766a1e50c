using System.Collections.Generic;
using IxviLio;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// The PvP battle connection. StartInGame connects to the battle server that matchmaking named
    /// and joins with the battle token; the matching reply sets up the battle's players and room and
    /// goes to MatchmakingManager, later packets to MultiBattleManager: while the battle scene loads
    /// to its keep delegate, then to its notify delegate. A rejoin keeps the sequence number of the
    /// last packet handed on, so the battle's GameStart request asks the server only for what came
    /// after it.
    /// </summary>
    public partial class PVPNetHandler_Clone : TCPHandler
    {
        public delegate bool ProcessReceivedMessageDelegate(Protocol.PacketType packetType, Protocol.Response res);

        private string _battleToken = string.Empty;
        private ResponseDelegate _matchingResponseDelegate = null;
        private bool _isMatchingAnswered = false;
        private ProcessReceivedMessageDelegate _processReceivedMessageDelegate = null;
        private ProcessReceivedMessageDelegate _notifyDelegate = null;
        private System.Action _leaveServerAction = null;

        private ReconnectProcessState _reconnectProcessState = ReconnectProcessState.kNone;
        private List<KeyValuePair<Protocol.PacketType, Protocol.Response>> _packetResponseWhenReconnectProcessList = new List<KeyValuePair<Protocol.PacketType, Protocol.Response>>();
        private ulong _reconnectLastSeqNo = 0;
        private bool _isReconnectingBattle = false;
        private bool _isFreeze = false;
        private bool _isLeadToDisconnect = false;
        private Protocol.Response.MatchingRes _matching = null;

        public static PVPNetHandler_Clone instance
        {
            get { return NetSingleton<PVPNetHandler_Clone>.instance; }
        }

        public string battleToken { get { return _battleToken; } }
        public ReconnectProcessState reconnectProcessState { get { return _reconnectProcessState; } }
        public List<KeyValuePair<Protocol.PacketType, Protocol.Response>> packetResponseWhenReconnectProcessList { get { return _packetResponseWhenReconnectProcessList; } }
        public ulong reconnectLastSeqNo { get { return _reconnectLastSeqNo; } }
        public bool isReconnectingBattle { get { return _isReconnectingBattle; } }
        public bool isFreeze { get { return _isFreeze; } }
        public Protocol.Response.MatchingRes matching { get { return _matching; } }

        public void StartInGame(ServerInfo serverInfo, string battleToken, ResponseDelegate matchingResponseDelegate)
        {
            // 다른 전투라면 이어받을 패킷이 없다.
            if (string.Compare(_battleToken, battleToken) != 0)
            {
                _reconnectLastSeqNo = 0;
            }

            _battleToken = battleToken;
            _matchingResponseDelegate = matchingResponseDelegate;
            _isMatchingAnswered = false;
            _reconnectProcessState = ReconnectProcessState.kNone;
            _packetResponseWhenReconnectProcessList.Clear();
            _isReconnectingBattle = false;
            _isFreeze = false;
            _isLeadToDisconnect = false;

            Debug.LogWarning("[PVPNetHandler] StartInGame, " + serverInfo.serverHost + ":" + serverInfo.serverPort);
            ConnectServer(serverInfo.serverHost, serverInfo.serverPort);
        }

        // Drops the battle and starts over from Login; StartUp rejoins a battle still in progress.
        public void RestartGame()
        {
            DisconnectServer();
            FENNODEXUtil.ResetInGameData();
            SceneChanger.ChangeScene(SceneList.Login);
        }

        public void SetProcessReceivedMessageDelegate(ProcessReceivedMessageDelegate processReceivedMessageDelegate)
        {
            _processReceivedMessageDelegate = processReceivedMessageDelegate;
        }

        public void ResetProcessReceivedMessageDelegate()
        {
            _processReceivedMessageDelegate = null;
        }

        public void SetNotifyDelegate(ProcessReceivedMessageDelegate notifyDelegate)
        {
            _notifyDelegate = notifyDelegate;
        }

        public void SetLeaveServerAction(System.Action leaveServerAction)
        {
            _leaveServerAction = leaveServerAction;
        }

        // The server ends the connection after the result; that leave is expected.
        public void SetLeadToDisconnect(bool isLeadToDisconnect)
        {
            _isLeadToDisconnect = isLeadToDisconnect;
        }

        public void SetFreeze()
        {
            _isFreeze = true;
        }

        public void SetUnFreeze()
        {
            _isFreeze = false;
        }

        public void ReleaseReconnectReceiveState()
        {
            _reconnectProcessState = ReconnectProcessState.kNone;
            _packetResponseWhenReconnectProcessList.Clear();
        }

        // The battle enters play: after a fresh GameStart, or once a rejoin has caught up (the
        // battle stopped its clock for that); the clock runs from here.
        public void BattleEnterComplete()
        {
            _isReconnectingBattle = false;
            MonoSingleton<BattleController>.instance.battleManager.battleTimer.RestartTimer();
        }

        protected override void OnJoinServer()
        {
            SendMatchingRequest();
        }

        // Joins the battle with the user's number and the battle token (PVPNetHandler_Clone.Matching.cs).
        partial void SendMatchingRequest();

        protected override void OnLeaveServerUnexpectedly(string message)
        {
            Debug.LogWarning("[PVPNetHandler] OnLeaveServerUnexpectedly, " + message);

            // No battle to join: matchmaking hears it as a timed-out match.
            if (_isMatchingAnswered == false)
            {
                _isMatchingAnswered = true;
                Protocol.Response response = new Protocol.Response();
                response.Error = Protocol.ErrorCode.NETWORK_TIMEOUT;
                if (_matchingResponseDelegate != null)
                {
                    _matchingResponseDelegate(response);
                }

                return;
            }

            if (_isLeadToDisconnect)
            {
                return;
            }

            if (_leaveServerAction != null)
            {
                _leaveServerAction();
            }
        }

        // The battle to enter: its players, this user's team direction and emoticon, and the room.
        // The reply is kept for the MULTI manager's user indexes and replay record.
        private void SetBattleRoomData(Protocol.Response.MatchingRes matching)
        {
            _matching = matching;
            ulong myUserNo = GSingleton<StorageUser>.instance.userNo;
            Protocol.User myUser = matching.Users.Find(user => user.UserNo == myUserNo);
            List<UserData> users = FENNODEXUtil.MakeInGameUserDataList(matching.Users, matching.Kingdoms, GSingleton<StorageBattle>.instance.battleMode);

            GSingleton<StorageBattle>.instance.SetTeamDirectionData(myUser.Team);
            GSingleton<StorageBattle>.instance.SetRoomData(myUserNo, matching.RoomNo, users, (LadderTier)matching.LadderTier);
            GSingleton<StorageBattle>.instance.SetMyEmoticonTableNo(myUser.Emoticon);
        }

        public override bool ProcessReceivedMessage(ReceivedMessage receivedMessage, Protocol.Response responseData)
        {
            Protocol.PacketType packetType = receivedMessage.packet_type;

            if (packetType == Protocol.PacketType.Matching)
            {
                _isMatchingAnswered = true;
                // RECONN: the battle is already running on the server.
                if (responseData.Matching != null && responseData.Matching.Status == Protocol.GameStatus.RECONN)
                {
                    _isReconnectingBattle = true;
                    _reconnectProcessState = ReconnectProcessState.kReceive;
                }

                if (responseData.Matching != null && (responseData.Matching.Status == Protocol.GameStatus.SUCCEED || responseData.Matching.Status == Protocol.GameStatus.RECONN))
                {
                    SetBattleRoomData(responseData.Matching);
                }

                if (_matchingResponseDelegate != null)
                {
                    _matchingResponseDelegate(responseData);
                }

                return true;
            }

            if (responseData.Seq > _reconnectLastSeqNo)
            {
                _reconnectLastSeqNo = responseData.Seq;
            }

            if (_processReceivedMessageDelegate != null)
            {
                return _processReceivedMessageDelegate(packetType, responseData);
            }

            // 재접속 처리 중: GameStart가 처리될 때까지 모아 둔다.
            if (_reconnectProcessState == ReconnectProcessState.kReceive && packetType != Protocol.PacketType.GameStart)
            {
                _packetResponseWhenReconnectProcessList.Add(new KeyValuePair<Protocol.PacketType, Protocol.Response>(packetType, responseData));
                return true;
            }

            if (_notifyDelegate != null)
            {
                return _notifyDelegate(packetType, responseData);
            }

            return false;
        }
    }
}
