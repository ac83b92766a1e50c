/*
 * Encodes the two-field frame header that precedes a message body. It uses protocol-buffers keys,
 * but the values are raw four-byte little-endian numbers read and written through BinaryReader and
 * BinaryWriter instead of varints. Decoding first resets Type to PacketType.None, then applies
 * whichever known keys appear and skips unknown ones. The three readers differ only in where they
 * stop. Serialize writes both fields unconditionally, so even a default header produces the full
 * fixed-size frame.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// Frame header of a PvP packet: the packet kind and the body size in bytes. Both fields are
  /// fixed 32-bit (wire type 5), so a header is always 1 + 4 + 1 + 4 = 10 bytes, the
  /// NORMAL_HEADER_PACKET_SIZE that TCPClient reads and writes.
  /// </summary>
  [global::System.Serializable]
  public class PacketHeader
  {
    public PacketHeader() {}

    /// <summary>
    /// Stored on the wire as the enum's raw uint value.
    /// </summary>
    public Protocol.PacketType Type { get; set; }
    /// <summary>
    /// Stored as a signed 32-bit value, so negative sizes survive a round trip unchanged.
    /// </summary>
    public int Size { get; set; }

    public static Protocol.PacketHeader Deserialize(global::System.IO.Stream stream)
    {
      var instance = new Protocol.PacketHeader();
      Deserialize(stream, instance);
      return instance;
    }

    public static Protocol.PacketHeader DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new Protocol.PacketHeader();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static Protocol.PacketHeader DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new Protocol.PacketHeader();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Protocol.PacketHeader Deserialize(byte[] buffer)
    {
      var instance = new Protocol.PacketHeader();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static Protocol.PacketHeader Deserialize(byte[] buffer, Protocol.PacketHeader instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Reads until the end of the stream, so the input must contain only the header; a body left in
    /// the same stream would be parsed as further keys.
    /// </summary>
    public static Protocol.PacketHeader Deserialize(global::System.IO.Stream stream, Protocol.PacketHeader instance)
    {
      // Type is reset so that a header without key 13 decodes as None. Size is not reset and keeps
      // any earlier value on a reused instance.
      instance.Type = Protocol.PacketType.None;
      // The reader wraps the same stream, so its four-byte reads advance stream.Position together
      // with the ReadByte calls.
      var br = new global::System.IO.BinaryReader(stream);
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          // 13 is field 1 with wire type 5 (1<<3|5). The four bytes are read little-endian, so 04
          // 00 00 00 gives PacketType.UnitSummon.
          case 13:
            instance.Type = (Protocol.PacketType)br.ReadUInt32();
            continue;
          // 21 is field 2 with wire type 5 (2<<3|5); the value is read as a signed int, so FF FF
          // FF FF gives -1.
          case 21:
            instance.Size = br.ReadInt32();
            continue;
          // Other keys, including fields 1 or 2 sent as varints, are skipped according to their
          // wire type and do not change Type or Size.
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static Protocol.PacketHeader DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.PacketHeader instance)
    {
      instance.Type = Protocol.PacketType.None;
      var br = new global::System.IO.BinaryReader(stream);
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 13:
            instance.Type = (Protocol.PacketType)br.ReadUInt32();
            continue;
          case 21:
            instance.Size = br.ReadInt32();
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      // With both fields present the body is 10 bytes, so a prefix of 10 ends the loop exactly at
      // the limit.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static Protocol.PacketHeader DeserializeLength(global::System.IO.Stream stream, int length, Protocol.PacketHeader instance)
    {
      instance.Type = Protocol.PacketType.None;
      var br = new global::System.IO.BinaryReader(stream);
      // Called with length 10 on a header written by Serialize, this reads both fields and stops
      // at the first byte after them.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 13:
            instance.Type = (Protocol.PacketType)br.ReadUInt32();
            continue;
          case 21:
            instance.Size = br.ReadInt32();
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    /// <summary>
    /// For example, Type UnitSummon (4) with Size 12 produces 0D 04 00 00 00 15 0C 00 00 00.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, Protocol.PacketHeader instance)
    {
      // The scratch stream from ProtocolParser.Stack is taken and returned without use, since the
      // header has no nested message.
      var msField = ProtocolParser.Stack.Pop();
      // BinaryWriter writes the uint and the int little-endian, which matches the BinaryReader
      // used by the decoders.
      var bw = new global::System.IO.BinaryWriter(stream);
      stream.WriteByte(13);
      // The enum is cast to uint, so any PacketType value, named or not, is written as its raw
      // number.
      bw.Write((uint)instance.Type);
      stream.WriteByte(21);
      bw.Write(instance.Size);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(Protocol.PacketHeader instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Adds a one-byte varint length of 10 in front of the 10 header bytes, 11 bytes in total.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.PacketHeader instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
