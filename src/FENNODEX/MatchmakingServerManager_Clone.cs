/*
 * Drives the matchmaking socket connection. Initialize registers ResponseDataFromServer on the
 * handler, so incoming packets flow through ProcessResponseData, which updates latency, chat
 * storage and MatchmakingManager state. Joining the kingdom channel runs as a coroutine: it waits
 * for an open socket, then resends the join every five seconds until ApplyJoin marks the channel
 * joined. ApplyJoin stores the room index for the target and replays the server's record list in
 * sequence order through the same response handler. Request methods check the socket (and, for
 * customize matches, the joined channel and its stored room index) before building and sending a
 * binary packet.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public sealed class MatchmakingServerManager_Clone : SocketIOServerManagerBase
    {
        /// <summary>
        /// Resolved on each access through an as cast, so it yields null when the base handler is
        /// unset or is of another type.
        /// </summary>
        private MatchmakingNetHandler_Clone matchmakingNetHandler
        {
            get
            {
                return socketIONetHandlerBase as MatchmakingNetHandler_Clone;
            }
        }
        /// <summary>
        /// Seconds between resends of an unanswered join request in JoinRoomEnumerator.
        /// </summary>
        private const float RE_JOIN_TIME = 5f;

        /// <summary>
        /// Created once by RequestHeartBeat and reused afterwards; only its SendTime is rewritten
        /// for each heartbeat.
        /// </summary>
        private MatchmakingProtocol.Request _heartbeatRequestPacket;

        public override void Initialize(string serverUrl)
        {
            // The last argument is true whenever the config does not report a live build.
            base.Initialize(serverUrl, NetSingleton<MatchmakingNetHandler_Clone>.instance, StorageChatMessage.ChatServerType.kMatchmaking, !GSingleton<PJConfigHandler>.instance.IsLive());
            if (matchmakingNetHandler != null)
            {
                // Routes every parsed response into ProcessResponseData; the routing is skipped
                // when the handler is not of the matchmaking type.
                matchmakingNetHandler.SetProcessResponseDataDelegate(ResponseDataFromServer);
            }
        }

        protected override void AllocateRequestChannelDictionary()
        {
            // Walks the Target values from SYSTEM while the integer value stays below 6, starting
            // each channel as neither requested nor joined.
            for (var channel = MatchmakingProtocol.Target.SYSTEM; (int)channel < 6; ++channel)
            {
                joinRequestChannelDictionary.Add((int)channel, false);
                joinedChannelDictionary.Add((int)channel, false);
                InsertLog("AllocateRequestChannelDictionary, channel= " + channel);
            }
        }

        protected override void JoinChannel()
        {
            // A kingdom number of zero means the user has no kingdom, so no channel is joined.
            ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();

            if (kingdomNo > 0)
            {
                JoinKingdomChannel(kingdomNo);
            }
        }

        public void JoinKingdomChannel(ulong kingdomNo)
        {
            // -1 means no room index is stored for the kingdom target. If the stored index already
            // equals kingdomNo (say both are 12), the user is in that room and no join is sent; a
            // kingdomNo of 13 would start a new join.
            long currentRoomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex(((int)MatchmakingProtocol.Target.KINGDOM), chatServerType);
            if (currentRoomIndex != -1 && currentRoomIndex == (long)kingdomNo)
            {
                return;
            }
            var joinRequest = new MatchmakingProtocol.Request();
            joinRequest.PacketType = MatchmakingProtocol.PacketType.join;
            joinRequest.JoinField = new MatchmakingProtocol.Request.Join();
            joinRequest.JoinField.JoinGroup = new MatchmakingProtocol.GroupInfo();
            joinRequest.JoinField.JoinGroup.Target = MatchmakingProtocol.Target.KINGDOM;
            joinRequest.JoinField.JoinGroup.No = kingdomNo;

            // Sending is deferred to a coroutine because the socket may not be open yet.
            StartCoroutine(JoinRoomEnumerator(joinRequest));
        }

        /// <summary>
        /// Waits one frame at a time until the socket opens. It then sends the join and repeats it
        /// every RE_JOIN_TIME seconds until ApplyJoin sets the channel's joined flag.
        /// </summary>
        IEnumerator JoinRoomEnumerator(MatchmakingProtocol.Request joinRequest)
        {
            if (matchmakingNetHandler == null)
            {
                InsertLogError("JoinRoomEnumerator, matchmakingNetHandler is null");
                yield break;
            }

            while (true)
            {
                if (matchmakingNetHandler.IsSocketOpen() == true)
                {
                    break;
                }

                yield return null;
            }

            int channel = (int)joinRequest.JoinField.JoinGroup.Target;

            // A join already requested for this channel, for example by an earlier coroutine,
            // stops this one, so only one loop resends for the channel.
            if (IsJoinRequestChannel(channel) == true)
                yield break;

            if (IsJoinedChannel(channel) == true)
                yield break;

            // Marks the channel as requested before sending, so later coroutines for the same
            // channel exit at the check above.
            SetJoinReqeustChannelData(channel, true);

            InsertLog("JoinRoomEnumerator, Send Join. channel= " + channel);

            // Starting at RE_JOIN_TIME makes the first pass send immediately. After each send the
            // timer resets to 0 and the loop rechecks the joined flag before yielding; with 0.016
            // s frames the next resend comes after about 313 frames.
            float timer = RE_JOIN_TIME;
            while (IsJoinedChannel(channel) == false)
            {
                timer += Time.deltaTime;
                if (timer >= RE_JOIN_TIME)
                {
                    // The same request object is resent unchanged each time.
                    matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, joinRequest);
                    timer = 0f;
                }
                else
                {
                    yield return null;
                }
            }

            InsertLog("JoinRoomEnumerator, Join. channel= " + channel);
        }

        protected override void RequestHeartBeat()
        {
            if (_heartbeatRequestPacket == null)
            {
                _heartbeatRequestPacket = new MatchmakingProtocol.Request();
                _heartbeatRequestPacket.PacketType = MatchmakingProtocol.PacketType.latency;
                _heartbeatRequestPacket.LatencyField = new MatchmakingProtocol.Request.Latency();
            }
            // Ticks are stamped right before sending; the latency response subtracts this value to
            // get the round trip.
            _heartbeatRequestPacket.LatencyField.SendTime = System.DateTime.UtcNow.Ticks;

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, _heartbeatRequestPacket);
        }

        protected override void DisconnectFromServer()
        {
            base.DisconnectFromServer();

            // Stops pending join coroutines so they do not keep resending on the closed
            // connection.
            StopAllCoroutines();

            // Any search in progress is cancelled locally once the server connection is dropped.
            MatchmakingManager.instance.CurrentMatchingCancel();
        }

        /// <summary>
        /// Adapter passed to the net handler; the result tells the handler whether the packet type
        /// was handled.
        /// </summary>
        private bool ResponseDataFromServer(MatchmakingProtocol.Response responseData)
        {
            return ProcessResponseData(responseData);
        }

        /// <summary>
        /// Checks only the handler and the open socket. It serves requests that need no joined
        /// channel, such as official matching and cancel.
        /// </summary>
        public bool IsRequestAble()
        {
            var nethandler = matchmakingNetHandler;
            if (nethandler == null)
                return false;

            if (nethandler.IsSocketOpen() == false)
                return false;

            return true;
        }

        /// <summary>
        /// Adds a joined-channel check, so customize match requests fail until ApplyJoin has
        /// confirmed the channel.
        /// </summary>
        public override bool IsRequestAble(int channel)
        {
            var nethandler = matchmakingNetHandler;
            if (nethandler == null)
                return false;

            if (nethandler.IsSocketOpen() == false)
                return false;


            if (IsJoinedChannel(channel) == false)
                return false;

            return true;
        }

        #region Request Send
        /// <summary>
        /// Returns false without sending when the socket is closed or, for KingdomBattle only, when
        /// the user has no kingdom. True only means the request was sent; the server's
        /// requestOfficialMatch response is what records the search.
        /// </summary>
        public bool RequestMatching(QUADABEX.BattleModeType battleModeType)
        {
            if (IsRequestAble() == false)
            {
                return false;
            }
            InsertLog("RequestMatching, BattleMode= " + battleModeType);
            switch (battleModeType)
            {
                case BattleModeType.KingdomBattle:
                    {
                        ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
                        // kingdomNo is unsigned, so this test only catches zero.
                        if (kingdomNo <= 0)
                        {
                            InsertLogError("RequestMatching, Mode is kingdom. But user kingdomNo is 0");
                            return false;
                        }
                    }
                    break;
            }

            var request = new MatchmakingProtocol.Request();
            request.PacketType = MatchmakingProtocol.PacketType.requestOfficialMatch;
            request.RequestOfficialMatchField = new MatchmakingProtocol.Request.RequestOfficialMatch();
            request.RequestOfficialMatchField.BattleModeType = (uint)battleModeType;
            // Abs keeps a negative latency measurement from wrapping into a huge unsigned value;
            // for example, -3 is sent as 3.
            request.RequestOfficialMatchField.CurrentLatency = (uint)Mathf.Abs(currentLatency);

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, request);

            return true;
        }

        /// <summary>
        /// Opens a customize match announced to the room of the given channel. The room index comes
        /// from that channel's join, so the channel must be joined and have a positive index.
        /// </summary>
        public bool RequestCustomizeKingdomMatchOpen(QUADABEX.BattleModeType battleModeType, MatchmakingProtocol.Target channel, string message = "730")
        {
            int channelValue = (int)channel;
            if (IsRequestAble(channelValue) == false)
            {
                return false;
            }
            // Rejects zero and negative indexes, including -1 for a room never stored.
            long roomIndex = GetChannelRoomIndex(channelValue);
            if (roomIndex <= 0)
            {
                InsertLogError("RequestCustomizeKingdomMatchOpen, Room Index is -1. channel= " + channel);
                return false;
            }

            var request = new MatchmakingProtocol.Request();
            request.PacketType = MatchmakingProtocol.PacketType.openCustomizeMatch;
            request.OpenCustomizeMatchField = new MatchmakingProtocol.Request.OpenCustomizeMatch();
            request.OpenCustomizeMatchField.BattleModeType = (uint)battleModeType;
            request.OpenCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(currentLatency);
            request.OpenCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            request.OpenCustomizeMatchField.ReceiveGroup.Target = channel;
            request.OpenCustomizeMatchField.ReceiveGroup.No = (ulong)roomIndex;
            request.OpenCustomizeMatchField.Message = message;

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, request);

            return true;
        }

        /// <summary>
        /// Accepts an opened customize match identified by the token and sequence from the opener's
        /// announcement; the same channel and room-index checks as opening apply.
        /// </summary>
        public bool RequestCustomizedKingdomMatchAccept(QUADABEX.BattleModeType battleModeType, MatchmakingProtocol.Target channel, string token, ulong seq)
        {
            int channelValue = (int)channel;
            if (IsRequestAble(channelValue) == false)
            {
                return false;
            }
            long roomIndex = GetChannelRoomIndex(channelValue);
            if (roomIndex <= 0)
            {
                InsertLogError("RequestCustomizedKingdomMatchAccept, Room Index is -1. channel= " + channel);
                return false;
            }

            var request = new MatchmakingProtocol.Request();
            request.PacketType = MatchmakingProtocol.PacketType.attendCustomizeMatch;
            request.AttendCustomizeMatchField = new MatchmakingProtocol.Request.AttendCustomizeMatch();
            request.AttendCustomizeMatchField.Sequence = seq;
            request.AttendCustomizeMatchField.BattleModeType = (uint)battleModeType;
            request.AttendCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(currentLatency);
            request.AttendCustomizeMatchField.MatchmakingToken = token;
            request.AttendCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            request.AttendCustomizeMatchField.ReceiveGroup.Target = channel;
            request.AttendCustomizeMatchField.ReceiveGroup.No = (ulong)roomIndex;

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, request);

            return true;
        }

        /// <summary>
        /// Same as the kingdom open request, but also sends mapTier as the Tier field.
        /// </summary>
        public bool RequestCustomizeFriendMatchOpen(QUADABEX.BattleModeType battleModeType, MatchmakingProtocol.Target channel, QUADABEX.LadderTier mapTier,  string message = "730")
        {
            int channelValue = (int)channel;
            if (IsRequestAble(channelValue) == false)
            {
                return false;
            }
            long roomIndex = GetChannelRoomIndex(channelValue);
            if (roomIndex <= 0)
            {
                InsertLogError("RequestCustomizeFriendMatchOpen, Room Index is -1. channel= " + channel);
                return false;
            }

            var request = new MatchmakingProtocol.Request();
            request.PacketType = MatchmakingProtocol.PacketType.openCustomizeMatch;
            request.OpenCustomizeMatchField = new MatchmakingProtocol.Request.OpenCustomizeMatch();
            request.OpenCustomizeMatchField.BattleModeType = (uint)battleModeType;
            request.OpenCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(currentLatency);
            request.OpenCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            request.OpenCustomizeMatchField.ReceiveGroup.Target = channel;
            request.OpenCustomizeMatchField.ReceiveGroup.No = (ulong)roomIndex;
            request.OpenCustomizeMatchField.Message = message;
            request.OpenCustomizeMatchField.Tier = (uint)mapTier;

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, request);

            return true;
        }

        /// <summary>
        /// Builds the same attend packet as RequestCustomizedKingdomMatchAccept; only the error
        /// text differs.
        /// </summary>
        public bool RequestCustomizedFriendMatchAccept(QUADABEX.BattleModeType battleModeType, MatchmakingProtocol.Target channel, string token, ulong seq)
        {
            int channelValue = (int)channel;
            if (IsRequestAble(channelValue) == false)
            {
                return false;
            }
            long roomIndex = GetChannelRoomIndex(channelValue);
            if (roomIndex <= 0)
            {
                InsertLogError("RequestCustomizedFriendMatchAccept, Room Index is -1. channel= " + channel);
                return false;
            }

            var request = new MatchmakingProtocol.Request();
            request.PacketType = MatchmakingProtocol.PacketType.attendCustomizeMatch;
            request.AttendCustomizeMatchField = new MatchmakingProtocol.Request.AttendCustomizeMatch();
            request.AttendCustomizeMatchField.Sequence = seq;
            request.AttendCustomizeMatchField.BattleModeType = (uint)battleModeType;
            request.AttendCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(currentLatency);
            request.AttendCustomizeMatchField.MatchmakingToken = token;
            request.AttendCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            request.AttendCustomizeMatchField.ReceiveGroup.Target = channel;
            request.AttendCustomizeMatchField.ReceiveGroup.No = (ulong)roomIndex;

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, request);

            return true;
        }

        /// <summary>
        /// Needs only an open socket, not a joined channel. KingdomFriendshipBattle closes the
        /// customize match in the channel's room using the token and sequence. Every other mode
        /// cancels an official match and ignores channel, token and seq.
        /// </summary>
        public bool RequestMatchingCancel(QUADABEX.BattleModeType battleModeType, MatchmakingProtocol.Target channel, string token, ulong seq)
        {
            if (IsRequestAble() == false)
            {
                return false;
            }

            MatchmakingProtocol.Request request = null;
            switch (battleModeType)
            {
                case BattleModeType.KingdomFriendshipBattle:
                    {
                        int channelValue = (int)channel;
                        long roomIndex = GetChannelRoomIndex(channelValue);
                        // A missing room index fails the cancel before anything is sent.
                        if (roomIndex <= 0)
                        {
                            InsertLogError("RequestMatchingCancel, Room Index is -1. channel= " + channel);
                            return false;
                        }

                        request = new MatchmakingProtocol.Request();
                        request.PacketType = MatchmakingProtocol.PacketType.closeCustomizeMatch;
                        request.CloseCustomizeMatchField = new MatchmakingProtocol.Request.CloseCustomizeMatch();
                        request.CloseCustomizeMatchField.Sequence = seq;
                        request.CloseCustomizeMatchField.BattleModeType = (uint)battleModeType;
                        request.CloseCustomizeMatchField.MatchmakingToken = token;
                        request.CloseCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
                        request.CloseCustomizeMatchField.ReceiveGroup.Target = channel;
                        request.CloseCustomizeMatchField.ReceiveGroup.No = (ulong)roomIndex;
                    }
                    break;

                default:
                    {
                        request = new MatchmakingProtocol.Request();
                        request.PacketType = MatchmakingProtocol.PacketType.cancelOfficialMatch;
                        request.CancelOfficialMatchField = new MatchmakingProtocol.Request.CancelOfficialMatch();
                        request.CancelOfficialMatchField.BattleModeType = (uint)battleModeType;
                    }
                    break;
            }

            if (request == null)
            {
                InsertLogError("RequestMatchingCancel, request is null");
                return false;
            }

            matchmakingNetHandler.SendBinaryData(BINARY_EVENT_NAME, request);
            return true;
        }
        #endregion

        /// <summary>
        /// Handles both live packets and records replayed by ApplyJoin. It returns true for each
        /// handled packet type and false for any other.
        /// </summary>
        bool ProcessResponseData(MatchmakingProtocol.Response packetResponse, bool isRegisterPacket = false)
        {
            // Latency packets arrive with every heartbeat, so they are left out of the warning
            // log.
            if (packetResponse.PacketType != MatchmakingProtocol.PacketType.latency)
                QUADABEX.Debug.LogWarning("[MatchmakingServerManager] ProcessBinaryData, Response Packet : " + packetResponse.PacketType);
            switch (packetResponse.PacketType)
            {
                case MatchmakingProtocol.PacketType.join:
                    {
                        ApplyJoin(packetResponse);
                    }
                    return true;

                case MatchmakingProtocol.PacketType.latency:
                    {
                        // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds; a
                        // difference of 1,500,000 ticks stores 150.
                        currentLatency = (System.DateTime.UtcNow.Ticks - packetResponse.LatencyField.SendTime) / 10000;
                    }
                    return true;

                case MatchmakingProtocol.PacketType.aiBattleRecommend:
                    {
                        var data = packetResponse.AiBattleRecommendField;
                        MatchmakingManager.instance.StartAIGame((int)(data.AiTableNo), data.AiBattleToken, (BattleModeType)data.BattleModeType);
                    }
                    return true;

                case MatchmakingProtocol.PacketType.successMatchmaking:
                    {
                        var matchData = packetResponse.SuccessMatchmakingField;
                        MatchmakingManager.instance.StartGame(matchData.PvpHost, (int)matchData.PvpPort, matchData.PvpAuthToken, (BattleModeType)matchData.BattleModeType);
                    }
                    return true;

                case MatchmakingProtocol.PacketType.requestOfficialMatch:
                    {
                        var data = packetResponse.RequestOfficialMatchField;
                        // The server confirmed the search, so the official match is recorded with
                        // the CHANNEL target, room 0, no token, sequence 0 and the server's
                        // waiting time.
                        MatchmakingManager.instance.SetCurrentMatchingData((BattleModeType)data.BattleModeType, MatchmakingProtocol.Target.CHANNEL, 0, string.Empty, 0, data.WaitingTime);
                        InsertLog("ProcessResponseData, PacketType.requestOfficialMatch - Searching");

                    }
                    return true;

                case MatchmakingProtocol.PacketType.cancelOfficialMatch:
                    {
                        // A server-confirmed cancel clears the local current matching.
                        MatchmakingManager.instance.CurrentMatchingCancel();
                        InsertLog("ProcessResponseData, PacketType.cancelOfficialMatch");
                    }
                    return true;

                case MatchmakingProtocol.PacketType.openCustomizeMatch:
                    {
                        var ack = packetResponse.OpenCustomizeMatchField;
                        var ackTarget = ack.ReceiveGroup.Target;
                        var modeType = (QUADABEX.BattleModeType)ack.BattleModeType;
                        var senderUserNo = ack.OpenUserNo;
                        InsertLog("ProcessResponseData, PacketType.openCustomizeMatch ack.EnteryUserCount : " + ack.EntryUserCount);
                        // Only kingdom-targeted opens become chat entries; other targets are only
                        // logged.
                        if (ackTarget == MatchmakingProtocol.Target.KINGDOM)
                        {
                            // The announcement keeps the token and sequence that a later accept or
                            // close needs.
                            RequestBattleMessageData chatMsgData = new RequestBattleMessageData(ack.OpenUserNo, ack.OpenUserId, ack.OpenUserNick, ack.Sequence, ack.Message, ChatType.kRequestBattle, ack.TimeStamp, modeType, (int)(ack.EntryUserCount), ack.MatchmakingToken);
                            GSingleton<StorageChatMessage>.instance.AddChatData((int)(ackTarget), StorageChatMessage.ChatServerType.kMatchmaking, chatMsgData);

                            // When the local user opened the match, it becomes the current
                            // matching, so a later close with the same token can cancel it.
                            if (senderUserNo == GSingleton<StorageUser>.instance.userNo)
                            {
                                MatchmakingManager.instance.SetCurrentMatchingData(modeType, ackTarget, ack.ReceiveGroup.No, ack.MatchmakingToken, ack.Sequence);
                            }
                        }
                    }
                    return true;

                case MatchmakingProtocol.PacketType.attendCustomizeMatch:
                    {
                        var ack = packetResponse.AttendCustomizeMatchField;
                        var ackTarget = ack.ReceiveGroup.Target;
                        var modeType = (QUADABEX.BattleModeType)ack.BattleModeType;
                        if (ackTarget == MatchmakingProtocol.Target.KINGDOM)
                        {
                            // The announcement is looked up by the sequence shared across open,
                            // attend and close packets; the as cast gives null for entries of
                            // another type.
                            var chatMsgData = GSingleton<StorageChatMessage>.instance.GetChatMessageData((int)(ackTarget), ack.Sequence) as RequestBattleMessageData;
                            InsertLog("ProcessResponseData, PacketType.attendCustomizeMatch ack.EntryUserCount : " + ack.EntryUserCount);

                            if (chatMsgData != null)
                            {
                                // SetCounting receives the server's entry count, and a true result
                                // marks the announcement for removal.
                                if (chatMsgData.SetCounting((int)(ack.EntryUserCount)))
                                {
                                    chatMsgData.SetRemoveData(true);
                                }
                            }

                            // When the local user joins someone else's match, it is adopted as the
                            // current matching.
                            if (ack.SenderUserNo == GSingleton<StorageUser>.instance.userNo)
                            {
                                MatchmakingManager.instance.SetCurrentMatchingData(modeType, ackTarget, ack.ReceiveGroup.No, ack.MatchmakingToken, ack.Sequence);
                            }
                        }
                    }
                    return true;

                case MatchmakingProtocol.PacketType.closeCustomizeMatch:
                    {
                        var ack = packetResponse.CloseCustomizeMatchField;
                        var ackTarget = ack.ReceiveGroup.Target;
                        // Entries under any target are looked up here, not only kingdom ones.
                        ChatMessageData chatData = GSingleton<StorageChatMessage>.instance.GetChatMessageData((int)(ackTarget), ack.Sequence);
                        if (chatData != null)
                        {
                            chatData.SetRemoveData(true);
                        }

                        // Only a local current matching with an equal token is cancelled; closes
                        // of other users' matches just remove the chat entry.
                        if (string.Compare(ack.MatchmakingToken, MatchmakingManager.instance.GetCurrentMatchingBattleToken()) == 0)
                        {
                            MatchmakingManager.instance.CurrentMatchingCancel();
                        }
                    }
                    return true;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 for packet types without a sequence, or when the field is null, so such
        /// records sort first in ApplyJoin's replay.
        /// </summary>
        ulong GetSequence(MatchmakingProtocol.Response rs)
        {
            ulong ret = 0;
            switch (rs.PacketType)
            {
                case MatchmakingProtocol.PacketType.openCustomizeMatch:
                    if (rs.OpenCustomizeMatchField != null)
                    {
                        ret = rs.OpenCustomizeMatchField.Sequence;
                    }
                    break;

                case MatchmakingProtocol.PacketType.attendCustomizeMatch:
                    if (rs.AttendCustomizeMatchField != null)
                    {
                        ret = rs.AttendCustomizeMatchField.Sequence;
                    }
                    break;

                case MatchmakingProtocol.PacketType.closeCustomizeMatch:
                    if (rs.CloseCustomizeMatchField != null)
                    {
                        ret = (rs).CloseCustomizeMatchField.Sequence;
                    }
                    break;

            }
            return ret;
        }

        private const bool SORT_ORDER_BY = false;
        /// <summary>
        /// Comparison for List.Sort that gives ascending sequence order; equal sequences compare as
        /// 0.
        /// </summary>
        private int SortPastChatBySequence(MatchmakingProtocol.Response x, MatchmakingProtocol.Response y)
        {
            //ascending
            ulong xseq = 0;
            ulong yseq = 0;

            xseq = GetSequence(x);
            yseq = GetSequence(y);

            if (xseq < yseq)
            {
                return -1;
            }
            else if (xseq > yseq)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Handles join responses: it records the room index and the joined flag, then replays the
        /// server's record list.
        /// </summary>
        void ApplyJoin(MatchmakingProtocol.Response packetResponse)
        {
            if (packetResponse.JoinField == null)
            {
                QUADABEX.Debug.LogError("[MatchmakingServerManager] ApplyJoin, packetResponse.Join is NULL");
                return;
            }

            MatchmakingProtocol.Target target = packetResponse.JoinField.JoinGroup.Target;
            // SYSTEM, FRIENDS, CHANNEL and any unlisted target keep room index 1. USER and KINGDOM
            // take the server's number, so kingdom 12 stores 12.
            ulong no = 1;

            switch (target)
            {
                case MatchmakingProtocol.Target.SYSTEM:
                    break;

                case MatchmakingProtocol.Target.USER:
                    no = packetResponse.JoinField.JoinGroup.No;
                    break;

                case MatchmakingProtocol.Target.FRIENDS:
                    break;

                case MatchmakingProtocol.Target.KINGDOM:
                    no = packetResponse.JoinField.JoinGroup.No;
                    break;

                case MatchmakingProtocol.Target.CHANNEL:
                    break;
            }

            // For KINGDOM, this stored index is what JoinKingdomChannel compares against and what
            // customize match requests send as the room number.
            GSingleton<StorageChatMessage>.instance.SetChannelRoomIndex((int)target, StorageChatMessage.ChatServerType.kMatchmaking, (long)no);
            // Setting the joined flag ends the JoinRoomEnumerator resend loop and lets
            // IsRequestAble(channel) pass.
            SetJoinedChannelData((int)target, true);

            // ascending order
            List<MatchmakingProtocol.Response> sortList = new List<MatchmakingProtocol.Response>();
            sortList.AddRange(packetResponse.JoinField.MatchmakingRecordList);
            // Sorting by sequence replays an open (seq 5) before its attend (seq 7) and close (seq
            // 9), so the chat entry exists before it is counted or removed. List.Sort is unstable,
            // so records with equal sequences may reorder.
            sortList.Sort(SortPastChatBySequence);
            MatchmakingProtocol.Response rs = null;

            for (int i = 0; i < sortList.Count; i++)
            {
                rs = sortList[i];
                // Replayed records go through the same handler as live packets, so they also
                // update chat storage and MatchmakingManager.
                ProcessResponseData(rs, true);
            }
        }
    }
}
