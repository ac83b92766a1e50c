/*
 * Tests of the user and chat storage, driven through local servers and the stepped player loop. A
 * local socket.io server takes one WebSocket client, answers its connect and then pushes join,
 * chat and donation events as binary events; the test checks the kingdom channel's chat list once
 * all three are stored. A kingdom JSON reply is turned into KingdomData, and its member, card,
 * deck, non-unit card and wealth lookups are checked. A quest becomes receivable once its count
 * reaches the table's target and stops being so after a reward reply from a local HTTP server
 * marks it complete. Each wait goes through StepUntil, which steps frames until its condition
 * holds or fails after 10 seconds.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FENNODEX;
using QUADABEX;
using Xunit;
using static LobbyScene;

// The tests that stand on StorageUser and the chat storage.
public partial class KingdomTests
{
    /// <summary>
    /// A socket.io server on 127.0.0.1 standing in for the message server: it takes one client
    /// over WebSocket (Engine.IO 4), accepts its connect and sends it binary events.
    /// </summary>
    private sealed class LocalSocketIOServer : IDisposable
    {
        /// <summary>
        /// Serve awaits a single GetContextAsync, so this listener serves only the first client
        /// that connects.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Set on the Serve task; SendBinaryEvent uses it, so call that only after isConnected is
        /// true.
        /// </summary>
        private WebSocket _socket;
        public readonly int port;
        /// <summary>
        /// Volatile because the Serve task writes it and the test thread polls it in StepUntil.
        /// </summary>
        public volatile bool isConnected;
        // The binary events the client sent, each a request.
        public readonly List<MessageProtocol.Request> requests = new List<MessageProtocol.Request>();

        public LocalSocketIOServer()
        {
            port = NetworkTests.FreePort();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            // Serve runs in the background so the constructor returns at once and the client can
            // connect later.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            HttpListenerContext context = await _listener.GetContextAsync();
            // The request is upgraded to a WebSocket with no subprotocol.
            _socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
            // Engine.IO open packet: type 0 followed by the handshake JSON with the session id;
            // this must come first, before any socket.io traffic.
            await SendText("0{\"sid\":\"s1\",\"upgrades\":[],\"pingInterval\":25000,\"pingTimeout\":60000,\"maxPayload\":1000000}");

            // Each receive reads at most 4096 bytes into this shared buffer.
            byte[] buffer = new byte[4096];
            while (_socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                // Binary frames carry binary event attachments; each is turned into a Request,
                // under a lock because the list can be read from the test thread.
                if (result.MessageType == WebSocketMessageType.Binary)
                {
                    lock (requests)
                    {
                        requests.Add(MessageProtocol.Request.Deserialize(new ArraySegment<byte>(buffer, 0, result.Count).ToArray()));
                    }
                }
                // Every frame, binary ones included, is also read as text to look for the connect
                // packet.
                string text = Encoding.UTF8.GetString(buffer, 0, result.Count);
                // "40" is an Engine.IO message (4) holding a socket.io CONNECT (0) on the default
                // namespace; the reply carries the namespace sid, and only then is the client
                // counted as connected.
                if (text.StartsWith("40"))
                {
                    await SendText("40{\"sid\":\"n1\"}");
                    isConnected = true;
                }
            }
        }

        private Task SendText(string text)
        {
            return _socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
        }

        public void SendBinaryEvent(MessageProtocol.Response response)
        {
            // "451-" is an Engine.IO message (4), socket.io BINARY_EVENT (5) with one attachment,
            // and the placeholder num 0 refers to the binary frame sent next; Wait keeps the
            // header ahead of its attachment.
            SendText("451-[\"binaryEvent\",{\"_placeholder\":true,\"num\":0}]").Wait();
            _socket.SendAsync(new ArraySegment<byte>(MessageProtocol.Response.SerializeToBytes(response)), WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    [Fact]
    public void ChatAndDonationPacketsReachTheKingdomChannelInOrder()
    {
        // The kingdom target's integer value is the channel key both the chat storage and
        // IsRequestAble take.
        int kingdomChannel = (int)MessageProtocol.Target.KINGDOM;
        MessageProtocol.GroupInfo kingdomGroup = new MessageProtocol.GroupInfo { Target = MessageProtocol.Target.KINGDOM, No = 31 };
        // Milliseconds since the Unix epoch, the unit the TimeStamp and EndTime fields use.
        long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;

        using (LocalSocketIOServer server = new LocalSocketIOServer())
        {
            // Made inside a frame, as under Unity, so the socket hands its events to the main loop.
            UnityEngine.PlayerLoop.Step();
            // Points the client at the socket.io path of the local server.
            NetSingleton<MessageServerManager_Clone>.instance.Initialize("http://127.0.0.1:" + server.port + "/socket.io/");
            StepUntil(() => server.isConnected);

            // The kingdom channel's join reply opens the room the chat is kept in.
            MessageProtocol.Response join = new MessageProtocol.Response { PacketType = MessageProtocol.PacketType.join };
            join.JoinField = new MessageProtocol.Response.Join { JoinGroup = kingdomGroup, OnUserNoList = new List<ulong> { 5 } };
            server.SendBinaryEvent(join);
            // The join reply's effect is seen through IsRequestAble turning true for the kingdom
            // channel.
            StepUntil(() => NetSingleton<MessageServerManager_Clone>.instance.IsRequestAble(kingdomChannel));

            MessageProtocol.Response chat = new MessageProtocol.Response { PacketType = MessageProtocol.PacketType.chatting };
            chat.ChattingField = new MessageProtocol.Response.Chatting
            {
                ReceiveGroup = kingdomGroup,
                Sequence = 11,
                Sender = new MessageProtocol.User { UserNo = 5, Id = "g5", Nick = "five" },
                Message = "hello",
                TimeStamp = now,
            };
            // Sequences 11, 12 and 13 set the order the channel is expected to keep.
            server.SendBinaryEvent(chat);

            MessageProtocol.Response donation = new MessageProtocol.Response { PacketType = MessageProtocol.PacketType.individualDonationUpdate };
            donation.IndividualDonationUpdateField = new MessageProtocol.Response.IndividualDonationUpdate
            {
                ReceiveGroup = kingdomGroup,
                Sequence = 12,
                ReceiverCardNo = 77,
                DonationCardTableNo = 101,
                DonationCardQuantity = 1,
                DonationCardLimitQuantity = 5,
                DonationRegisterUserNo = 5,
                DonationRegisterUserId = "g5",
                DonationRegisterUserNick = "five",
                ChattingMessage = "card please",
                EndTime = now + 600000,
                TimeStamp = now,
                DonationProgressList = new List<MessageProtocol.DonationProgress> { new MessageProtocol.DonationProgress { UserNo = 6, Nick = "six", Quantity = 1 } },
            };
            server.SendBinaryEvent(donation);

            // Another client's text with the fixed-chat prefix but no chat number is kept as it came.
            chat.ChattingField.Sequence = 13;
            chat.ChattingField.Message = "###FixedChat&five:5";
            // The chat object is reused; it is serialized at send time, so the earlier event still
            // went out with sequence 11 and "hello".
            server.SendBinaryEvent(chat);

            // They may be handed over in any order; the channel keeps them by sequence.
            StepUntil(() => GSingleton<StorageChatMessage>.instance.GetChatMessageDataList(kingdomChannel).Count == 3);

            // A copy of the stored list, taken once the count reaches 3, is what the asserts read.
            List<ChatMessageData> messages = new List<ChatMessageData>(GSingleton<StorageChatMessage>.instance.GetChatMessageDataList(kingdomChannel));
            Assert.Equal(3, messages.Count);
            // Index 2 holds sequence 13, the highest of the three.
            Assert.Equal("###FixedChat&five:5", messages[2].message);
            Assert.Equal(ChatType.kChat, messages[0].chatType);
            Assert.Equal(11UL, messages[0].sequence);
            Assert.Equal("hello", messages[0].message);
            Assert.Equal("five", messages[0].nickName);

            // Sequence 12 sits between the two chats; IsType also checks the entry is exactly
            // DonationMessageData.
            DonationMessageData donationMessage = Assert.IsType<DonationMessageData>(messages[1]);
            Assert.Equal(ChatType.kDonation, donationMessage.chatType);
            Assert.Equal(1, donationMessage.currentCount);
            Assert.Equal(5, donationMessage.maxCount);
            Assert.Equal(101, donationMessage.donateCardData.tableNo);
            // Reads the progress entry for user 6, who gave 1 card.
            Assert.Equal(1, donationMessage.GetDonationQuantity(6));
            // EndTime is 600000 ms (ten minutes) after now.
            Assert.False(donationMessage.IsRemoveData());

            // Disconnects before the using block disposes the server.
            NetSingleton<MessageNetHandler_Clone>.instance.DisconnectFromServer(true);
        }
    }

    [Fact]
    public void KingdomReplyIsReadIntoKingdomData()
    {
        string json = "{\"kingdom\":{\"kingdomNo\":31,\"kingdomName\":\"north\",\"kingdomMarkPattern\":2,\"kingdomMarkSymbol\":4,"
                    + "\"kingdomLevel\":3,\"kingdomExp\":250,\"roundScore\":40,\"seasonScore\":900,\"createdTime\":\"1700000000000\","
                    + "\"members\":[{\"userNo\":5,\"nick\":\"five\",\"level\":9,\"tier\":3,\"type\":6,\"roundScore\":12,\"joinTime\":\"1700000100000\"},"
                    + "{\"userNo\":6,\"nick\":\"six\",\"level\":4,\"tier\":2,\"type\":2}],"
                    + "\"waitingMembers\":[{\"userNo\":8,\"nick\":\"eight\",\"level\":2}],"
                    + "\"cards\":[{\"no\":77,\"tableNo\":101,\"level\":2,\"quantity\":3,\"like\":4},{\"no\":78,\"tableNo\":102,\"level\":1,\"quantity\":1}],"
                    + "\"decks\":[{\"idx\":1,\"cards\":[{\"cardNo\":78},{\"cardNo\":77}]}],"
                    + "\"nonUnitCards\":[{\"unitSummonType\":4,\"level\":2},{\"unitSummonType\":5,\"level\":1}],"
                    + "\"wealth\":[{\"tableNo\":8,\"quantity\":1500}]}}";

        HTTPResponse reply = HTTPResponse.Parse(json);
        // DecodeDic gives the reply as a dictionary; only its "kingdom" entry is converted.
        KingdomData kingdomData = KingdomData.ConvertToData(reply.DecodeDic()["kingdom"]);

        Assert.Equal(31UL, kingdomData.kingdomNo);
        Assert.Equal("north", kingdomData.kingdomBaseData.kingdomName);
        // The JSON's kingdomMarkSymbol value 4 is expected under the Symbol key.
        Assert.Equal(4, kingdomData.kingdomBaseData.kingdomMarkTableNoDictionary[LogoType.Symbol]);
        Assert.Equal(3, kingdomData.kingdomLevel);
        Assert.Equal(250, kingdomData.kingdomExp);
        Assert.Equal(40, kingdomData.kingdomRoundScore);
        Assert.Equal(900, kingdomData.kingdomSeasonScore);
        // createdTime stays the string it came as, not a number.
        Assert.Equal("1700000000000", kingdomData.kingdomCreatedTime);

        // Members are kept in array order; the waiting member 8 is not among them.
        Assert.Equal(new List<ulong> { 5, 6 }, kingdomData.kingdomMembersUserNoList);
        UserData king = kingdomData.GetKingdomUserData(5);
        // The member's UserData is the very instance the shared pool holds for user 5.
        Assert.Same(king, GSingleton<UserDataPoolManager>.instance.GetUserData(5));
        Assert.Equal("five", king.nickName);
        // Member type 6 in the JSON is expected as King, and the member's roundScore as the battle
        // round score.
        Assert.Equal(KingdomMemberType.King, king.kingdomUserData.memberType);
        Assert.Equal(12, king.kingdomUserData.kingdomBattleRoundScore);
        // A waiting member is only found in the wait-approve dictionary.
        Assert.Null(kingdomData.GetKingdomUserData(8));
        Assert.Equal("eight", kingdomData.kingdomWaitApproveUserDictionary[8].nickName);

        // Deck idx 1 is expected under kDeck_01, with the cards in the order given, 78 then 77.
        Assert.Equal(new List<ulong> { 78, 77 }, kingdomData.kingdomDeckDataDictionary[(int)KingdomDeckNo.kDeck_01].cardUnitNoList);
        Assert.Equal(101, kingdomData.GetKingdomCardData(77).tableNo);
        Assert.Equal(3, kingdomData.GetKingdomCardData(77).quantity);
        // The card entry is a KingdomCardData, which carries the like count (4 for card 77).
        Assert.Equal(4, Assert.IsType<KingdomCardData>(kingdomData.GetKingdomCardData(77)).like);
        // unitSummonType 4 is expected as Camp and 5 as Guardian.
        Assert.Equal(2, kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Camp).unitLevel);
        Assert.Equal(1, kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Guardian).unitLevel);
        Assert.Equal(1500UL, kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint));
        // A wealth type absent from the reply reads as 0.
        Assert.Equal(0UL, kingdomData.GetKingdomWealthQuantity(WealthType.KingdomExp));
    }

    [Fact]
    public void EventQuestIsReceivableOnceItsCountIsReachedUntilItsRewardIsTaken()
    {
        // Quest detail 60201 (602_QuestDetail) asks for a count of 3.
        StorageUser storageUser = GSingleton<StorageUser>.instance;

        // A count of 2 is below the target of 3, so nothing is receivable yet.
        storageUser.SetQuestData(501, new AchievementData(501, 60201, 2, false, 0));
        Assert.False(storageUser.IsReceivableAchievement(501));

        storageUser.SetQuestData(501, new AchievementData(501, 60201, 3, false, 0));
        Assert.True(storageUser.IsReceivableAchievement(501));
        // Quest 502 was never set, so it is not receivable.
        Assert.False(storageUser.IsReceivableAchievement(502));

        // Taking the reward: the server's reply marks the quest complete.
        PJConfigHandler.ConfigData configData = GSingleton<PJConfigHandler>.instance.configData;
        // The server settings are saved here and restored in the finally block.
        int devMode = configData.devMode;
        string manualIP = configData.manualIP;
        int gameServerPort = configData.gameServerPort;
        // Every path gets the same reply: quest 501 at count 3, complete.
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => "{\"quest\":{\"tableNo\":501,\"detailTableNo\":60201,\"count\":3,\"isComplete\":true}}"))
        {
            try
            {
                configData.devMode = (int)PJConfigHandler.DEV_MODE.MANUAL;
                configData.manualIP = "127.0.0.1";
                configData.gameServerPort = server.port;
                bool rewarded = false;
                // The callback's arguments are ignored; only its being called ends the wait.
                GSingleton<GameInfoNetManager>.instance.RequestQuestReward(501, (shopItemNoList, productDataList, productDataListFromPack) => rewarded = true);
                StepUntil(() => rewarded);
            }
            finally
            {
                // Restored even when StepUntil's assertion throws, so later tests see the original
                // settings.
                configData.devMode = devMode;
                configData.manualIP = manualIP;
                configData.gameServerPort = gameServerPort;
            }
        }

        // The reward reply has replaced the stored quest with the completed one.
        Assert.True(storageUser.GetQuestData(501).isComplete);
        Assert.False(storageUser.IsReceivableAchievement(501));
    }
}
