/*
 * Runs the client side of a Socket.IO message server for chat. It joins channels, sends chat and
 * heartbeat packets, and turns each response packet into entries in the shared StorageChatMessage
 * store or into user and UI updates. Initialize must run first, because it registers
 * ResponseDataFromServer with the net handler; every incoming packet then goes through
 * ProcessResponseData, which dispatches by packet type. A join response replays the channel's
 * stored history through the same dispatcher with isRegisterPacket set, so the history rebuilds
 * chat entries without repeating one-time effects on the local user. Donation updates also compare
 * per-user totals with copies saved in PJPlayerPrefs and collect the increases in a dictionary
 * that callers read and clear through the public display methods.
 */
namespace FENNODEX {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using QUADABEX;
    public class MessageServerManager_Clone: SocketIOServerManagerBase
    {
        /// <summary>
        /// Seconds between repeated join requests in JoinRoomEnumerator. The timer there starts at
        /// this value, so the first request is sent without waiting.
        /// </summary>
        private const float RE_JOIN_TIME = 5.0f;
        /// <summary>
        /// Built once on the first heartbeat and reused afterwards; each heartbeat only rewrites
        /// its SendTime.
        /// </summary>
        private MessageProtocol.Request _heartbeatRequestPacket;
        private const bool SORT_ORDER_BY = false;

        /// <summary>
        /// Middle part of the PJPlayerPrefs key for a saved donation progress list, placed between
        /// the donation sequence and the card number. For example, sequence 42 and card 7 give
        /// "42_DONATION_RECORD_NEW_7".
        /// </summary>
        private const string DONATION_RECORD_KEY = "_DONATION_RECORD_NEW_";

        /// <summary>
        /// Field separator inside one saved donation entry, which is written as user number, nick
        /// and quantity.
        /// </summary>
        private const char DONATION_SPLIT_KEY = '/';

        /// <summary>
        /// Donation increases waiting to be shown. The outer key is the donated card number and the
        /// inner key is the donating user number. Each value's Quantity sums the increases seen
        /// since that card's entry was last removed with RemoveCardNoFromDisplayDonationData.
        /// </summary>
        Dictionary<ulong, Dictionary<ulong, MessageProtocol.DonationProgress>> _displayDonationDataDictionary = new Dictionary<ulong, Dictionary<ulong, MessageProtocol.DonationProgress>>();

        public MessageServerManager_Clone() {
        }


        /// <summary>
        /// The base handler cast with as, so it is null when the base holds a handler of another
        /// type or none. Callers that can run early check for null before using it.
        /// </summary>
        MessageNetHandler_Clone messageNetHandler
        {
            get
            {
                return socketIONetHandlerBase as MessageNetHandler_Clone;
            }
        }

        #region ChatServerManagerBase
        /// <summary>
        /// Sets up the base with the MessageNetHandler_Clone singleton, the kStart server type and
        /// the negation of PJConfigHandler.IsLive() as the last argument. It then hooks
        /// ResponseDataFromServer so that incoming responses reach ProcessResponseData; if the cast
        /// handler is null, no delegate is registered.
        /// </summary>
        public override void Initialize(string serverUrl) {
            base.Initialize(serverUrl, NetSingleton<MessageNetHandler_Clone>.instance, StorageChatMessage.ChatServerType.kStart, !GSingleton<PJConfigHandler>.instance.IsLive());

            if(messageNetHandler != null) {
                messageNetHandler.SetProcessResponseDataDelegate(ResponseDataFromServer);
            }
        }

        /// <summary>
        /// Adds a false request flag and a false joined flag for every target value from SYSTEM up
        /// to, but not including, 6. JoinRoomEnumerator and IsRequestAble later read these flags
        /// per target.
        /// </summary>
        protected override void AllocateRequestChannelDictionary() {
            for(MessageProtocol.Target channel = MessageProtocol.Target.SYSTEM; (int)channel < 6; ++channel) {
                this.joinRequestChannelDictionary.Add((int)channel, false);
                this.joinedChannelDictionary.Add((int)channel, false);
                this.InsertLog("AllocateRequestChannelDictionary, channel= " + channel);
            }
        }

        /// <summary>
        /// Requests a general CHANNEL room with auto-assignment and group number 0, leaving the
        /// choice of room to the server. The room actually joined is read from the join response in
        /// ApplyJoin.
        /// </summary>
        protected override void JoinChannel() {
            //1. 모든 채팅채널에 가입되어 있어야 합니다.
            MessageProtocol.Request joinPacketRequest = new MessageProtocol.Request();

            joinPacketRequest.PacketType = MessageProtocol.PacketType.join;

            joinPacketRequest.JoinField = new MessageProtocol.Request.Join();
            joinPacketRequest.JoinField.JoinGroup = new MessageProtocol.GroupInfo();
            joinPacketRequest.JoinField.JoinGroup.Target = MessageProtocol.Target.CHANNEL;
            joinPacketRequest.JoinField.ChannelAutoAssign = true;
            joinPacketRequest.JoinField.JoinGroup.No = 0;

            StartCoroutine(JoinRoomEnumerator(joinPacketRequest));
        }

