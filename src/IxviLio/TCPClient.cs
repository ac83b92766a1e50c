/*
 * Connects to a single TCP server and exchanges protobuf messages, each framed as a fixed-size
 * encrypted header slot followed by an encrypted body. Reads run as a chain of async socket
 * callbacks that push finished messages into a concurrent queue. FrameMove drains that queue on
 * the caller's thread and offers each message to the attached stubs in order until one claims it.
 * Errors seen on callback threads are only recorded by SocketExceptionReservationDisconnect;
 * UpdateException must be called later to disconnect and notify the event handler. Handshake pings
 * measure round-trip time, heartbeat pings keep the link alive, and both update the estimate of
 * the server clock gap.
 */
namespace IxviLio
{
    using UnityEngine;
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using Debug = QUADABEX.Debug;

    //-----------------------------------------------------------------------------
    // 소켓 클라이언트 API 클래스
    // 주의 - 여러개의 서버에 접속하지 못함(서버 하위에 다중 라운드 제공)
    //-----------------------------------------------------------------------------
    public class TCPClient : IRmiHost, IRmiStub
	{
		// 심하게 끊겨왔다고 인지하여 서버 접속이 끊기는 시간
		const float EXCEPTION_TIME = 5.0f;
		/// <summary>
		/// Size of the sliding window of handshake ping samples that the average ping is taken
		/// over.
		/// </summary>
		const int AVERAGE_PING_CHECK_COUNT = 3;
		/// <summary>
		/// Size of the sliding window of server clock gap samples that the average gap is taken
		/// over.
		/// </summary>
		const int AVERAGE_SERVER_TIME_GAP_CHECK_COUNT = 10;
		/// <summary>
		/// The sender pads every header to this fixed size, and the reader always waits for exactly
		/// this many header bytes; Crypto.UsingAES128 picks which of the two sizes applies.
		/// </summary>
		const int NORMAL_HEADER_PACKET_SIZE = 10;
		const int CRYPTO_AES128_HEADER_PACKET_SIZE = 24;

		/// <summary>
		/// Kept together with the address so that OnReadDataCallBack can reconnect to the same
		/// endpoint after a connection reset.
		/// </summary>
		private int _connectingServerPort;
        private TcpClient _tcpClient = null;
        private NetworkStream _networkStream = null;
        private ConnectionState _currentConnectionState = ConnectionState.kDisconnected;

        /// <summary>
        /// Allocated once in the constructor and reused for every incoming header; its length fixes
        /// how many header bytes each read waits for.
        /// </summary>
        private byte[] _headerBuffer = null;
        /// <summary>
        /// Header bytes gathered so far for the current header, which may arrive over several
        /// partial reads.
        /// </summary>
        private int _headerReceivedBufferSize = 0;
        private System.Timers.Timer _heartbeatTimer = null;

		/// <summary>
		/// Static, so every instance shares it; FrameMove overwrites it with the Seq of each
		/// response it processes.
		/// </summary>
		private static ulong _currentProcessSequenceNo = 0;
		private INetClientEvent _netClientEventInterface = null;
        private string _connectingServerAddress = string.Empty;
        /// <summary>
        /// This flag and the message below are set from callback and timer threads and are consumed
        /// by UpdateException.
        /// </summary>
        private bool _hasServerException = false;
        private string _serverException = null;
        /// <summary>
        /// Seconds accumulated by CheckServerResponseTime; ProcessReceivedMessage resets it to zero
        /// for every message handled.
        /// </summary>
        private double _serverExceptionWaitTime = 0.0;
        private bool _isServerNoResponseTimeException = false;

        /// <summary>
        /// Heartbeat timer interval in milliseconds. Initialize replaces it with 0.75 of the table
        /// value, so a table value of 4000 gives 3000.
        /// </summary>
        private double _heartbeatTableTime = 1000.0;
		/// <summary>
		/// Both request objects are built once and then sent again on every ping of their kind.
		/// </summary>
		private Protocol.Request _heartBeatPingRequest = null;
		private Protocol.Request _pingRequest = null;

		/// <summary>
		/// Filled by the read callbacks on socket threads and drained by FrameMove, which is why it
		/// is a concurrent queue.
		/// </summary>
		private ConcurrentQueue<ReceivedMessage> _receivedMessageQueue = new ConcurrentQueue<ReceivedMessage>();
        private List<IRmiStub> _stubList = new List<IRmiStub>();

