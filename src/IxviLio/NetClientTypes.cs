namespace IxviLio
{
    // 서버 접속 상태
    public enum ConnectionState
    {
        kDisconnected,
        kConnecting,
        kConnected,
    }

    // Marks the side that holds the connection and sends the requests.
    public interface IRmiHost
    {
    }

    // Takes received packets; returns true when it handled the packet, which ends the dispatch.
    public interface IRmiStub
    {
        bool ProcessReceivedMessage(ReceivedMessage receivedMessage, Protocol.Response responseData);
    }

    // Connection events of TCPClient. OnInfomation and OnJoinServerComplete come from the socket
    // thread; the others from the thread that calls FrameMove, UpdateException or Disconnect.
    public interface INetClientEvent
    {
        void OnException(string message);
        void OnInfomation(string message);
        void OnJoinServerComplete(Protocol.ErrorCode errorCode);
        void OnLeaveServer(string message);
        void OnPacketProcessed(Protocol.PacketType packetType);
    }

    // A reply of the PvP server, handed to the one who sent the request.
    public delegate void ResponseDelegate(Protocol.Response res);
}
