using IxviLio;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Holds one TCPClient connection for a MonoBehaviour: every frame it runs the client's exception
    /// check and packet dispatch (FrameMove) on the main thread, and it takes the received packets
    /// as a stub after the client's own (the ping).
    /// </summary>
    public abstract class TCPHandler : MonoBehaviour, INetClientEvent, IRmiStub
    {
        // kReceive: the player rejoined a battle in progress; the battle has to catch up on the
        // server's packets before it runs live.
        public enum ReconnectProcessState
        {
            kNone,
            kReceive,
        }

        private TCPClient _tcpClient = null;
        private bool _isConnecting = false;
        private bool _isDisconnectRequested = false;
        // Set on the socket thread, taken in Update.
        private volatile bool _isJoinServerCompleted = false;

        public bool isConnecting
        {
            get { return _isConnecting; }
        }

        protected void ConnectServer(string host, int port)
        {
            if (_tcpClient == null)
            {
                _tcpClient = new TCPClient();
                _tcpClient.netClientEventInterface = this;
            }

            _isConnecting = true;
            _isDisconnectRequested = false;
            _tcpClient.Connect(host, port);
            // Connect leaves only the client's own stub attached.
            _tcpClient.AttachStub(this);
        }

        public void DisconnectServer()
        {
            if (_isConnecting == false)
            {
                return;
            }

            _isDisconnectRequested = true;
            _isConnecting = false;
            _tcpClient.Disconnect();
        }

        public bool Send(Protocol.PacketType packetType, Protocol.Request request)
        {
            if (_isConnecting == false)
            {
                Debug.LogWarning("[TCPHandler] Send, not connected. packetType= " + packetType);
                return false;
            }

            return _tcpClient.SendProtobuf(packetType, request);
        }

        public double GetPingTime()
        {
            return _tcpClient == null ? 0.0 : _tcpClient.currentServerPingTime;
        }

        public double GetAveragePingTime()
        {
            return _tcpClient == null ? 0.0 : _tcpClient.averageServerPingTime;
        }

        public double GetTotalAveragePingTime()
        {
            return _tcpClient == null ? 0.0 : _tcpClient.GetTotalAverageServerPingTime();
        }

        public long GetAverageServerGapTimeTicks()
        {
            return _tcpClient == null ? 0L : _tcpClient.averageServerGapTimeTicks;
        }

        // The connection is up (main thread).
        protected abstract void OnJoinServer();

        // The connection went down without DisconnectServer (main thread).
        protected abstract void OnLeaveServerUnexpectedly(string message);

        public abstract bool ProcessReceivedMessage(ReceivedMessage receivedMessage, Protocol.Response responseData);

        private void Update()
        {
            if (_tcpClient == null)
            {
                return;
            }

            _tcpClient.UpdateException();

            if (_isJoinServerCompleted)
            {
                _isJoinServerCompleted = false;
                // The client re-attaches only its own stub when it reconnects by itself.
                _tcpClient.AttachStub(this);
                OnJoinServer();
            }

            _tcpClient.FrameMove(_isConnecting);
        }

        #region INetClientEvent
        public void OnException(string message)
        {
            Debug.LogWarning("[TCPHandler] OnException, " + message);
        }

        public void OnInfomation(string message)
        {
            Debug.Log("[TCPHandler] OnInfomation, " + message);
        }

        public void OnJoinServerComplete(Protocol.ErrorCode errorCode)
        {
            _isJoinServerCompleted = true;
        }

        public void OnLeaveServer(string message)
        {
            bool isRequested = _isDisconnectRequested;
            _isConnecting = false;
            _isDisconnectRequested = false;

            if (isRequested == false)
            {
                OnLeaveServerUnexpectedly(message);
            }
        }

        public void OnPacketProcessed(Protocol.PacketType packetType)
        {
            Debug.LogWarning("[TCPHandler] OnPacketProcessed, no one took packetType= " + packetType);
        }
        #endregion
    }
}