        private long _pingRequestTimeTicks = 0;
        /// <summary>
        /// True from a successful handshake ping send until its response arrives, so that only one
        /// handshake ping is outstanding at a time.
        /// </summary>
        private bool _isPingRequested = false;
        private double _currentServerPingTime = 0.0;
        private double _averageServerPingTime = 0.0;
        /// <summary>
        /// Holds the newest AVERAGE_PING_CHECK_COUNT samples; the total list below keeps every
        /// sample, but only in reporter mode.
        /// </summary>
        private LinkedList<double> _serverPingTimeRecordList = new LinkedList<double>();
        private LinkedList<double> _serverPingTimeTotalRecordList = new LinkedList<double>();

		// 서버의 시간과 단말기의 시간을 비교하여서 얼마나 차이가 나는지를 구해준다.
		private long _currentServerGapTimeTicks = 0;
		/// <summary>
		/// A positive value means the server clock is ahead of this device's UTC clock.
		/// </summary>
		private long _averageServerGapTimeTicks = 0;
		private LinkedList<long> _serverGapTimeRecordList = new LinkedList<long>();

		/// <summary>
		/// Unix epoch; server times are milliseconds counted from this instant.
		/// </summary>
		private DateTime _originTime = new DateTime(1970, 1, 1);

		/// <summary>
		/// Rides through BeginRead as its state object and carries the target buffer, an optional
		/// payload and the continuation to run once the read completes.
		/// </summary>
		class TransferDataForReceive
        {
            private byte[] _readBuffer;
            private object _dataObject;
            private System.Action<byte[]/*readBuffer*/ , object/*dataObject*/, int/*readBufferSize*/> _receiveSuccessAction;

			public TransferDataForReceive(byte[] readBuffer_, object object_, System.Action<byte[]/*readBuffer*/, object/*dataObject*/, int/*readBufferSize*/> receiveSuccessAction_)
            {
                _readBuffer = readBuffer_;
                _dataObject = object_;
                _receiveSuccessAction = receiveSuccessAction_;
            }

			/// <summary>
			/// Hands the continuation the byte count that EndRead returned.
			/// </summary>
			public void InvokeSuccessAction(int readBufferSize)
            {
                if(null != _receiveSuccessAction)
                {
                    _receiveSuccessAction(_readBuffer, _dataObject, readBufferSize);
                }
            }
        }

		// 현재 서버 핑 타임
		public double currentServerPingTime
        {
            get
            {
                return _currentServerPingTime;
            }
        }

		// 평균 서버 핑타임
		public double averageServerPingTime
        {
            get
            {
                return _averageServerPingTime;
            }
        }

		// 평균 서버 시간 틱 갭
		public long averageServerGapTimeTicks
		{
			get
			{
				return _averageServerGapTimeTicks;
			}
		}

		// 현재 패킷 처리 시퀀스 넘버
		public static ulong currentProcessSequenceNo
        {
            // Static, so every instance reports the same value.
            get
            {
                return _currentProcessSequenceNo;
            }
        }

		// 네트워크 클라이언트 이벤트 핸들러
		public INetClientEvent netClientEventInterface
        {
            // Must be set before the connection completes, because OnConnect, ReadBodySuccess and
            // FrameMove call it without a null check.
            set
            {
                _netClientEventInterface = value;
            }
            get
            {
                return _netClientEventInterface;
            }
        }

        // 현재 접속중인가 상태
		public ConnectionState currentConnectionState
        {
            get
            {
                return _currentConnectionState;
            }
        }

		//
		// TCPClient 생성자
		// 어떤 상황에서도 Destroy하지 않는다. 즉, 1 Run-time에 대해서 1 Connection.
		public TCPClient()
        {
			// The header buffer size is fixed here from the crypto mode; it must match
			// GetHeaderBufferSize for the read loop to frame messages correctly.
			int headerBufferSize = GetHeaderBufferSize();
			_headerBuffer = new byte[headerBufferSize];
            Debug.LogWarning("[TCPClient] TCPClient, Allocation TCPClient");
		}

        private int GetHeaderBufferSize()
        {
            return Crypto.UsingAES128 ? CRYPTO_AES128_HEADER_PACKET_SIZE : NORMAL_HEADER_PACKET_SIZE;
		}

		//
		// IRmiStub interface implements
		// IRmiStub이 갖는 method 이름과 동일하면 안 된다. 자동 등록/해제되는 인터페이스로 만들려고 했으나,
        // 서버에 요청하는 시점에 다른 함수가 호출되면서 버그 가능성이 생성되어 수동 방식으로 변경됨.
		public void AttachStub(IRmiStub stub)
        {
            // Adding the same stub twice is ignored, so each stub is asked at most once per
            // message.
            if (_stubList.Contains(stub) == true)
            {
                return;
            }

            _stubList.Add(stub);
        }

