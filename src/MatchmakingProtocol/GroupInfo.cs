/*
 * Reads and writes a matchmaking GroupInfo in the protocol buffers wire format. Target is field 1
 * and No is field 2, both varints, so their key bytes are 8 (1 << 3 | 0) and 16 (2 << 3 | 0),
 * which the readers match before falling back to the general key parser. The three Deserialize
 * families differ only in where a message stops: at the end of the stream, after a varint length
 * prefix, or after a length the caller gives. Serialize always writes both fields; a Target with
 * numeric value 1 and a No of 300 become 08 01 10 AC 02.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MatchmakingProtocol
{
  /// <summary>
  /// A matchmaking room: the channel kind and the room number within it.
  /// </summary>
  [global::System.Serializable]
  public class GroupInfo
  {
    public GroupInfo() {}

    public MatchmakingProtocol.Target Target { get; set; }
    public ulong No { get; set; }

    public static MatchmakingProtocol.GroupInfo Deserialize(global::System.IO.Stream stream)
    {
      var instance = new MatchmakingProtocol.GroupInfo();
      Deserialize(stream, instance);
      return instance;
    }

    public static MatchmakingProtocol.GroupInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new MatchmakingProtocol.GroupInfo();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static MatchmakingProtocol.GroupInfo DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new MatchmakingProtocol.GroupInfo();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static MatchmakingProtocol.GroupInfo Deserialize(byte[] buffer)
    {
      var instance = new MatchmakingProtocol.GroupInfo();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static MatchmakingProtocol.GroupInfo Deserialize(byte[] buffer, MatchmakingProtocol.GroupInfo instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static MatchmakingProtocol.GroupInfo Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.GroupInfo instance)
    {
      // Target is set to NONE_TG first, so a message without field 1 still ends with a defined
      // value.
      instance.Target = MatchmakingProtocol.Target.NONE_TG;
      while (true)
      {
        int keyByte = stream.ReadByte();
        // In this form the end of the stream is the end of the message, so running out of bytes is
        // normal.
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            instance.Target = (MatchmakingProtocol.Target)ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.No = ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // Any other key byte may start a multi-byte key, for a field above 15 or another wire
            // type, so ReadKey reads the rest of the key before the field is checked.
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // Field number 0 is never valid in the wire format, so it points to a misaligned or
            // corrupt stream.
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            // SkipKey moves past the unknown field's value by its wire type, so unknown fields do
            // not stop the read.
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static MatchmakingProtocol.GroupInfo DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.GroupInfo instance)
    {
      instance.Target = MatchmakingProtocol.Target.NONE_TG;
      // The length prefix is read before Position is taken; a prefix of 5 whose read ends at
      // position 11 gives a limit of 16.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Here the stream ending before the limit means the message was cut off, so it throws.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Target = (MatchmakingProtocol.Target)ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.No = ProtocolParser.ReadUInt64(stream);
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

      // A field whose value runs past the limit leaves Position beyond it, and that is rejected.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static MatchmakingProtocol.GroupInfo DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.GroupInfo instance)
    {
      instance.Target = MatchmakingProtocol.Target.NONE_TG;
      // The caller already knows the body length, so no prefix is read.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Target = (MatchmakingProtocol.Target)ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.No = ProtocolParser.ReadUInt64(stream);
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

    public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.GroupInfo instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      // Both fields are written even when zero, so every message is at least four bytes.
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Target);
      stream.WriteByte(16);
      ProtocolParser.WriteUInt64(stream, instance.No);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(MatchmakingProtocol.GroupInfo instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.GroupInfo instance)
    {
      // The body is built in memory first because its length must come before it; a five-byte body
      // is written as 05 followed by those bytes.
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
