/*
 * Drives the game's HTTP and TCP clients against servers that the tests run on the loopback
 * address. HTTP tests point every server setting at one LocalHttpServer. Its reply function picks
 * a JSON body by request path, and its request list records what arrived, in order. The
 * constructor saves the server settings and Dispose restores them; xUnit builds one instance per
 * test, so every test gets this pair. The TCP test runs its own listener on a task that reads
 * frames with a 10-byte header and answers pings and a GameStart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FENNODEX;
using IxviLio;
using QUADABEX;
using Xunit;
using static LobbyScene;

[Collection("Tables")]
public class NetworkTests : IDisposable
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 standing in for the game's servers: it answers each POST
    /// with the reply the test gives for its path and records the bodies. It stops with the test.
    /// </summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Maps a request path, without its leading slash, to the JSON text sent back; it is called
        /// on the serving task for each request.
        /// </summary>
        private readonly Func<string, string> _reply;

        /// <summary>
        /// Holds the path and body of each request in arrival order. Requests are served one at a
        /// time, so a test that waits for each reply can index this list by call order.
        /// </summary>
        public readonly List<KeyValuePair<string, string>> requests = new List<KeyValuePair<string, string>>();
        public readonly int port;

        public LocalHttpServer(Func<string, string> reply)
        {
            _reply = reply;
            port = FreePort();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            // Serving runs on the thread pool so the constructor returns at once; the task ends
            // when Dispose closes the listener.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes the pending GetContextAsync throw, and that is how
                // the loop ends after Dispose.
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                // Locked because this runs on the serving task while the test thread reads the
                // list.
                lock (requests)
                {
                    requests.Add(new KeyValuePair<string, string>(path, body));
                }

                byte[] reply = Encoding.UTF8.GetBytes(_reply(path));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                // Close finishes the response, so the client sees a complete reply and its
                // callback can run.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    internal static int FreePort()
    {
        // Port 0 lets the OS choose a free loopback port; the probe is stopped so the HTTP
        // listener can bind that port next.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static void PointServersAt(int port)
    {
        // All three ports get the same value, so login, game and billing requests all reach the
        // one local server and are told apart only by path.
        PJConfigHandler.ConfigData configData = GSingleton<PJConfigHandler>.instance.configData;
        configData.devMode = (int)PJConfigHandler.DEV_MODE.MANUAL;
        configData.manualIP = "127.0.0.1";
        configData.loginServerPort = port;
        configData.gameServerPort = port;
        configData.billingServerPort = port;
    }

    private readonly int _devMode;
    private readonly string _manualIP;
    private readonly int[] _ports;

    public NetworkTests()
    {
        UnityEngine.PlayerLoop.Reset();
        // Saved per test instance so Dispose can restore exactly what was configured before
        // PointServersAt changed it.
        PJConfigHandler.ConfigData configData = GSingleton<PJConfigHandler>.instance.configData;
        _devMode = configData.devMode;
        _manualIP = configData.manualIP;
        _ports = new int[] { configData.loginServerPort, configData.gameServerPort, configData.billingServerPort };
    }

    // The settings go back to the shipped ones for the other tests.
    public void Dispose()
    {
        UnityEngine.PlayerLoop.Reset();
        PJConfigHandler.ConfigData configData = GSingleton<PJConfigHandler>.instance.configData;
        configData.devMode = _devMode;
        configData.manualIP = _manualIP;
        configData.loginServerPort = _ports[0];
        configData.gameServerPort = _ports[1];
        configData.billingServerPort = _ports[2];
    }

    [Fact]
    public void GuestSignInGetsItsIdAndTheLoginReply()
    {
        // The sign-in path gets a new id. Every other path, including login/guest, gets the login
        // reply with userNo 7 and key k7.
        using (LocalHttpServer server = new LocalHttpServer(path => path == "signin/guest" ? "{\"id\":\"g1\"}" : "{\"userNo\":7,\"key\":\"k7\",\"requireToSetNick\":false}"))
        {
            PointServersAt(server.port);
            // An empty stored id makes the platform ask for a new one; the check on requests[1]
            // below expects that sign-in to have been request 0.
            EncryptedPlayerPrefs.SetString("LOGIN_GUEST_ID", string.Empty);

            GuestLoginPlatform platform = new GuestLoginPlatform();
            platform.Initialize();
            bool? signedIn = null;
            // signedIn stays null until the callback fires, so StepUntil can tell "not yet" apart
            // from a failed sign-in.
            platform.Login(isSuccess => signedIn = isSuccess);
            StepUntil(() => signedIn != null);

            Assert.True(signedIn);
            Assert.Equal("g1", EncryptedPlayerPrefs.GetString("LOGIN_GUEST_ID"));

            // LoginView's login request with the new id.
            HTTPRequest request = new HTTPRequest("login/guest");
            request.EncodeInt("osType", 1);
            request.EncodeStr("id", EncryptedPlayerPrefs.GetString("LOGIN_GUEST_ID"));
            HTTPResponse login = null;
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, (HTTPResponse res, object[] param) => login = res);
            StepUntil(() => login != null);

            // userNo is read through the decoded dictionary as an unsigned 64-bit value, hence
            // 7UL.
            Assert.Equal(7UL, login.DecodeDic()["userNo"].DecodeUInt64());
            Assert.Equal("k7", login.DecodeStr("key"));
            Assert.False(login.DecodeBool("requireToSetNick"));
            Assert.Equal("login/guest", server.requests[1].Key);
            Assert.Contains("\"id\":\"g1\"", server.requests[1].Value);
            // Cleared again so the id from this test does not reach other tests that read
            // LOGIN_GUEST_ID.
            EncryptedPlayerPrefs.SetString("LOGIN_GUEST_ID", string.Empty);
        }
    }

    [Fact]
    public void MyInfoRequestHandsTheReplyToTheCaller()
    {
        // Every path gets the same reply. serverTime is sent as a JSON string, so it is read back
        // with DecodeStr rather than as a number.
        using (LocalHttpServer server = new LocalHttpServer(path => "{\"serverTime\":\"1700000000000\",\"userNo\":7,\"cards\":[{\"no\":3,\"tableNo\":101}]}"))
        {
            PointServersAt(server.port);

            HTTPResponse myInfo = null;
            GSingleton<GameInfoNetManager>.instance.RequestMyInfo("k7", 7, res => myInfo = res);
            StepUntil(() => myInfo != null);

            // Only one request is made, so index 0 is the my/info call carrying the key passed in.
            Assert.Equal("my/info", server.requests[0].Key);
            Assert.Contains("\"key\":\"k7\"", server.requests[0].Value);
            Assert.Equal("1700000000000", myInfo.DecodeStr("serverTime"));
            Assert.Equal(101, myInfo.DecodeArr("cards")[0].DecodeInt("tableNo"));
        }
    }

    [Fact]
    public void AnErrorTheCallerLeavesOpensTheBoxAndAnEndedSessionGoesBackToLogin()
    {
        // The message box prefab as it holds its parts, for this test only: 1 title, 2 message,
        // 100 the buttons grid with 1 OK and 2 Cancel.
        UnityEngine.GameObject prefab = ResourceLoader.LoadResource<UnityEngine.GameObject>("UIPrefab/MessagePopup");
        LobbyScene.MakePart<UILabel>(prefab, "1_Title");
        LobbyScene.MakePart<UILabel>(prefab, "2_Message");
        UnityEngine.GameObject grid = LobbyScene.MakePart<UIGrid>(prefab, "100_Buttons").gameObject;
        LobbyScene.MakePart<UILabel>(LobbyScene.MakePart<UIButton>(grid, "1_Ok").gameObject, "Label");
        LobbyScene.MakePart<UILabel>(LobbyScene.MakePart<UIButton>(grid, "2_Cancel").gameObject, "Label");
        MessagePopup prefabPopup = prefab.AddComponent<MessagePopup>();

        // Every path answers with the KeyExpired error code, so whatever request the nick check
        // sends receives that error.
        using (LocalHttpServer server = new LocalHttpServer(path => "{\"errorCode\":" + (int)MainServerErrorCode.KeyExpired + "}"))
        {
            try
            {
                PointServersAt(server.port);

                // The nick check takes its own codes only, so it leaves this one to the handler.
                MessagePopup before = MessagePopup.currentMessagePopup;
                GSingleton<GameInfoNetManager>.instance.RequestNickCheck("taken", (punctuation, whitespace, prohibited, length, duplicate, words) => Assert.Fail("reached the caller"));
                // Waits until a popup other than the one present before the request is shown.
                StepUntil(() => MessagePopup.currentMessagePopup != before);

                Dictionary<int, UILabel> labels = MessagePopup.currentMessagePopup.gameObject.GetChildList<UILabel>();
                Assert.Equal("Caution", labels[1].text);
                Assert.Equal("Your login has expired. Please log in again.", labels[2].text);
                // Clicking button 1 of grid 100, the OK button, is what the test expects to set
                // the next scene to Login.
                MessagePopup.currentMessagePopup.gameObject.GetChildList<UIGrid>()[100].gameObject.GetChildList<UIButton>()[1].OnClick();
                Assert.Equal(SceneList.Login, SceneChanger.nextScene);
            }
            finally
            {
                // Removes the component added to the loaded prefab even when an assertion fails;
                // the parts made by MakePart stay.
                UnityEngine.Object.DestroyImmediate(prefabPopup);
            }
        }
    }

    #region PvP TCP
    /// <summary>
    /// Replaces the client's message stub and event sink: it records every packet handed to it,
    /// returns true for each one, and ignores all events.
    /// </summary>
    private sealed class RecordingStub : IRmiStub, INetClientEvent
    {
        public readonly List<KeyValuePair<Protocol.PacketType, Protocol.Response>> packets = new List<KeyValuePair<Protocol.PacketType, Protocol.Response>>();

        public bool ProcessReceivedMessage(ReceivedMessage receivedMessage, Protocol.Response responseData)
        {
            packets.Add(new KeyValuePair<Protocol.PacketType, Protocol.Response>(receivedMessage.packet_type, responseData));
            return true;
        }

        public void OnException(string message) { }
        public void OnInfomation(string message) { }
        public void OnJoinServerComplete(Protocol.ErrorCode errorCode) { }
        public void OnLeaveServer(string message) { }
        public void OnPacketProcessed(Protocol.PacketType packetType) { }
    }

    /// <summary>
    /// NetworkStream.Read may return fewer bytes than asked, so this loops until size bytes are in.
    /// A count of 0 means the peer closed, and the test fails instead of looping forever.
    /// </summary>
    private static byte[] ReadExactly(NetworkStream stream, int size)
    {
        byte[] buffer = new byte[size];
        int read = 0;
        while (read < size)
        {
            int count = stream.Read(buffer, read, size - read);
            Assert.True(count > 0, "connection closed");
            read += count;
        }

        return buffer;
    }

    // The server side of TCPClient's framing: a 10-byte PacketHeader, then the body.
    private static KeyValuePair<Protocol.PacketType, Protocol.Request> ReadRequest(NetworkStream stream)
    {
        // The header carries the body's type and length; for example, a Size of 6 reads exactly 6
        // more bytes as the Request.
        Protocol.PacketHeader header = Protocol.PacketHeader.Deserialize(ReadExactly(stream, 10));
        return new KeyValuePair<Protocol.PacketType, Protocol.Request>(header.Type, Protocol.Request.Deserialize(ReadExactly(stream, header.Size)));
    }

    private static void WriteResponse(NetworkStream stream, Protocol.PacketType packetType, Protocol.Response response)
    {
        // The body is serialized first so its length can go into the header. Header then body is
        // the order in which ReadRequest reads them.
        byte[] body = Protocol.Response.SerializeToBytes(response);
        byte[] header = Protocol.PacketHeader.SerializeToBytes(new Protocol.PacketHeader { Type = packetType, Size = body.Length });
        stream.Write(header, 0, header.Length);
        stream.Write(body, 0, body.Length);
    }

    [Fact]
    public void TcpClientExchangesAPingAndAGameStartWithTheServer()
    {
        // Port 0 gets a free loopback port, which is read back for the client's Connect.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        List<KeyValuePair<Protocol.PacketType, Protocol.Request>> received = new List<KeyValuePair<Protocol.PacketType, Protocol.Request>>();
        // Set in the finally block to end the server loop.
        ManualResetEventSlim testDone = new ManualResetEventSlim();

        // Answers pings (the handshake and the heartbeats) and the GameStart; ends with the test.
        Task server = Task.Run(() =>
        {
            using (TcpClient connection = listener.AcceptTcpClient())
            {
                NetworkStream stream = connection.GetStream();
                // Polling DataAvailable with a 5 ms sleep keeps the loop from blocking in Read, so
                // it notices testDone and exits.
                while (testDone.IsSet == false)
                {
                    if (stream.DataAvailable == false)
                    {
                        Thread.Sleep(5);
                        continue;
                    }

                    KeyValuePair<Protocol.PacketType, Protocol.Request> request = ReadRequest(stream);
                    // Locked because the test thread searches this list while the server task adds
                    // to it.
                    lock (received)
                    {
                        received.Add(request);
                    }

                    if (request.Key == Protocol.PacketType.Ping)
                    {
                        // Echoes the request's HandShake flag and stamps the current time in Unix
                        // milliseconds. Requests of other types are recorded but get no reply.
                        WriteResponse(stream, Protocol.PacketType.Ping, new Protocol.Response
                        {
                            Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                            Ping = new Protocol.Response.PingRes { HandShake = request.Value.Ping.HandShake },
                        });
                    }
                    else if (request.Key == Protocol.PacketType.GameStart)
                    {
                        // Seq 1 and SUCCEED are the values the test checks on the stub's side.
                        WriteResponse(stream, Protocol.PacketType.GameStart, new Protocol.Response
                        {
                            Seq = 1,
                            GameStart = new Protocol.Response.GameStartRes { Status = Protocol.GameStatus.SUCCEED, Mana = 5 },
                        });
                    }
                }
            }
        });

        RecordingStub stub = new RecordingStub();
        TCPClient client = new TCPClient();
        client.netClientEventInterface = stub;
        try
        {
            client.Connect("127.0.0.1", port);
            client.AttachStub(stub);

            // Each step raises pending client exceptions, then processes received data. A positive
            // currentServerPingTime shows that the handshake ping got its reply.
            StepUntil(() =>
            {
                client.UpdateException();
                client.FrameMove(true);
                return client.currentServerPingTime > 0;
            });
            // The client's first frame is the handshake ping. The stub still has no packets, so
            // the ping reply was not handed to it.
            Assert.Equal(Protocol.PacketType.Ping, received[0].Key);
            Assert.True(received[0].Value.Ping.HandShake);
            Assert.Empty(stub.packets);

            Protocol.Request request = new Protocol.Request();
            request.GameStart = new Protocol.Request.GameStartReq();
            request.GameStart.LastPacketSeq = 0;
            Assert.True(client.SendProtobuf(Protocol.PacketType.GameStart, request));

            // Waits until the GameStart reply reaches the stub as its first packet.
            StepUntil(() =>
            {
                client.UpdateException();
                client.FrameMove(true);
                return stub.packets.Count == 1;
            });
            KeyValuePair<Protocol.PacketType, Protocol.Request> gameStart;
            lock (received)
            {
                gameStart = received.Find(r => r.Key == Protocol.PacketType.GameStart);
            }
            Assert.NotNull(gameStart.Value.GameStart);
            Assert.Equal(Protocol.PacketType.GameStart, stub.packets[0].Key);
            Assert.Equal(Protocol.GameStatus.SUCCEED, stub.packets[0].Value.GameStart.Status);
            Assert.Equal(1UL, stub.packets[0].Value.Seq);
        }
        finally
        {
            // The order matters. testDone is set first so the server loop exits and closes its
            // connection; then the test waits at most 10 seconds for that task; then the client
            // and listener are closed.
            testDone.Set();
            server.Wait(10000);
            client.Disconnect();
            listener.Stop();
        }
    }
    #endregion
}