        /// <summary>
        /// 서버에 가입될때까지 JoinRequest를 5초간 간격으로 날립니다.
        /// </summary>
        public void JoinKingdomChannel(ulong kingdomNo) {
            // Room index stored for the KINGDOM target on this server type. When it already equals
            // kingdomNo, the user is in that kingdom room and no request is sent.
            long roomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex((int)MessageProtocol.Target.KINGDOM, chatServerType);

            if(roomIndex != -1 && roomIndex == (long)kingdomNo) {
                return;
            }

            //2. 킹덤에 속한 유저는 킹덤 채널에 가입해야 합니다.
            MessageProtocol.Request joinPacketRequest = new MessageProtocol.Request();

            joinPacketRequest.PacketType = MessageProtocol.PacketType.join;

            joinPacketRequest.JoinField = new MessageProtocol.Request.Join();

            joinPacketRequest.JoinField.JoinGroup = new MessageProtocol.GroupInfo();
            // A kingdom join names the kingdom number as its group number and does not set
            // auto-assignment.
            joinPacketRequest.JoinField.JoinGroup.Target = MessageProtocol.Target.KINGDOM;
            joinPacketRequest.JoinField.JoinGroup.No = kingdomNo;

            StartCoroutine(JoinRoomEnumerator(joinPacketRequest));
        }

        /// <summary>
        /// Coroutine shared by both join paths. It first waits frame by frame for the socket to
        /// open. It then stops if the target already has a pending request or is already joined.
        /// Otherwise it marks the target as requested and resends the packet every RE_JOIN_TIME
        /// seconds until ApplyJoin marks the target as joined.
        /// </summary>
        IEnumerator JoinRoomEnumerator(MessageProtocol.Request joinRequest) {
            if(this.messageNetHandler == null) {
                this.InsertLogError("JoinRoomEnumerator, messageNetHandler is null");
                yield break;
            }

            // Waits with no time limit. The loop ends only when the socket opens or when the
            // coroutine is stopped, as DisconnectFromServer does.
            while(true) {
                if(this.messageNetHandler.IsSocketOpen()) {
                    break;
                }

                yield return null;
            }

            // The pending and joined checks use the target value only, not the group number, so
            // all requests for the same target share one pair of flags.
            int channel = (int)joinRequest.JoinField.JoinGroup.Target;

            if(this.IsJoinRequestChannel(channel)) {
                yield break;
            }

            if(this.IsJoinedChannel(channel)) {
                yield break;
            }

            this.SetJoinReqeustChannelData(channel, true);

            this.InsertLog("JoinRoomEnumerator, Send Join. channel= " + channel);

            // Starting at RE_JOIN_TIME makes the first pass send at once. After each send the
            // timer resets to 0, so with frames of 0.016 s about 313 frames pass before the next
            // resend.
            float timer = RE_JOIN_TIME;

            while(!this.IsJoinedChannel(channel)) {
                timer += Time.deltaTime;

                // The send branch does not yield. The loop therefore rechecks the joined flag and
                // adds the same frame's deltaTime again, then yields in the else branch.
                if(timer >= RE_JOIN_TIME) {
                    this.messageNetHandler.SendBinaryData(BINARY_EVENT_NAME, joinRequest);
                    timer = 0;
                }
                else {
                    yield return null;
                }
            }

            this.InsertLog("JoinRoomEnumerator, Join. channel= " + channel);
        }

        /// <summary>
        /// Measures round-trip time. The current UTC tick count goes out in the latency packet, and
        /// ProcessResponseData subtracts it from the time at which the echo arrives.
        /// </summary>
        protected override void RequestHeartBeat() {
            if(_heartbeatRequestPacket == null) {
                _heartbeatRequestPacket = new MessageProtocol.Request();
                _heartbeatRequestPacket.PacketType = MessageProtocol.PacketType.latency;
                _heartbeatRequestPacket.LatencyField = new MessageProtocol.Request.Latency();
            }
            
            // Both ends of the measurement read DateTime.UtcNow on this device, so the result does
            // not depend on the server clock.
            _heartbeatRequestPacket.LatencyField.SendTime = System.DateTime.UtcNow.Ticks;

            this.messageNetHandler.SendBinaryData(BINARY_EVENT_NAME, _heartbeatRequestPacket);
        }

        /// <summary>
        /// Besides the base disconnect, stops every coroutine on this component. This ends any join
        /// loop that is still waiting for a socket or a join response.
        /// </summary>
        protected override void DisconnectFromServer() {
            base.DisconnectFromServer();

            this.StopAllCoroutines();
        }

        /// <summary>
        /// Delegate target registered in Initialize. Its bool tells the net handler whether the
        /// packet type was handled.
        /// </summary>
        bool ResponseDataFromServer(MessageProtocol.Response responseData) {
            return this.ProcessResponseData(responseData);
        }

        /// <summary>
        /// A channel can take requests only when the handler exists, its socket is open and
        /// ApplyJoin has marked that target as joined. RequestChat relies on this check before it
        /// reads the room index.
        /// </summary>
        public override bool IsRequestAble(int channel) {
            if(this.messageNetHandler == null) {
                return false;
            }

            if(!this.messageNetHandler.IsSocketOpen()) {
                return false;
            }
            
            if(!this.IsJoinedChannel(channel)) {
                return false;
            }

            return true;
        }
        #endregion //ChatServerManagerBase

        /// <summary>
        /// Sends a chat message to the room the user joined for the given target, using the local
        /// user's nick, user number and ID as the sender. It returns silently when the channel is
        /// not usable. It logs and returns when the stored room index is 0 or less, because the
        /// packet's group number must name a joined room.
        /// </summary>
        public void RequestChat(MessageProtocol.Target channel, string message) {
            int channelTarget = (int)channel;

            if(!this.IsRequestAble(channelTarget)) {
                return;
            }

            long chatRoomIndex = this.GetChannelRoomIndex(channelTarget);

            if(chatRoomIndex <= 0) {
                InsertLogError("SendChat, Room Index is -1. channel= " + channel);
                return;
            }

            MessageProtocol.Request chattingRequest = new MessageProtocol.Request();
            chattingRequest.PacketType = MessageProtocol.PacketType.chatting;

            chattingRequest.ChattingField = new MessageProtocol.Request.Chatting();
            chattingRequest.ChattingField.Sender = new MessageProtocol.User();
            chattingRequest.ChattingField.Sender.Nick = GSingleton<StorageUser>.instance.userData.nickName;
            chattingRequest.ChattingField.Sender.UserNo = GSingleton<StorageUser>.instance.userData.userNo;
            chattingRequest.ChattingField.Sender.Id = GSingleton<StorageUser>.instance.userData.userID;

            chattingRequest.ChattingField.ReceiveGroup = new MessageProtocol.GroupInfo();
            // The positive room index recorded by ApplyJoin becomes the receiving group number.
            chattingRequest.ChattingField.ReceiveGroup.No = (ulong)chatRoomIndex;
            chattingRequest.ChattingField.ReceiveGroup.Target = channel;
            chattingRequest.ChattingField.Message = message;

            this.messageNetHandler.SendBinaryData(BINARY_EVENT_NAME, chattingRequest);
        }

