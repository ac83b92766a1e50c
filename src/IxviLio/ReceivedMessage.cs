namespace IxviLio
{
    /// <summary>
    /// A packet body being read: its type from the header and a buffer of the header's size, filled
    /// as the reads come in.
    /// </summary>
    public class ReceivedMessage
    {
        private Protocol.PacketType _packetType;
        private byte[] _buffer;
        private int _receivedSize = 0;

        public ReceivedMessage(Protocol.PacketType packetType, int bodySize)
        {
            _packetType = packetType;
            _buffer = new byte[bodySize];
        }

        public Protocol.PacketType packet_type
        {
            get { return _packetType; }
        }

        public byte[] buffer
        {
            get { return _buffer; }
        }

        public int body_size
        {
            get { return _buffer.Length; }
        }

        public int buffer_size
        {
            get { return _buffer.Length; }
        }

        // Adds a read and returns the offset where the next read goes.
        public int UpdateByteSize(int readSize)
        {
            _receivedSize += readSize;
            return _receivedSize;
        }

        public bool IsBody()
        {
            return _receivedSize >= _buffer.Length;
        }
    }
}