		/// <summary>
		/// Removing a stub that was never attached does nothing.
		/// </summary>
		public void DetachStub(IRmiStub stub)
        {
            _stubList.Remove(stub);
        }

		public void DetachStubAll()
        {
            _stubList.Clear();
        }

		//
		// Check for server response time
		// 타임아웃 체크용. Idle 상태에서만 계산한다. 아니면 자주 타임아웃 날 수 있다.
		void CheckServerResponseTime()
        {
            // Once the timeout has fired it stays silent until Connect clears the flag.
            if (true == _isServerNoResponseTimeException)
            {
                return;
            }

            // Uses Unity's frame delta, so this must run on the main thread; at 60 fps, about 300
            // frames without a processed message reach the 5-second limit.
            _serverExceptionWaitTime += Time.deltaTime;

            if (_serverExceptionWaitTime >= EXCEPTION_TIME)
            {
                SocketExceptionReservationDisconnect("No response disconnect");
                _isServerNoResponseTimeException = true;
            }
        }

		/// <summary>
		/// Call regularly from the main thread; it performs a disconnect that was recorded earlier,
		/// so OnLeaveServer fires before OnException.
		/// </summary>
		public void UpdateException()
        {
            if(_hasServerException == false)
            {
                return;
            }

            Debug.LogWarning("[TCPClient] UpdateException, _exception= " + _serverException);
            Disconnect(_serverException);

            if (null != _netClientEventInterface)
            {
                _netClientEventInterface.OnException("SocketErrorReservationDisconnect, " + _serverException);
            }

            _hasServerException = false;
        }


		//
		// Initialize
		void Initialize(string address, int port)
        {
            //
            // 해당 주소의 어드레스가 아이피 어드레스인가 호스트네임인가를 확인
            IPAddress[] ipAddressForHostName = Dns.GetHostAddresses(address);
            // The family of the first resolved address decides whether the socket is IPv4 or IPv6.
            AddressFamily addressFamily = ipAddressForHostName[0].AddressFamily;
            Debug.Log("[TCPClient] Initialize, addressFamily= " + addressFamily);

            _tcpClient = new TcpClient(addressFamily);

            // Only row 1 of the init table is read; if that row is missing, the 1000 ms default
            // stays in place.
            QUADABEX.TableInitTableData tableInitData = QUADABEX.TableInitTable.GetData(1);
            if(null != tableInitData)
            {
                _heartbeatTableTime = tableInitData.heartBeatTime * 0.75;
            }

			// _tcpClient is now set, so this call takes the normal connect path instead of coming
			// back here.
			Connect(address, port);
		}