        /// <summary>
        /// Central dispatcher for live packets and for history replayed by ApplyJoin.
        /// isRegisterPacket is true only for replayed history. Handlers use it to skip effects on
        /// the local user, such as clearing kingdom data or updating card counts, that already
        /// happened when the packet was first live. It returns false for any packet type without a
        /// case and true otherwise.
        /// </summary>
        bool ProcessResponseData(MessageProtocol.Response responseData, bool isRegisterPacket = false) {
            // Latency packets arrive on every heartbeat, so they are left out of the log.
            if(responseData.PacketType != MessageProtocol.PacketType.latency) {
                this.InsertLog("ProcessBinaryData, Response Packet= " + responseData.PacketType);
            }

            switch(responseData.PacketType) {
                case MessageProtocol.PacketType.latency: {
                        // Ticks are 100 ns each. A packet stamped at 1,000,000,000 and answered at
                        // 1,001,500,000 gives 1,500,000 ticks, which is 150 ms.
                        this.currentLatency = System.DateTime.UtcNow.Ticks - responseData.LatencyField.SendTime;
                    }
                    break;

                case MessageProtocol.PacketType.join: {
                        this.ApplyJoin(responseData);
                    }
                    break;

                case MessageProtocol.PacketType.chatting: {
                        this.ApplyChat(responseData);
                    }
                    break;

                case MessageProtocol.PacketType.individualDonationUpdate: {
                        this.ApplyDonation(responseData, isRegisterPacket);
                    }
                    break;

                case MessageProtocol.PacketType.login: {
                        MessageProtocol.Response.Login loginData = responseData.LoginField;

                        // The login's receiving target selects which channel's set of logged-on
                        // users is updated. The Has check keeps each user number in that set only
                        // once.
                        int targetValue = (int)loginData.ReceiveGroup.Target;

                        if(!GSingleton<StorageChatMessage>.instance.HasLogonUserNo(targetValue, chatServerType, loginData.UserNo)) {
                            GSingleton<StorageChatMessage>.instance.AddLogonUserNo(targetValue, chatServerType, loginData.UserNo);
                        }
                    }
                    break;

                case MessageProtocol.PacketType.logout: {
                        MessageProtocol.Response.Logout logoutData = responseData.LogoutField;

                        int targetValue = (int)logoutData.ReceiveGroup.Target;

                        // Removes the user number only if it is present, so a logout for an
                        // unknown user changes nothing.
                        if(GSingleton<StorageChatMessage>.instance.HasLogonUserNo(targetValue, chatServerType, logoutData.UserNo)) {
                            GSingleton<StorageChatMessage>.instance.RemoveLogonUserNo(targetValue, chatServerType, logoutData.UserNo);
                        }
                    }
                    break;
                case MessageProtocol.PacketType.kingdomJoin: {
                        MessageProtocol.Response.KingdomJoin resultData = responseData.KingdomJoinField;

                        // The table string is a format pattern that takes the nick as argument 0.
                        // The resulting system line is stored in the KINGDOM channel with the
                        // packet's sequence and time stamp.
                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(551), resultData.Nick);

                        // The sender ID is empty because this packet carries only a user number
                        // and a nick.
                        ChatMessageData joinMessageData = new ChatMessageData(resultData.UserNo, string.Empty, resultData.Nick, resultData.Sequence, message, ChatType.kJoin, resultData.TimeStamp);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);
                    }
                    break;

                case MessageProtocol.PacketType.kingdomLeave: {
                        MessageProtocol.Response.KingdomLeave resultData = responseData.KingdomLeaveField;

                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(550), resultData.Nick);

                        ChatMessageData joinMessageData = new ChatMessageData(resultData.UserNo, string.Empty, resultData.Nick, resultData.Sequence, message, ChatType.kLeft, resultData.TimeStamp);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                        // Only a live leave by the local user clears the stored kingdom data.
                        // Replayed history may hold old leaves by the same user, and these must
                        // not clear a later membership.
                        if(!isRegisterPacket && resultData.UserNo == GSingleton<StorageUser>.instance.userNo) {
                            //자신의 탈퇴일 경우 유저의 킹덤정보를 비운다.
                            GSingleton<StorageUser>.instance.ClearKingdomData();
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMemberPromote: {
                        MessageProtocol.Response.KingdomMemberPromote resultData = responseData.KingdomMemberPromoteField;

                        // The promoted member type number is cast to KingdomMemberType and turned
                        // into a display name for format argument 2. Arguments 0 and 1 are the
                        // acting user's nick and the target's nick.
                        string targetMemberTypeName = FENNODEXUtil.GetKingdomUserMemberTypeName((KingdomMemberType)resultData.PromotedMemberType);

                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(801), resultData.KingUserNick, resultData.TargetUserNick, targetMemberTypeName);

                        // Kingdom system messages keep both the target user and the acting user;
                        // the acting user fills the last two constructor arguments.
                        KingdomSystemMessageData joinMessageData = new KingdomSystemMessageData(resultData.TargetUserNo, resultData.TargetUserNick, resultData.Sequence,
                                                                                                 message, ChatType.kPromote, resultData.TimeStamp, resultData.KingUserNo, resultData.KingUserNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                    }
                    break;

                case MessageProtocol.PacketType.kingdomMemberDemote: {
                        MessageProtocol.Response.KingdomMemberDemote resultData = responseData.KingdomMemberDemoteField;

                        // Mirrors the promote case, using the demoted member type and
                        // ChatType.kDemote.
                        string targetMemberTypeName = FENNODEXUtil.GetKingdomUserMemberTypeName((KingdomMemberType)resultData.DemotedMemberType);

                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(851), resultData.KingUserNick, resultData.TargetUserNick, targetMemberTypeName);

                        KingdomSystemMessageData joinMessageData = new KingdomSystemMessageData(resultData.TargetUserNo, resultData.TargetUserNick, resultData.Sequence,
                                                                                                 message, ChatType.kDemote, resultData.TimeStamp, resultData.KingUserNo, resultData.KingUserNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoinAccept: {
                        MessageProtocol.Response.KingdomJoinAccept resultData = responseData.KingdomJoinAcceptField;

                        // Accept and reject messages use the acting user's nick and the target's
                        // nick as format arguments 0 and 1.
                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(802), resultData.KingUserNick, resultData.TargetUserNick);

                        KingdomSystemMessageData joinMessageData = new KingdomSystemMessageData(resultData.TargetUserNo, resultData.TargetUserNick, resultData.Sequence,
                                                                                                 message, ChatType.kJoinAccept, resultData.TimeStamp, resultData.KingUserNo, resultData.KingUserNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoinReject: {
                        MessageProtocol.Response.KingdomJoinReject resultData = responseData.KingdomJoinRejectField;

                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(803), resultData.KingUserNick, resultData.TargetUserNick);

                        KingdomSystemMessageData joinMessageData = new KingdomSystemMessageData(resultData.TargetUserNo, resultData.TargetUserNick, resultData.Sequence,
                                                                                                 message, ChatType.kJoinReject, resultData.TimeStamp, resultData.KingUserNo, resultData.KingUserNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                    }
                    break;

                case MessageProtocol.PacketType.kingdomMasterDelegation: {
                        MessageProtocol.Response.KingdomMasterDelegation resultData = responseData.KingdomMasterDelegationField;

                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(800), resultData.KingUserNick, resultData.TargetUserNick);

                        KingdomSystemMessageData joinMessageData = new KingdomSystemMessageData(resultData.TargetUserNo, resultData.TargetUserNick, resultData.Sequence,
                                                                                                 message, ChatType.kDelegation, resultData.TimeStamp, resultData.KingUserNo, resultData.KingUserNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                        // When the local user receives the master role live, a top notification
                        // shows the same text. The cached kingdom data for the user's kingdom then
                        // gets SetDataAvailableTimeToNow. If the user has no kingdom base data, or
                        // the pool has no entry for that kingdom, only an error is logged.
                        if(!isRegisterPacket && resultData.TargetUserNo == GSingleton<StorageUser>.instance.userNo) {
                            //자신이 대상인 경우 상단 알림을 보여준다.
                            QUADABEX.MonoSingleton<TopNotification>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(865), message);

                            //자신이 대상인 경우 자신의 킹덤데이터를 갱신한다.
                            if(GSingleton<StorageUser>.instance.userData.kingdomBaseData != null) {
                                ulong userKingdomNo = GSingleton<StorageUser>.instance.userData.kingdomBaseData.kingdomNo;

                                KingdomData userKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(userKingdomNo);

                                if(userKingdomData != null) {
                                    userKingdomData.SetDataAvailableTimeToNow();
                                }
                                else {
                                    QUADABEX.Debug.LogErrorWithAdditionalData(this.GetLogPrefix() + "ResponseBinaryFromServer(PacketType.kingdomMasterDelegation), kingdomData is null. kingdomNo= ", userKingdomNo);
                                }
                            }
                            else {
                                InsertLogError("ResponseBinaryFromServer(PacketType.kingdomMasterDelegation), kingdomBaseData is null.");
                            }
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomBanish: {
                        MessageProtocol.Response.KingdomBanish resultData = responseData.KingdomBanishField;

                        string message = System.String.Format(QUADABEX.TableUIString.GetUIString(320), resultData.KingUserNick, resultData.TargetUserNick);

                        KingdomSystemMessageData joinMessageData = new KingdomSystemMessageData(resultData.TargetUserNo, resultData.TargetUserNick, resultData.Sequence,
                                                                                                 message, ChatType.kBanish, resultData.TimeStamp, resultData.KingUserNo, resultData.KingUserNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, joinMessageData);

                        // A live banish of the local user shows a toast and clears the stored
                        // kingdom data. In the lobby it also leaves any kingdom screen.
                        if(!isRegisterPacket && resultData.TargetUserNo == GSingleton<StorageUser>.instance.userNo) {
                            //자신이 대상인 경우 토스트 보여준다.
                            QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(message, 0.75f, 0f);

                            //자신의 추방일 경우 유저의 킹덤정보를 비운다.
                            GSingleton<StorageUser>.instance.ClearKingdomData();

                            // Outside the lobby, only the toast and the data clear happen.
                            if(SceneChanger.curScene == QUADABEX.SceneList.Lobby) {
                                if(QUADABEX.ContentsUIBase.currentView != null) {
                                    // For each of the twelve kingdom views listed, the whole view
                                    // stack is closed and kContentsMainView is pushed as the back
                                    // target. The kingdom view is then opened and any open popups
                                    // are closed. Any other view is left open.
                                    switch(QUADABEX.ContentsUIBase.currentView.viewNo) {
                                        case QUADABEX.UIViewNo.kKingdomMainView:
                                        case QUADABEX.UIViewNo.kKingdomSearchView:
                                        case QUADABEX.UIViewNo.kKingdomBattleInfoView:
                                        case QUADABEX.UIViewNo.kKingdomDeckSettingView:
                                        case QUADABEX.UIViewNo.kKingdomCardListView:
                                        case QUADABEX.UIViewNo.kKingdomCardDetailView:
                                        case QUADABEX.UIViewNo.kKingdomInfoView:
                                        case QUADABEX.UIViewNo.kKingdomDetailInfoView:
                                        case QUADABEX.UIViewNo.kKingdomSettingView:
                                        case QUADABEX.UIViewNo.kKingdomBattleRewardInfoView:
                                        case QUADABEX.UIViewNo.kKingdomBattlePersonalRewardView:
                                        case QUADABEX.UIViewNo.kKingdomBattleKingdomRewardView:
                                            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.CloseAllOpenView();
                                            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.AddView(QUADABEX.UIViewNo.kContentsMainView);
                                            QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kKingdomView).OpenView();

                                            if(QUADABEX.PopupBase.current != null) {
                                                QUADABEX.PopupBase.current.CloseAllPopup();
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                //킥 당한 메시지는 왔다 갔다 해도 토스트 메시지가 사라지지 않도록, 채팅창이 오픈되어 있으면 리프레시 한번 해주도록 한다.
                                MonoSingleton<ChattingView>.instance.RefreshChatView();
                            }
                        }
                    }
                    break;

                case MessageProtocol.PacketType.notice: {
                        MessageProtocol.Response.Notice resultData = null;
                        // A notice packet can carry several notices. Each one goes to
                        // TopNotification with its own sequence, start and end time and show
                        // count, all under the same title string.
                        for(int i = 0; i < responseData.NoticeField.Count; ++i) {
                            resultData = responseData.NoticeField[i];
                            QUADABEX.MonoSingleton<TopNotification>.instance.SetMessage(resultData.Sequence, resultData.StartTime, resultData.EndTime, resultData.ShowCount, QUADABEX.TableUIString.GetUIString(404), resultData.Message);
                        }
                    }
                    break;

                case MessageProtocol.PacketType.changeNickname: {
                        MessageProtocol.Response.ChangeNickname resultData = responseData.ChangeNicknameField;

                        string nickChangeMessage = System.String.Format(QUADABEX.TableUIString.GetUIString(1005), resultData.BeforeNick, resultData.AfterNick);

                        // The same user fills both the target fields and the acting-user fields,
                        // because a nick change involves only one user. The line goes to the
                        // KINGDOM channel.
                        KingdomSystemMessageData kingdomSystemMessageData
                                = new KingdomSystemMessageData(resultData.UserNo, resultData.AfterNick, resultData.Sequence, nickChangeMessage, ChatType.kChangeNick, resultData.TimeStamp, resultData.UserNo, resultData.AfterNick);

                        GSingleton<StorageChatMessage>.instance.AddChatData((int)MessageProtocol.Target.KINGDOM, chatServerType, kingdomSystemMessageData);

                    }
                    break;

                case MessageProtocol.PacketType.newKingdomReplay: {
                        ApplyKingdomBattleReplayChatData(responseData);
                    }
                    break;

                // Unknown packet types make the method return false without touching any store.
                default: {
                        return false;
                    }
            }
            return true;
        }

        /// <summary>
        /// Reads the sequence number from whichever payload field matches the packet type. Types
        /// without a case here, such as notice and newKingdomReplay, yield 0, and so do packets
        /// whose matching field is null.
        /// </summary>
        ulong GetSequence(MessageProtocol.Response rs) {
            ulong sequenceValue = 0;

            switch(rs.PacketType) {
                case MessageProtocol.PacketType.chatting: {
                        if(rs.ChattingField != null) {
                            sequenceValue = rs.ChattingField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.individualDonationUpdate: {
                        if(rs.IndividualDonationUpdateField != null) {
                            sequenceValue = rs.IndividualDonationUpdateField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomBanish: {
                        if(rs.KingdomBanishField != null) {
                            sequenceValue = rs.KingdomBanishField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoin: {
                        if(rs.KingdomJoinField != null) {
                            sequenceValue = rs.KingdomJoinField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomLeave: {
                        if(rs.KingdomLeaveField != null) {
                            sequenceValue = rs.KingdomLeaveField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMasterDelegation: {
                        if(rs.KingdomMasterDelegationField != null) {
                            sequenceValue = rs.KingdomMasterDelegationField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMemberPromote: {
                        if(rs.KingdomMemberPromoteField != null) {
                            sequenceValue = rs.KingdomMemberPromoteField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoinAccept: {
                        if(rs.KingdomJoinAcceptField != null) {
                            sequenceValue = rs.KingdomJoinAcceptField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoinReject: {
                        if(rs.KingdomJoinRejectField != null) {
                            sequenceValue = rs.KingdomJoinRejectField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMemberDemote: {
                        if(rs.KingdomMemberDemoteField != null) {
                            sequenceValue = rs.KingdomMemberDemoteField.Sequence;
                        }
                    }
                    break;

                case MessageProtocol.PacketType.changeNickname: {
                        if(rs.ChangeNicknameField != null) {
                            sequenceValue = rs.ChangeNicknameField.Sequence;
                        }
                    }
                    break;
            }

            return sequenceValue;
        }

        /// <summary>
        /// Comparison for List.Sort that orders packets by ascending sequence; for example,
        /// sequences 12, 10 and 11 sort into the order 10, 11, 12. Packets for which GetSequence
        /// returns 0 sort before all others.
        /// </summary>
        int SortPastChatBySequence(MessageProtocol.Response x, MessageProtocol.Response y) {
            ulong xSequenceValue = 0;
            ulong ySequenceValue = 0;

            xSequenceValue = GetSequence(x);

            ySequenceValue = GetSequence(y);

            if(xSequenceValue < ySequenceValue) {
                return -1;
            }
            else if(xSequenceValue > ySequenceValue) {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Handles the server's reply to a join. It records the joined room index for the target,
        /// caps the stored chat count at 50 and loads the list of logged-on users. It then marks
        /// the target as joined, which ends the matching JoinRoomEnumerator loop, and finally
        /// replays the channel's history.
        /// </summary>
        void ApplyJoin(MessageProtocol.Response packetResponse) {
            if(packetResponse.JoinField == null) {
                this.InsertLogError("ApplyJoin, packetResponse.Join is NULL");
                return;
            }

            MessageProtocol.Target channel = packetResponse.JoinField.JoinGroup.Target;

            // SYSTEM, USER and FRIENDS keep the default room index 1, which is positive, so
            // RequestChat accepts it. KINGDOM and CHANNEL take the group number sent by the
            // server.
            ulong chatRoomIndex = 1;

            switch(channel) {
                case MessageProtocol.Target.SYSTEM: {
                        break;
                    }

                case MessageProtocol.Target.USER: {
                        break;
                    }

                case MessageProtocol.Target.FRIENDS: {
                        break;
                    }

                case MessageProtocol.Target.KINGDOM: {
                        chatRoomIndex = packetResponse.JoinField.JoinGroup.No;
                        break;
                    }

                case MessageProtocol.Target.CHANNEL: {
                        chatRoomIndex = packetResponse.JoinField.JoinGroup.No;

                        // Joining the general channel also starts the kingdom join when the user
                        // belongs to a kingdom, so the kingdom room is requested right after the
                        // general room is joined.
                        ulong userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();

                        if(userKingdomNo > 0) {
                            this.JoinKingdomChannel(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
                        }
                    }
                    break;
            }

            int channelValue = (int)channel;

            GSingleton<StorageChatMessage>.instance.SetChannelRoomIndex(channelValue, chatServerType, (long)chatRoomIndex);

            GSingleton<StorageChatMessage>.instance.SetMaxChattingCount(channelValue, chatServerType, 50);

            GSingleton<StorageChatMessage>.instance.SetLogonUserNoList(channelValue, chatServerType, packetResponse.JoinField.OnUserNoList);

            this.SetJoinedChannelData((int)channel, true);

            // Donation, server message and chat records arrive as three separate lists. Merging
            // them and sorting by sequence replays the history in the order the server numbered
            // it.
            var chatList = new List<MessageProtocol.Response>();

            chatList.AddRange(packetResponse.JoinField.DonationRecordList);
            chatList.AddRange(packetResponse.JoinField.ServerMessageRecordList);
            chatList.AddRange(packetResponse.JoinField.ChatRecordList);

            chatList.Sort(SortPastChatBySequence);

            MessageProtocol.Response chatItem = null;
            for(int i = 0; i < chatList.Count; ++i) {
                chatItem = chatList[i];

                // Passing true marks each record as history, so the handlers skip their one-time
                // effects on the local user.
                this.ProcessResponseData(chatItem, true);
            }
        }

        /// <summary>
        /// Stores one live or replayed chat message for its receiving target; a target value of 0
        /// is skipped. The text first passes through FENNODEXUtil.ConvertPrefixToFixedChat, and the
        /// ChatMessageData is then built with the sender's number, ID and nick.
        /// </summary>
        void ApplyChat(MessageProtocol.Response packetResponse) {
            MessageProtocol.Response.Chatting resultData = packetResponse.ChattingField;

            MessageProtocol.Target channel = resultData.ReceiveGroup.Target;

            int channelValue = (int)channel;

            if(channelValue == 0) {
                return;
            }

            ulong sequenceValue = resultData.Sequence;

            //발신자
            MessageProtocol.User senderData = resultData.Sender;

            string convertedChat = FENNODEXUtil.ConvertPrefixToFixedChat(resultData.Message);

            QUADABEX.Debug.Log("[ChattingManager] ConvertedChat, " + convertedChat);

            //채팅 메시지 데이터 생성
            ChatMessageData messageData = new ChatMessageData
                (
                    senderData.UserNo,
                    senderData.Id,
                    senderData.Nick,
                    sequenceValue,
                    convertedChat,
                    ChatType.kChat,
                    resultData.TimeStamp
                );

            GSingleton<StorageChatMessage>.instance.AddChatData(channelValue, chatServerType, messageData);
        }

        /// <summary>
        /// Creates or updates a donation message, keyed in the store by target and sequence. The
        /// first packet for a sequence builds the card data and the message and adds it; every
        /// packet then refreshes the end time, progress list and count. When the local user
        /// registered the donation, per-user increases since the last saved copy are added to the
        /// display dictionary. The saved copy is then replaced, or deleted once the message is to
        /// be removed.
        /// </summary>
        void ApplyDonation(MessageProtocol.Response packetResponse, bool isRegisterPacket) {
            MessageProtocol.Response.IndividualDonationUpdate resultData = packetResponse.IndividualDonationUpdateField;

            MessageProtocol.Target channel = resultData.ReceiveGroup.Target;

            int channelValue = (int)channel;

            // The as cast yields null both when no message exists for this sequence and when the
            // stored message is not a donation. Either case creates a new message.
            DonationMessageData chatMessageData = GSingleton<StorageChatMessage>.instance.GetChatMessageData(channelValue, resultData.Sequence) as DonationMessageData;

            if(chatMessageData == null) {
                // The card data is built from the receiver's card number, the donation card table
                // number and the current donation quantity, with fixed values 1 and 0 for the
                // other two arguments.
                CardData cardData = new CardData
                    (
                        resultData.ReceiverCardNo,
                        (int)resultData.DonationCardTableNo,
                        1,
                        (int)resultData.DonationCardQuantity,
                        0
                    );

                chatMessageData = new DonationMessageData
                    (
                        resultData.DonationRegisterUserNo,
                        resultData.DonationRegisterUserId,
                        resultData.DonationRegisterUserNick,
                        resultData.Sequence,
                        resultData.ChattingMessage,
                        ChatType.kDonation,
                        resultData.TimeStamp,
                        (int)resultData.DonationCardLimitQuantity,
                        cardData
                    );

                GSingleton<StorageChatMessage>.instance.AddChatData(channelValue, chatServerType, chatMessageData);
            }

            chatMessageData.SetEndTime(resultData.EndTime);

            chatMessageData.SetDonationProgressList(resultData.DonationProgressList);

            chatMessageData.SetCounting((int)resultData.DonationCardQuantity);

            // Read after the updates above, so it reflects this packet's end time and count.
            bool isRemoveData = chatMessageData.IsRemoveData();

            #region Donation Animation
            // This bookkeeping runs only for the local user's own donation request on the matching
            // card. It also runs for replayed history; only the card count update inside it is
            // limited to live packets.
            if((resultData.DonationRegisterUserNo == GSingleton<StorageUser>.instance.userNo) &&
                (resultData.ReceiverCardNo == chatMessageData.donateCardData.cardNo)) {
                ulong cardNo = resultData.ReceiverCardNo;

                if(!isRegisterPacket) {
                    // The packet carries the receiver's current card quantity. This value
                    // overwrites both the user's stored card and the message's card, while each
                    // keeps its level and slot count.
                    int cardCurrentQuantity = (int)resultData.ReceiverCardQuantity;

                    #region Update Card Data
                    CardData userCardData = GSingleton<StorageUser>.instance.GetCardData(cardNo);

                    if(userCardData != null) {
                        userCardData.UpdateCardData(userCardData.level, cardCurrentQuantity, userCardData.slotCount);

                        chatMessageData.donateCardData.UpdateCardData(userCardData.level, cardCurrentQuantity, userCardData.slotCount);
                    }
                    else {
                        chatMessageData.donateCardData.UpdateCardData(chatMessageData.donateCardData.level, cardCurrentQuantity, chatMessageData.donateCardData.slotCount);

                        QUADABEX.Debug.LogErrorWithAdditionalData(this.GetLogPrefix() + "ApplyDonation, cardData is null. cardNo= ", cardNo);
                    }
                    #endregion

                    InsertLog("ApplyDonation, cardCurrentQuantity= " + cardCurrentQuantity);
                }

                //누적 기부내역 파악
                string key = resultData.Sequence + DONATION_RECORD_KEY + cardNo;

                // Per-user quantities saved after the previous packet for this donation; the
                // dictionary is empty the first time.
                var recordList = GetRecordDonationProgressListData(key);

                var donationProgressList = resultData.DonationProgressList;

                MessageProtocol.DonationProgress progress = null;

                ulong compareUserNo = 0;

                // For each donor, the increase is the new quantity minus the saved one. A donor
                // saved at 3 and now at 5 adds 2, a donor not yet saved adds the full quantity,
                // and a donor with no increase is skipped.
                for(int i = 0; i < donationProgressList.Count; ++i) {

                    progress = donationProgressList[i];

                    //타 사용자의 기부 체크
                    compareUserNo = progress.UserNo;

                    int donationQuantity = progress.Quantity;

                    //누적 기부 목록체크
                    if(recordList.ContainsKey(compareUserNo)) {
                        donationQuantity = progress.Quantity - recordList[compareUserNo].Quantity;

                        if(donationQuantity <= 0) {
                            continue;
                        }
                    }



#region Display List Update
                    // Entries are created lazily: first the card's inner dictionary, then a
                    // zero-quantity entry for the donor. This way the += below always has an entry
                    // to add to.
                    if(!_displayDonationDataDictionary.ContainsKey(cardNo)) {
                        _displayDonationDataDictionary.Add(cardNo, new Dictionary<ulong, MessageProtocol.DonationProgress>());
                    }

                    if(!_displayDonationDataDictionary[cardNo].ContainsKey(compareUserNo)) {
                        MessageProtocol.DonationProgress addInfoData = new MessageProtocol.DonationProgress();

                        addInfoData.UserNo = progress.UserNo;
                        addInfoData.Nick = progress.Nick;
                        addInfoData.Quantity = 0;
                        _displayDonationDataDictionary[cardNo].Add(compareUserNo, addInfoData);
                    }

                    _displayDonationDataDictionary[cardNo][compareUserNo].Quantity += donationQuantity;
#endregion //Display List Update
                }

                //최종 저장
                if(!isRemoveData) {
                    // Saving the whole current list makes the next packet's increases start from
                    // these totals.
                    SetDonationProgressListToString(resultData.DonationProgressList, key);
                }
                else {
                    // Once the message is to be removed, the saved record is deleted so that the
                    // key does not stay in PlayerPrefs.
                    QUADABEX.PJPlayerPrefs.DeleteKey(key);
                }
            }
#endregion //Donation Animation

            // The removal flag is set last, after the record has been saved or deleted.
            if(isRemoveData) {
                chatMessageData.SetRemoveData(true);
            }
        }

        /// <summary>
        /// Turns a new kingdom battle replay into a replay chat entry. Users are numbered by their
        /// position in the packet. Scores must hold at least two entries, because indexes 0 and 1
        /// are read. The entry goes to the packet's receiving target, and the time stamp is also
        /// passed to the RecordData as text.
        /// </summary>
        void ApplyKingdomBattleReplayChatData(MessageProtocol.Response packetResponse) {
            MessageProtocol.Response.NewKingdomReplay resultData = packetResponse.NewKingdomReplayField;

            var channel = resultData.ReceiveGroup.Target;

            ulong userNo = resultData.UserNo;

            QUADABEX.GameResult gameResult = (QUADABEX.GameResult)resultData.GameResult;

            QUADABEX.TeamColor winnerTeamColor = (QUADABEX.TeamColor)resultData.WinnerTeamColor;

            Dictionary<int, ReplayUserData> userList = new Dictionary<int, ReplayUserData>();

            for(int i = 0; i < resultData.Users.Count; ++i) {
                userList.Add(i, new ReplayUserData(resultData.Users[i]));
            }

            RecordData replayData = new RecordData(
                            QUADABEX.BattleModeType.KingdomFriendshipBattle,
                            userNo,
                            gameResult,
                            -1,       //SKip
                            (byte)resultData.Scores[0].CastleScore, //AttackCastleCount
                            (byte)resultData.Scores[1].CastleScore, //DefenceCastleCount
                            (byte)resultData.Scores[0].Score,       //AttackWinCount
                            (byte)resultData.Scores[1].Score,       //DefenceWinCount
                            userList,
                            resultData.TimeStamp.ToString(),
                            string.Empty
                        );

            KingdomReplayMessageData messageData = new KingdomReplayMessageData(resultData.UserNo, string.Empty,resultData.Sequence, resultData.Comment, 
                ChatType.kKingdomReplay, resultData.TimeStamp, replayData, winnerTeamColor);

            GSingleton<StorageChatMessage>.instance.AddChatData((int)channel, chatServerType, messageData);
        }

        /// <summary>
        /// Parses one saved entry made of user number, separator, nick, separator and quantity.
        /// int.Parse and ulong.Parse throw on non-numeric fields, and fewer than three fields makes
        /// the index access throw.
        /// </summary>
        MessageProtocol.DonationProgress ConvertToDonationProgress(string data) {
            string[] stringArray = data.Split(DONATION_SPLIT_KEY);

            MessageProtocol.DonationProgress target = new MessageProtocol.DonationProgress()
            {
                UserNo = ulong.Parse(stringArray[0]),
                Nick = stringArray[1],
                Quantity = int.Parse(stringArray[2])
            };
            return target;
        }

        /// <summary>
        /// Passes the user number, separator, nick, separator and quantity to Util.StringFormat, in
        /// the same field order that ConvertToDonationProgress splits.
        /// </summary>
        string DonationProgressToString(MessageProtocol.DonationProgress donationProgress) {
            string target = Util.StringFormat(donationProgress.UserNo.ToString(),
                                                DONATION_SPLIT_KEY.ToString(),
                                                donationProgress.Nick,
                                                DONATION_SPLIT_KEY.ToString(),
                                                donationProgress.Quantity.ToString());
            return target;
        }

        /// <summary>
        /// Loads the saved list under key and indexes it by user number. An empty list gives an
        /// empty dictionary, and a repeated user number is logged while the first entry is kept.
        /// </summary>
        Dictionary<ulong, MessageProtocol.DonationProgress> GetRecordDonationProgressListData(string key) {
            Dictionary<ulong, MessageProtocol.DonationProgress> recordDonationProgressDictionary = new Dictionary<ulong, MessageProtocol.DonationProgress>();
            List<string> donationProgressListData = QUADABEX.PJPlayerPrefs.GetList(key);

            if(donationProgressListData.Count > 0) {
                MessageProtocol.DonationProgress donationProgress = null;
                for(int i = 0; i < donationProgressListData.Count; ++i) {
                    donationProgress = ConvertToDonationProgress(donationProgressListData[i]);

                    if(recordDonationProgressDictionary.ContainsKey(donationProgress.UserNo)) {
                        QUADABEX.Debug.LogErrorWithAdditionalData(this.GetLogPrefix() + "GetRecordDonationListData, donationProgressDictionary already conatin key. key= ", donationProgress.UserNo);
                        continue;
                    }

                    recordDonationProgressDictionary.Add(donationProgress.UserNo, donationProgress);
                }
            }

            return recordDonationProgressDictionary;
        }

        /// <summary>
        /// Replaces the saved list under key with one string per progress entry, in list order.
        /// </summary>
        void SetDonationProgressListToString(List<MessageProtocol.DonationProgress> donationProgressList, string key) {
            List<string> donationProgressListToString = new List<string>();

            for(int i = 0; i < donationProgressList.Count; ++i) {
                donationProgressListToString.Add(DonationProgressToString(donationProgressList[i]));
            }

            QUADABEX.PJPlayerPrefs.SetList(key, donationProgressListToString);
        }

        /// <summary>
        /// True while any card still has increases waiting to be shown.
        /// </summary>
        public bool HasDisplayDonationData() {
            return (this._displayDonationDataDictionary.Count > 0);
        }

        /// <summary>
        /// Non-generic enumerator over the display dictionary. Each Key is a card number and each
        /// Value is a Dictionary&lt;ulong, DonationProgress&gt; of donors. Calling
        /// RemoveCardNoFromDisplayDonationData, or applying a donation, while enumerating changes
        /// the dictionary and invalidates the enumerator.
        /// </summary>
        public IDictionaryEnumerator GetDisplayDonationDataDictionaryEnumerator() {
            return this._displayDonationDataDictionary.GetEnumerator();
        }

        /// <summary>
        /// Drops all pending increases for one card. Dictionary.Remove ignores a card number that
        /// is not present.
        /// </summary>
        public void RemoveCardNoFromDisplayDonationData(ulong cardNo) {
            this._displayDonationDataDictionary.Remove(cardNo);
        }
    }
}