		//
		// Connection
		public void Connect(string address, int port)
        {
            // On the first call, and after Disconnect has set the client to null, the socket is
            // rebuilt through Initialize, which resolves the host again and then calls back in.
            if(true == ReferenceEquals(_tcpClient, null))
            {
                Initialize(address, port);
                return;
            }

            _connectingServerAddress = address;
            _connectingServerPort = port;
            Debug.Log("[TCPClient] Connet, Try connect. address= " + _connectingServerAddress + ":" +_connectingServerPort);

            // Clearing the timeout state lets CheckServerResponseTime start counting again for the
            // new connection.
            _serverExceptionWaitTime = 0;
            _isServerNoResponseTimeException = false;

            // Clear received message
            _receivedMessageQueue.Clear();

			// Ping
			_pingRequestTimeTicks = 0;
            // Clearing this flag lets SendPing issue a fresh handshake ping once the connection is
            // up.
            _isPingRequested = false;
			_serverPingTimeRecordList.Clear();
            _serverPingTimeTotalRecordList.Clear();

			// Server Time
			_serverGapTimeRecordList.Clear();

			// Detach all stubs for calling packet handlers
			DetachStubAll();
            // Attach mine
            AttachStub(this);

            try
            {
                // BeginConnect returns at once and OnConnect runs later on a thread-pool thread;
                // synchronous failures land in the catch below.
                _tcpClient.BeginConnect(address, port, OnConnect, null);
                _currentConnectionState = ConnectionState.kConnecting;
            }
            catch (SocketException exception)
            {
                Debug.LogErrorOnLocal("[TCPClient] Connect, Failed to connect. error=" + exception.ErrorCode);
                SocketExceptionReservationDisconnect(exception.ToString());
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The state is set to kConnected before SendPing, which
        /// returns early in any other state, and before the read loop starts.
        /// </summary>
        private void OnConnect(IAsyncResult asyncResult)
        {
            try
            {
				_tcpClient.EndConnect(asyncResult);
				_currentConnectionState = ConnectionState.kConnected;
				_networkStream = _tcpClient.GetStream();

				// The event handler is called directly here, so it must already be assigned.
				_netClientEventInterface.OnInfomation("Connected");
				_netClientEventInterface.OnJoinServerComplete(Protocol.ErrorCode.NONE_E);

				Debug.Log("[TCPClient] OnConnect, Connection success.");

                SendPing();

				//
				// Read data
				StartReadHeader();

                // The timer is created only once and reused on every reconnect, so its interval is
                // fixed by the heartbeat time known at the first connection.
                if (null == _heartbeatTimer)
                {
                    _heartbeatTimer = new System.Timers.Timer();
                     _heartbeatTimer.Elapsed += new System.Timers.ElapsedEventHandler(HandleHeartBeat);
                    // Falls back to one second when the table time is zero or negative.
                    double intervalTime = 1000;
                    if (_heartbeatTableTime > 0)
                    {
                        intervalTime = _heartbeatTableTime;
                    }
                    _heartbeatTimer.Interval = intervalTime;
                }

                SetHeartBeatActive(true);
            }
            catch (SocketException exception)
            {
                Debug.LogErrorOnLocal("[TCPClient] OnConnect, Failed to connect. error=" + exception.ErrorCode);
                SocketExceptionReservationDisconnect(exception.ToString());
                return;
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Disconnect
        public void Disconnect(string serverExceptionMessage = "")
        {
            // The heartbeat is stopped first. Setting _tcpClient to null makes the next Connect
            // rebuild the socket, and it lets any pending read callback see that the close was
            // intended.
            SetHeartBeatActive(false);

            if (null != _tcpClient)
            {
                _tcpClient.Close();
                _tcpClient = null;
            }

            if (null != _networkStream)
            {
                _networkStream.Close();
                _networkStream = null;
            }

            Debug.LogWarning("[TCPClient] Disconnect, Socket disconnecting.");

            _currentConnectionState = ConnectionState.kDisconnected;

            if (_netClientEventInterface != null)
            {
                // The reason is an empty string when the disconnect was requested directly rather
                // than caused by a recorded error.
                _netClientEventInterface.OnLeaveServer(serverExceptionMessage);
            }
        }

        /// <summary>
        /// Only records the error; the disconnect happens on the next UpdateException call. A
        /// second error before then overwrites the first message.
        /// </summary>
        private void SocketExceptionReservationDisconnect(string exceptionString)
        {
            _hasServerException = true;
            _serverException = exceptionString;
        }

        //
        // Write data
        private void WriteData(IAsyncResult asyncResult)
        {
            // Completion callback for BeginWrite; write failures surface here, after SendProtobuf
            // has already returned true.
            try
            {
                _networkStream.EndWrite(asyncResult);
            }
            catch (Exception e)
            {
                SocketExceptionReservationDisconnect(e.ToString());
            }
        }

        //
        // Send data
        // 서버로 Packet 데이터를 보냅니다.
        public bool SendProtobuf(Protocol.PacketType packetType, Protocol.Request requestBody)
        {
			// With no network interface available, the send is refused and a disconnect is
			// recorded.
			if (false == System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
			{
				Debug.LogWarning("[TCPClient] SendProtobuf, NetworkInterface not available");
                SocketExceptionReservationDisconnect("NotConnectingServer");

				return false;
			}

            if (null == _tcpClient)
            {
                Debug.LogError("[TCPClient] SendProtoBuf, _tcpClient is null");
                return false;
            }

            if( false == _tcpClient.Connected)
            {
                Debug.LogError("[TCPClient] SendProtoBuf, _tcpClient not connected to server");
                return false;
            }

            //  서버에서 체크
            requestBody.Time = (long)Util.ConvertDateTimeToUnixTime(DateTime.UtcNow);

            // Sending requires a connected socket. The request's Time field is stamped with the
            // current Unix time just above, before it is serialized.
            try
            {
                // Serialize request
                byte[] valueByteArray = Protocol.Request.SerializeToBytes(requestBody);

                // Encrypt value
                byte[] encryptedValueByteArray = Crypto.AESEncrypt128(valueByteArray);

                // Create packet header
                Protocol.PacketHeader valueHeader = new Protocol.PacketHeader();
                // The header's Size is the encrypted body length, so the reader allocates and
                // reads exactly that many bytes.
                valueHeader.Type = packetType;
                valueHeader.Size = encryptedValueByteArray.Length;

                // Serialize
                byte[] headerByteArray = Protocol.PacketHeader.SerializeToBytes(valueHeader);

                // Encrypt
                byte[] encryptedHeaderByteArray = Crypto.AESEncrypt128(headerByteArray);

                // 생성한 바이트 배열에 패킷 바이트 배열을 넣는다.
                int headerPacketSize = GetHeaderBufferSize();
                // For example, in AES mode a 32-byte encrypted body gives 24 + 32 = 56 bytes, with
                // the body starting at offset 24.
                byte[] packetByteArray = new byte[headerPacketSize + encryptedValueByteArray.Length];
                encryptedHeaderByteArray.CopyTo(packetByteArray, 0);

				// 헤더 공간의 나머지를 'a'로 채운다.
				for (int i = encryptedHeaderByteArray.Length; i < headerPacketSize; i++)
                {
                    // Pads the encrypted header out to the fixed slot size that the receiver
                    // expects.
                    packetByteArray.SetValue((byte)'a', i);
                }

                encryptedValueByteArray.CopyTo(packetByteArray, headerPacketSize);

                // The write is asynchronous; true means it was queued, not delivered.
                _networkStream.BeginWrite(packetByteArray, 0, packetByteArray.Length, WriteData, null);
                return true;
            }
            catch (Exception exception)
            {
                Debug.LogErrorWithAdditionalData("[TCPClient] SendProtoBuf, Exception= ", exception);
                SocketExceptionReservationDisconnect(exception.ToString());
            }

            return false;
        }

        //
        // 데이터 수신 루틴

        private void ReadData(byte[] readBuffer, int readBufferOffset, int readBufferSize, System.Action<byte[]/*readBuffer*/, object/*objectData*/, int/*readBufferSize*/> receiveSuccessAction, object objectData = null)
        {
            if (null == _networkStream)
            {
                Debug.LogError("[TCPClient] ReadyToReceive, _networkStream is null.");
                return;
            }

            // The continuation travels in the state object, so a single callback can serve both
            // header reads and body reads.
            TransferDataForReceive transferData = new TransferDataForReceive(readBuffer, objectData, receiveSuccessAction);
            _networkStream.BeginRead(readBuffer, readBufferOffset, readBufferSize, OnReadDataCallBack, transferData);
        }

        /// <summary>
        /// Runs on a socket thread. The stream is copied to a local because Disconnect may set the
        /// field to null at any moment.
        /// </summary>
        private void OnReadDataCallBack(System.IAsyncResult asyncResult)
        {
            try
            {
                TransferDataForReceive transferData = asyncResult.AsyncState as TransferDataForReceive;
                NetworkStream networkStream = _networkStream;
                // Disconnect closed the stream while this read waited.
                if (null == networkStream)
                {
                    return;
                }
                int readBufferSize = networkStream.EndRead(asyncResult);
                // The continuation issues the next read, so the receive loop keeps itself going
                // entirely from callbacks, with one read outstanding at a time.
                transferData.InvokeSuccessAction(readBufferSize);
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    // A reset connection is redialed at once to the stored address and port,
                    // without going through UpdateException.
                    Connect(_connectingServerAddress, _connectingServerPort);
                }
                else
                {
                    SocketExceptionReservationDisconnect(e.ToString());
                }

                return;
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
                // The stream was closed under the read: by Disconnect, or by the connection breaking.
                if (null != _tcpClient)
                {
                    // _tcpClient is null only after Disconnect, so an intended close records no
                    // error.
                    SocketExceptionReservationDisconnect(e.ToString());
                }
            }
        }

        //
        //
        //
        private void SendHeartBeatPing()
        {
            // Heartbeats go out only while connected.
            if (_currentConnectionState != ConnectionState.kConnected)
            {
                return;
            }

            Protocol.Request request = GetHeartBeatPingRequest();
            // This request has HandShake set to false, so its response updates only the clock gap
            // and not the ping time.
            SendProtobuf(Protocol.PacketType.Ping, request);
        }

        //
        //
        //
        private void HandleHeartBeat(System.Object source, System.Timers.ElapsedEventArgs e)
        {
            // Runs on the timer's thread-pool thread, not on Unity's main thread.
            SendHeartBeatPing();
            Debug.LogWarning("[TCPClient] HandleHeartBeat");
        }

        // HeartBeat 타이머 On/Off
        public void SetHeartBeatActive(bool isActive)
        {
            // Does nothing until OnConnect has created the timer.
            if (false == ReferenceEquals(null, _heartbeatTimer))
            {
                _heartbeatTimer.Enabled = isActive;
            }
        }


        //
        // Ping Request & Response & Result
        // 접속 후 핑을 요청하고 서버로부터 응답이 들어오면 핑의 성능을 확인하여서 현재 연결 속도를 결정
        // 이후 주기적으로 Ping Request Heart Beat를 전송한다.
        private void SendPing()
        {
			// FrameMove calls this every frame; these two guards reduce those calls to a single
			// handshake ping per response.
			if (_currentConnectionState != ConnectionState.kConnected)
			{
				return;
			}
			if (_isPingRequested == true)
			{
				return;
			}

            Protocol.Request request = GetPingRequest();
            // The send time is taken only after a successful send, and the flag is set only then,
            // so a failed send can be retried on the next frame.
            if (SendProtobuf(Protocol.PacketType.Ping, request) == true)
            {
				// 나중에 오차가 안 생기도록 서버로 패킷을 보낸 가까운 시점으로 잡는다.
				_pingRequestTimeTicks = System.DateTime.UtcNow.Ticks;
                Debug.LogWarning("[TCPClient] SendPing, Request ping ticks= " + _pingRequestTimeTicks);
                _isPingRequested = true;
            }
        }

		/// <summary>
		/// Reused for every heartbeat; HandShake false tells ProcessReceivedMessage to skip the
		/// ping-time measurement.
		/// </summary>
		private Protocol.Request GetHeartBeatPingRequest()
		{
			// Heart Beat으로 보내는 PingRequest
			if (_heartBeatPingRequest == null)
			{
				_heartBeatPingRequest = new Protocol.Request();
				_heartBeatPingRequest.Ping = new Protocol.Request.PingReq();
				_heartBeatPingRequest.Ping.HandShake = false;
			}
			return _heartBeatPingRequest;
		}
		private Protocol.Request GetPingRequest()
		{
			// 접속 후 핑 타임을 보기 위하여 요청하는 PingRequest
			// Reached from the connect thread and the main thread at once: the request is whole before it is kept.
			if (_pingRequest == null)
			{
				_pingRequest = new Protocol.Request { Ping = new Protocol.Request.PingReq { HandShake = true } };
			}
			return _pingRequest;
		}

		//
		// Loop Read
		private void StartReadHeader()
        {
            // Each header starts with an empty byte count.
            _headerReceivedBufferSize = 0;
            ReadData(_headerBuffer, 0, _headerBuffer.Length, ReadHeaderSuccess);
        }

        /// <summary>
        /// Adds up partial reads until the header slot is full. In AES mode, a first read of 10
        /// bytes leaves 10 &lt; 24, so the next read asks for 14 bytes at offset 10; once the total
        /// reaches 24, the header is decoded.
        /// </summary>
        private void ReadHeaderSuccess(byte[] readBuffer, object objectData, int readBufferSize)
        {
            if (readBufferSize > 0)
            {
                int headerBufferSize = GetHeaderBufferSize();

                _headerReceivedBufferSize += readBufferSize;

                if (_headerReceivedBufferSize == headerBufferSize)
                {
                    _headerReceivedBufferSize = 0;

                    // The whole slot, padding included, is decrypted, and the deserialized header
                    // supplies the body type and size.
                    Protocol.PacketHeader header = Protocol.PacketHeader.Deserialize(Crypto.AESDecrypt128(readBuffer));
                    if (header.Size < 0)
                    {
                        SocketExceptionReservationDisconnect("ReadHeaderSuccess, Body size lower than 0");
                        return;
                    }

                    // The body is read into the message's own buffer, which is sized from the
                    // header.
                    ReceivedMessage message = new ReceivedMessage(header.Type, header.Size);

                    ReadData(message.buffer, 0, message.body_size, ReadBodySuccess, message);
                    return;
                }
                else if (_headerReceivedBufferSize < headerBufferSize)
                {
                    ReadData(_headerBuffer, _headerReceivedBufferSize, headerBufferSize - _headerReceivedBufferSize, ReadHeaderSuccess);
                    return;
                }
                else
                {
                    // Reports a count larger than the header slot instead of parsing it.
                    SocketExceptionReservationDisconnect("ReadHeaderSuccess, Header size over than client setting.");
                    return;
                }
            }
            else if (readBufferSize == 0)
            {
                // A zero-byte read means the remote side closed the stream.
                SocketExceptionReservationDisconnect("ReadHeaderSuccess, readBufferSize is 0");
            }
            else
            {
                SocketExceptionReservationDisconnect("ReadHeaderSuccess, readBufferSize lower than 0");
            }
        }

        /// <summary>
        /// Continues reading into the message buffer until IsBody reports it complete, using the
        /// offset returned by UpdateByteSize for the next read.
        /// </summary>
        private void ReadBodySuccess(byte[] readBuffer, object objectData, int readBufferSize)
        {
            if (readBufferSize > 0)
            {
                ReceivedMessage message = objectData as ReceivedMessage;

                int offset = message.UpdateByteSize(readBufferSize);

                if (message.IsBody() == true)
                {
                    // The message is queued before the next header read starts, so queue order
                    // matches arrival order.
                    _receivedMessageQueue.Enqueue(message);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        if (message.packet_type != Protocol.PacketType.Ping)
                        {
                            // This reporter-mode notice is raised on the socket thread, not on the
                            // main thread.
                            _netClientEventInterface.OnInfomation(string.Format("[Receive] {0}", (message.packet_type).ToString()));
                        }
                    }

                    StartReadHeader();
                }
                else
                {
                    // Asks only for the bytes still missing, from the current offset up to
                    // buffer_size.
                    ReadData(message.buffer, offset, message.buffer_size - offset, ReadBodySuccess, message);
                }
            }
            else if (readBufferSize == 0)
            {
                SocketExceptionReservationDisconnect("ReadBodySuccess, readBufferSize is 0");
            }
            else
            {
                SocketExceptionReservationDisconnect("ReadBodySuccess, readBufferSize lower than 0");
            }
        }

		//
		//
		public void FrameMove(bool isConnecting)
        {
            SendPing();

            if (isConnecting == false)
            {
                return;
            }
            
            CheckServerResponseTime();

            ReceivedMessage receivedMessage;
            // Every message queued so far is decrypted and dispatched within this frame.
            while (_receivedMessageQueue.TryDequeue(out receivedMessage))
            {
                // Decrypt message
                byte[] valueDataByteArray = receivedMessage.buffer;
                byte[] responseDataByteArray = Crypto.AESDecrypt128(valueDataByteArray);
                Protocol.Response responseData = Protocol.Response.Deserialize(responseDataByteArray);

                // The stored sequence number follows the most recently processed response.
                _currentProcessSequenceNo = responseData.Seq;
                
                if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                {
                    Debug.LogWarning("[TCPClient] FrameMove, ProcessPacket. packetType= " + receivedMessage.packet_type);
                }

                bool isProcessed = false;
                // The first stub that returns true claims the message. Connect attaches this
                // client first, so it sees every message first and resets the timeout each time.
                for (int i = 0; i < _stubList.Count; i++)
                {
                    if (_stubList[i].ProcessReceivedMessage(receivedMessage, responseData) == true)
                    {
                        isProcessed = true;
                        break;
                    }
                }

                if(false == isProcessed)
                {
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        Debug.LogWarning("[TCPClient] FrameMove, Can't process packet. packetType= " + receivedMessage.packet_type);
                    }

                    // The handler hears about a packet here only when no stub claimed it.
                    _netClientEventInterface.OnPacketProcessed(receivedMessage.packet_type);
                }
            }
        }

        //
        // private function

        // 평균 핑타임 구함
        private double GetAverageServerPingTime()
        {
            // With zero or one sample, the current ping is returned; samples of 20, 30 and 40 ms
            // average to 30.
            if (null == _serverPingTimeRecordList)
            {
                return _currentServerPingTime;
            }

            int pingTimeRecordListCount = _serverPingTimeRecordList.Count;

            if (pingTimeRecordListCount <= 1)
            {
                return _currentServerPingTime;
            }

			double totalValue = 0;

            LinkedListNode<double> pingTimeRecordNode = _serverPingTimeRecordList.First;
            while (pingTimeRecordNode != null)
            {
                totalValue += pingTimeRecordNode.Value;
                pingTimeRecordNode = pingTimeRecordNode.Next;
            }

            return totalValue / pingTimeRecordListCount; ;
        }

        // 전체 평균 핑타임 구함
        public double GetTotalAverageServerPingTime()
        {
            // Returns 0 with fewer than two samples; the list is filled only in reporter mode.
            if (null == _serverPingTimeTotalRecordList)
            {
                return 0.0;
            }

            int pingTimeRecordTotalListCount = _serverPingTimeTotalRecordList.Count;

            if (pingTimeRecordTotalListCount <= 1)
            {
                return 0.0;
            }

			double totalValue = 0;

            LinkedListNode<double> pingTimeRecordNode = _serverPingTimeTotalRecordList.First;
            while (pingTimeRecordNode != null)
            {
                totalValue += pingTimeRecordNode.Value;
                pingTimeRecordNode = pingTimeRecordNode.Next;
            }

            return totalValue / pingTimeRecordTotalListCount; ;
        }

		// 평균 서버 갭타임 구함
		private long GetAverageServerGapTimeTicks()
		{
			// With fewer than two samples, the current gap is returned; otherwise the integer
			// division truncates, so samples of 5 and 6 ticks give 5.
			if (null == _serverGapTimeRecordList)
			{
				return _currentServerGapTimeTicks;
			}

			int serverGapTimeRecordListCount = _serverGapTimeRecordList.Count;

			if (serverGapTimeRecordListCount <= 1)
			{
				return _currentServerGapTimeTicks;
			}


			long totalValue = 0;

			LinkedListNode<long> serverGapTimeTickRecordNode = _serverGapTimeRecordList.First;
			while (serverGapTimeTickRecordNode != null)
			{
				totalValue += serverGapTimeTickRecordNode.Value;
				serverGapTimeTickRecordNode = serverGapTimeTickRecordNode.Next;
			}

			return (long)(totalValue / serverGapTimeRecordListCount);
		}

		// 서버에서 보내준 시간을 틱 시간으로 변결
		public long ConvertServerTimeToTicks(long currentMilliseconds)
		{
			// Converts milliseconds since the Unix epoch to DateTime ticks of 100 ns; 1000 ms
			// becomes the epoch's ticks plus 10,000,000.
			DateTime dt = _originTime.AddMilliseconds(currentMilliseconds);
			return dt.Ticks;
		}

		// 서버에서 보내준 시간과 접속된 단말간의 틱 시간 갭 구함
		private long GetServerGapTimeTicks(long currentServerMilliseconds)
		{
			// 서버에서 보내준 시간을 틱으로 바꾼다.
			long currentServerTimeTick = ConvertServerTimeToTicks(currentServerMilliseconds);

			// 현재 클라이언트에 저장된 시간과 비교를 하고 틱 단위로 연산한다.
			long diff = currentServerTimeTick - System.DateTime.UtcNow.Ticks;

			// Server time minus local UTC time, in ticks; the value also absorbs the network delay
			// of the response.
			return diff;
		}

		//
		//
		public bool ProcessReceivedMessage(ReceivedMessage receivedMessage, Protocol.Response responseData)
        {
			// Runs for every message dispatched, because this client is first in the stub list, so
			// any traffic counts as a server response.
			_serverExceptionWaitTime = 0;

			switch (receivedMessage.packet_type)
			{
				// For handshake pings, the elapsed ticks are multiplied by 0.0001 to give
				// milliseconds, so 500,000 ticks becomes 50 ms.
				case Protocol.PacketType.Ping:
					{
						// 접속 후 요청한 핸드셰이크 핑인지 확인한다.
						if (responseData.Ping.HandShake == true)
						{
							// pong 패킷을 받았을 때 tick단위에서의 로컬 시간 계산
							_currentServerPingTime = (System.DateTime.UtcNow.Ticks - _pingRequestTimeTicks) * 0.0001;
							_isPingRequested = false;

							// 핑타임을 기록한다.
							_serverPingTimeRecordList.AddLast(_currentServerPingTime);

							// 핑타임을 측정함
						if (_serverPingTimeRecordList.Count > AVERAGE_PING_CHECK_COUNT)
							{
								// Only the newest AVERAGE_PING_CHECK_COUNT samples are kept.
								_serverPingTimeRecordList.RemoveFirst();
							}

							// 평균 핑타임 측정
							_averageServerPingTime = GetAverageServerPingTime();

							// 리포트 모드에서는 전체 핑타임을 기록한다.
							if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
							{
								Debug.Log("[TCPClient] ProcessReceivedMessage, _handShakePingTime= " + _currentServerPingTime);

								// 핑타임을 전체 측정함
								_serverPingTimeTotalRecordList.AddLast(_currentServerPingTime);
							}
						}

						//
						// responseData.Time을 활용하여서 서버와 단말의 시간 차이를 구함
						_currentServerGapTimeTicks = GetServerGapTimeTicks(responseData.Time);
						// Recorded for both handshake and heartbeat pings, because both responses
						// carry the server time.
						_serverGapTimeRecordList.AddLast(_currentServerGapTimeTicks);

						if (_serverGapTimeRecordList.Count > AVERAGE_SERVER_TIME_GAP_CHECK_COUNT)
						{
							// Only the newest AVERAGE_SERVER_TIME_GAP_CHECK_COUNT gap samples are
							// kept.
							_serverGapTimeRecordList.RemoveFirst();
						}

						// 서버 시간과 단말 시간의 갭 시간을 계산
						_averageServerGapTimeTicks = GetAverageServerGapTimeTicks();				

						// Claims ping packets, so stubs later in the list never receive them.
						return true;
					}
				default:
					break;
			}
            
            // Every other packet type is left for the remaining stubs.
            return false;
        }
    }
}
