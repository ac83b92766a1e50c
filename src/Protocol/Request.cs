/*
 * Encodes and decodes the client request envelope: Time is a varint in field 2, and up to nine
 * child request messages sit in fields 4 to 12. Each child is framed as a key byte, a varint
 * length and its body. Every nested class repeats the envelope's pattern. Static factories create
 * an instance and pass it to instance readers that switch on one-byte keys, skip unknown fields,
 * and stop at the end of the stream, after a length prefix, or after a given length. Decoding
 * merges a repeated child into the existing object. Encoding writes every non-null child through
 * one shared scratch stream.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// PvP client request: Time (unix time, set by TCPClient on send) and one of the typed
  /// request messages, each a length-delimited nested message. The packet kind travels in the
  /// PacketHeader in front of the body.
  /// </summary>
  [global::System.Serializable]
  public class Request
  {
    public Request() {}

    /// <summary>
    /// Field 2, a varint. Serialize casts to ulong and the readers cast back to long, so a negative
    /// Time survives but costs ten bytes.
    /// </summary>
    public long Time { get; set; }
    /// <summary>
    /// Each child stays null until it is set or decoded. Serialize writes every non-null child, and
    /// nothing stops several from being set at once.
    /// </summary>
    public Protocol.Request.PingReq Ping { get; set; }
    public Protocol.Request.MatchingReq Matching { get; set; }
    public Protocol.Request.GameStartReq GameStart { get; set; }
    public Protocol.Request.GameResultReq GameResult { get; set; }
    public Protocol.Request.UnitSummonReq UnitSummon { get; set; }
    public Protocol.Request.DestroyUnitReq DestroyUnit { get; set; }
    public Protocol.Request.TileChangeReq TileChange { get; set; }
    public Protocol.Request.EmoticonReq Emoticon { get; set; }
    public Protocol.Request.PlunderCardReq PlunderCard { get; set; }

    /// <summary>
    /// Ping body: a single bool in field 1. Serialize always writes it, so HandShake false still
    /// produces the two bytes 08 00.
    /// </summary>
    [global::System.Serializable]
    public class PingReq
    {
      public PingReq() {}

      public bool HandShake { get; set; }

      public static Protocol.Request.PingReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.PingReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.PingReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.PingReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.PingReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.PingReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.PingReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.PingReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.PingReq Deserialize(byte[] buffer, Protocol.Request.PingReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Reads to the end of the stream. The Request envelope does not use this overload; it calls
      /// the length-delimited one so the ping ends at its prefix.
      /// </summary>
      public static Protocol.Request.PingReq Deserialize(global::System.IO.Stream stream, Protocol.Request.PingReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // Key 8 is field 1 as a varint (1<<3|0); ReadBool turns that varint into the bool
            // value.
            case 8:
              instance.HandShake = ProtocolParser.ReadBool(stream);
              continue;
            // Unknown keys, including field 1 sent with a different wire type, are decoded with
            // ReadKey and their value is skipped.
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

      public static Protocol.Request.PingReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.PingReq instance)
      {
        // Reads the varint prefix, then adds the current position. A prefix of 2 read when
        // Position then stands at 50 sets the limit to 52.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          // Running out of data before the limit is an error here, unlike the unbounded reader,
          // which treats it as the end.
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.HandShake = ProtocolParser.ReadBool(stream);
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

        // The loop stops at or after the limit. Stopping after it means a value ran past the
        // declared length, and that is rejected.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.PingReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.PingReq instance)
      {
        // Same bounds as the length-delimited reader, but the caller supplies the byte count and
        // no prefix is read.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.HandShake = ProtocolParser.ReadBool(stream);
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

      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.PingReq instance)
      {
        // Borrows and returns a scratch stream from ProtocolParser.Stack; PingReq has no child
        // message, so the stream is left untouched.
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteBool(stream, instance.HandShake);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.PingReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Builds the body first so its length can come first; the output is what
      /// PingReq.DeserializeLengthDelimited expects.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.PingReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Matching body: BattleToken as a length-delimited UTF-8 string in field 1 and UserNo as an
    /// unsigned varint in field 2.
    /// </summary>
    [global::System.Serializable]
    public class MatchingReq
    {
      public MatchingReq() {}

      public string BattleToken { get; set; }
      public ulong UserNo { get; set; }

      public static Protocol.Request.MatchingReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.MatchingReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.MatchingReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.MatchingReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.MatchingReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.MatchingReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.MatchingReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.MatchingReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.MatchingReq Deserialize(byte[] buffer, Protocol.Request.MatchingReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// A stream with only key 16 leaves BattleToken as it was, which is null on a fresh instance.
      /// </summary>
      public static Protocol.Request.MatchingReq Deserialize(global::System.IO.Stream stream, Protocol.Request.MatchingReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // Key 10 is field 1 with wire type 2 (1<<3|2); ReadString reads the length prefix and
            // then that many bytes.
            case 10:
              instance.BattleToken = ProtocolParser.ReadString(stream);
              continue;
            // Key 16 is field 2 as a varint (2<<3|0). It is read as the full unsigned 64-bit value
            // with no cast.
            case 16:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.MatchingReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.MatchingReq instance)
      {
        // The same prefix-plus-position limit as in PingReq; the token's own length prefix is
        // inside this range.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              instance.BattleToken = ProtocolParser.ReadString(stream);
              continue;
            case 16:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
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

        // A token whose length prefix reaches past the message limit ends with Position beyond it
        // and throws here.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.MatchingReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.MatchingReq instance)
      {
        // The byte count comes from the caller; a count that cuts the token short ends in
        // EndOfStreamException or in the check below.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              instance.BattleToken = ProtocolParser.ReadString(stream);
              continue;
            case 16:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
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
      /// The fields go out as BattleToken then UserNo, but the readers accept them in either order.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.MatchingReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        // A null token is left out completely. An empty token is still written, as key 10 followed
        // by a zero length.
        if (instance.BattleToken != null)
        {
          stream.WriteByte(10);
          // The length is the UTF-8 byte count, not the character count: "é" is one character but
          // two bytes.
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.BattleToken));
        }
        // UserNo is written even when 0, taking two bytes (10 00).
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.UserNo);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.MatchingReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Length-prefixed form of the body, for callers that frame a MatchingReq on its own.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.MatchingReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Summon body, fields 1 to 4, all varints: CardNo is unsigned, while TableNo, LineIdx and
    /// TileIdx are ints.
    /// </summary>
    [global::System.Serializable]
    public class UnitSummonReq
    {
      public UnitSummonReq() {}

      public ulong CardNo { get; set; }
      public int TableNo { get; set; }
      public int LineIdx { get; set; }
      public int TileIdx { get; set; }

      public static Protocol.Request.UnitSummonReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.UnitSummonReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.UnitSummonReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.UnitSummonReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.UnitSummonReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.UnitSummonReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.UnitSummonReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.UnitSummonReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.UnitSummonReq Deserialize(byte[] buffer, Protocol.Request.UnitSummonReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// No property is reset, so decoding into a reused instance keeps earlier values for any
      /// field the stream lacks.
      /// </summary>
      public static Protocol.Request.UnitSummonReq Deserialize(global::System.IO.Stream stream, Protocol.Request.UnitSummonReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // Keys 8, 16, 24 and 32 are fields 1 to 4, all wire type 0.
            case 8:
              instance.CardNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              // The 64-bit varint is cast to int, keeping the low 32 bits; a TableNo of -1 written
              // by Serialize reads back as -1.
              instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.UnitSummonReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.UnitSummonReq instance)
      {
        // Reads the body's own varint length, as Request's decoders do after key 66.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.CardNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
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

        // The last varint must end exactly on the limit; one that spills past it lands here.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.UnitSummonReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.UnitSummonReq instance)
      {
        // Caller-given length; otherwise identical to the length-delimited reader.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.CardNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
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
      /// All four fields are always written. With CardNo 300 and the others 0, the body is 08 AC 02
      /// 10 00 18 00 20 00, nine bytes.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.UnitSummonReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.CardNo);
        stream.WriteByte(16);
        // A negative value is sign-extended by the ulong cast, so LineIdx -1 becomes FF FF FF FF
        // FF FF FF FF FF 01, ten bytes.
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.UnitSummonReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// The buffer is built first so its length can be written ahead of it.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.UnitSummonReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Game start body: StartTime, a signed long stored as an unsigned varint in field 1, and
    /// LastPacketSeq, an unsigned varint in field 2.
    /// </summary>
    [global::System.Serializable]
    public class GameStartReq
    {
      public GameStartReq() {}

      public long StartTime { get; set; }
      public ulong LastPacketSeq { get; set; }

      public static Protocol.Request.GameStartReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.GameStartReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.GameStartReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.GameStartReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.GameStartReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.GameStartReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.GameStartReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.GameStartReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.GameStartReq Deserialize(byte[] buffer, Protocol.Request.GameStartReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Neither field is reset, so a reused instance keeps its old StartTime if the stream lacks
      /// key 8.
      /// </summary>
      public static Protocol.Request.GameStartReq Deserialize(global::System.IO.Stream stream, Protocol.Request.GameStartReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // The (long) cast reinterprets the 64 bits, so a negative StartTime written by
            // Serialize comes back unchanged.
            case 8:
              instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            // LastPacketSeq uses the whole unsigned range with no cast.
            case 16:
              instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.GameStartReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.GameStartReq instance)
      {
        // The prefix gives the body length; the limit is that length plus the position after the
        // prefix.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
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

        // Passing the limit means the last varint overran the declared length; that is rejected
        // instead of accepted.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.GameStartReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.GameStartReq instance)
      {
        // The byte count comes from the caller; no prefix is read.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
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
      /// Both fields always go out, so StartTime 0 and LastPacketSeq 0 give the four bytes 08 00 10
      /// 00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.GameStartReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        // This is a plain varint, not zigzag, so any negative StartTime takes the full ten bytes.
        ProtocolParser.WriteUInt64(stream, (ulong)instance.StartTime);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.LastPacketSeq);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.GameStartReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// The body is encoded before the length so the length can be written ahead of it.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.GameStartReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Tile change body, fields 1 to 4, all varints: LineIdx and TileIdx are ints, OwnerUserNo is
    /// unsigned, and ChangeTime is a long.
    /// </summary>
    [global::System.Serializable]
    public class TileChangeReq
    {
      public TileChangeReq() {}

      public int LineIdx { get; set; }
      public int TileIdx { get; set; }
      public ulong OwnerUserNo { get; set; }
      public long ChangeTime { get; set; }

      public static Protocol.Request.TileChangeReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.TileChangeReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.TileChangeReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.TileChangeReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.TileChangeReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.TileChangeReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.TileChangeReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.TileChangeReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.TileChangeReq Deserialize(byte[] buffer, Protocol.Request.TileChangeReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// No property is reset before the loop, so absent fields keep their prior values on a reused
      /// instance.
      /// </summary>
      public static Protocol.Request.TileChangeReq Deserialize(global::System.IO.Stream stream, Protocol.Request.TileChangeReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // Keys 8 and 16 are fields 1 and 2; their 64-bit values are cast to int, keeping the
            // low 32 bits.
            case 8:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              // Key 24 is field 3, read as the full unsigned value.
              instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              // Key 32 is field 4; the (long) cast restores a negative ChangeTime written through
              // the ulong cast.
              instance.ChangeTime = (long)ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.TileChangeReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.TileChangeReq instance)
      {
        // Limit from the body's prefix plus the position after it, as in the other children.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ChangeTime = (long)ProtocolParser.ReadUInt64(stream);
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

        // Position past the limit means a value crossed the declared length, which throws instead
        // of returning.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.TileChangeReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.TileChangeReq instance)
      {
        // The caller gives the byte count; data ending before it raises EndOfStreamException.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ChangeTime = (long)ProtocolParser.ReadUInt64(stream);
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
      /// All four fields are written every time. With LineIdx 1, TileIdx 2, OwnerUserNo 0 and
      /// ChangeTime 0, the body is 08 01 10 02 18 00 20 00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.TileChangeReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, instance.OwnerUserNo);
        stream.WriteByte(32);
        // A negative ChangeTime is sign-extended and takes ten bytes.
        ProtocolParser.WriteUInt64(stream, (ulong)instance.ChangeTime);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.TileChangeReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Encodes the body into a separate array first so its byte count can be written before it.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.TileChangeReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Game result body: EndType as an enum varint in field 1.
    /// </summary>
    [global::System.Serializable]
    public class GameResultReq
    {
      public GameResultReq() {}

      public Protocol.GameEndType EndType { get; set; }

      public static Protocol.Request.GameResultReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.GameResultReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.GameResultReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.GameResultReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.GameResultReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.GameResultReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.GameResultReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.GameResultReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.GameResultReq Deserialize(byte[] buffer, Protocol.Request.GameResultReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.GameResultReq Deserialize(global::System.IO.Stream stream, Protocol.Request.GameResultReq instance)
      {
        // EndType is reset to TIMEOUT (0) before reading. A stream without key 8 therefore decodes
        // as TIMEOUT, even into an instance whose EndType was COLDGAME.
        instance.EndType = Protocol.GameEndType.TIMEOUT;
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // Any number is accepted: 5 gives (GameEndType)5, which equals neither named value.
              instance.EndType = (Protocol.GameEndType)ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.GameResultReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.GameResultReq instance)
      {
        // The same reset as the unbounded reader, done before the length prefix is read.
        instance.EndType = Protocol.GameEndType.TIMEOUT;
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.EndType = (Protocol.GameEndType)ProtocolParser.ReadUInt64(stream);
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

        // A value crossing the declared length ends the loop past the limit and throws.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.GameResultReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.GameResultReq instance)
      {
        // Resets EndType, then reads exactly the caller-given number of bytes.
        instance.EndType = Protocol.GameEndType.TIMEOUT;
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.EndType = (Protocol.GameEndType)ProtocolParser.ReadUInt64(stream);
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
      /// EndType is always written, so TIMEOUT goes out as 08 00 and COLDGAME as 08 01.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.GameResultReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EndType);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.GameResultReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// A COLDGAME body with its length in front is 02 08 01.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.GameResultReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Destroy body, fields 1 to 4, all varints: DestroyUserNo and UnitSeq are unsigned,
    /// DestroyType is an enum, and DestroyTime is a long.
    /// </summary>
    [global::System.Serializable]
    public class DestroyUnitReq
    {
      public DestroyUnitReq() {}

      public ulong DestroyUserNo { get; set; }
      public ulong UnitSeq { get; set; }
      public Protocol.DestroyType DestroyType { get; set; }
      public long DestroyTime { get; set; }

      public static Protocol.Request.DestroyUnitReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.DestroyUnitReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.DestroyUnitReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.DestroyUnitReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.DestroyUnitReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.DestroyUnitReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.DestroyUnitReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.DestroyUnitReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.DestroyUnitReq Deserialize(byte[] buffer, Protocol.Request.DestroyUnitReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.DestroyUnitReq Deserialize(global::System.IO.Stream stream, Protocol.Request.DestroyUnitReq instance)
      {
        // Only DestroyType is reset, to NONE; the other three keep their prior values when the
        // stream lacks them.
        instance.DestroyType = Protocol.DestroyType.NONE;
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              // Key 16 is field 2, read as the full unsigned value.
              instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              // Any number is accepted as the enum: 2 gives RETURN_MANA, and 7 gives an unnamed
              // value.
              instance.DestroyType = (Protocol.DestroyType)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              // The (long) cast restores a negative DestroyTime written through the ulong cast.
              instance.DestroyTime = (long)ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.DestroyUnitReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.DestroyUnitReq instance)
      {
        instance.DestroyType = Protocol.DestroyType.NONE;
        // DestroyType is reset before the prefix is read, so the reset holds even for an empty
        // body of length 0.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.DestroyType = (Protocol.DestroyType)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.DestroyTime = (long)ProtocolParser.ReadUInt64(stream);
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

        // A value that runs past the declared length leaves Position beyond the limit and throws.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.DestroyUnitReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.DestroyUnitReq instance)
      {
        instance.DestroyType = Protocol.DestroyType.NONE;
        // Same reset and loop, bounded by the caller's byte count.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.DestroyType = (Protocol.DestroyType)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.DestroyTime = (long)ProtocolParser.ReadUInt64(stream);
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
      /// All four fields are written; a DestroyType of NORMAL_DESTROY encodes as 18 01, and NONE as
      /// 18 00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.DestroyUnitReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.DestroyUserNo);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.UnitSeq);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.DestroyType);
        stream.WriteByte(32);
        // A negative DestroyTime becomes a ten-byte varint after the ulong cast.
        ProtocolParser.WriteUInt64(stream, (ulong)instance.DestroyTime);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.DestroyUnitReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// The body is built in full first, then written after its varint length.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.DestroyUnitReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Emoticon body: EmoticonTableNo and EmoticonIdx as int varints in fields 1 and 2.
    /// </summary>
    [global::System.Serializable]
    public class EmoticonReq
    {
      public EmoticonReq() {}

      public int EmoticonTableNo { get; set; }
      public int EmoticonIdx { get; set; }

      public static Protocol.Request.EmoticonReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.EmoticonReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.EmoticonReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.EmoticonReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.EmoticonReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.EmoticonReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.EmoticonReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.EmoticonReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.EmoticonReq Deserialize(byte[] buffer, Protocol.Request.EmoticonReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Neither field is reset, so absent keys leave earlier values in place.
      /// </summary>
      public static Protocol.Request.EmoticonReq Deserialize(global::System.IO.Stream stream, Protocol.Request.EmoticonReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // Keys 8 and 16 are fields 1 and 2; each 64-bit value is cast to int, keeping the
              // low 32 bits.
              instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.EmoticonReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.EmoticonReq instance)
      {
        // The limit is the body's prefix plus the position just after the prefix.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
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

        // Rejects a body whose last value ran over the declared length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.EmoticonReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.EmoticonReq instance)
      {
        // Caller-given byte count in place of a prefix.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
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
      /// EmoticonTableNo 3 with EmoticonIdx 1 encodes as 08 03 10 01.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.EmoticonReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonTableNo);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonIdx);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.EmoticonReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// With its length in front, that example becomes 04 08 03 10 01.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.EmoticonReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Plunder card body: PlunderCardTableNo as an int varint in field 1.
    /// </summary>
    [global::System.Serializable]
    public class PlunderCardReq
    {
      public PlunderCardReq() {}

      public int PlunderCardTableNo { get; set; }

      public static Protocol.Request.PlunderCardReq Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.PlunderCardReq();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Request.PlunderCardReq DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Request.PlunderCardReq();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Request.PlunderCardReq DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Request.PlunderCardReq();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Request.PlunderCardReq Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Request.PlunderCardReq();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Request.PlunderCardReq Deserialize(byte[] buffer, Protocol.Request.PlunderCardReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// The field is not reset, so a stream without key 8 leaves the old value.
      /// </summary>
      public static Protocol.Request.PlunderCardReq Deserialize(global::System.IO.Stream stream, Protocol.Request.PlunderCardReq instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // Key 8 is field 1 as a varint; the 64-bit value is cast to int.
              instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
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

        return instance;
      }

      public static Protocol.Request.PlunderCardReq DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.PlunderCardReq instance)
      {
        // Limit as in the other children: the prefix plus the position after it.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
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

        // A varint that runs past the declared end leaves Position beyond the limit and throws
        // here.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Request.PlunderCardReq DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request.PlunderCardReq instance)
      {
        // The caller supplies the byte count; no prefix is read.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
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
      /// The one field is always written. Values from 0 to 127 take one byte, and a negative value
      /// takes ten after the ulong cast.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Request.PlunderCardReq instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.PlunderCardTableNo);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Request.PlunderCardReq instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// The body is built before its length is written; for PlunderCardTableNo 5 the output is 02
      /// 08 05.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request.PlunderCardReq instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Reads the envelope to the end of the stream, so the stream must hold only the body; any
    /// bytes after it are decoded as more fields.
    /// </summary>
    public static Protocol.Request Deserialize(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Request();
      Deserialize(stream, instance);
      return instance;
    }

    public static Protocol.Request DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Request();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads exactly length bytes from the current position, so data after the envelope can stay in
    /// the same stream.
    /// </summary>
    public static Protocol.Request DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new Protocol.Request();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Protocol.Request Deserialize(byte[] buffer)
    {
      var instance = new Protocol.Request();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Decodes into an existing Request, merging children in the same way as the stream reader.
    /// </summary>
    public static Protocol.Request Deserialize(byte[] buffer, Protocol.Request instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Only field 2 and fields 4 to 12 are recognised; any other key is skipped by its wire type.
    /// Time and the children are not reset, so a reused instance keeps anything the stream does not
    /// carry.
    /// </summary>
    public static Protocol.Request Deserialize(global::System.IO.Stream stream, Protocol.Request instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          // Key 16 is field 2 as a varint; the (long) cast undoes the ulong cast that Serialize
          // uses.
          case 16:
            instance.Time = (long)ProtocolParser.ReadUInt64(stream);
            continue;
          // Keys 34 to 98 in steps of 8 are fields 4 to 12, each wire type 2, so each child is
          // preceded by its varint byte count and read with the child's length-delimited reader.
          case 34:
            // A child seen for the first time is created. A repeated key merges into the existing
            // child, so two Ping fields with different HandShake values leave the later one.
            if (instance.Ping == null)
              instance.Ping = Protocol.Request.PingReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.PingReq.DeserializeLengthDelimited(stream, instance.Ping);
            continue;
          case 42:
            // Merging follows the child's own rules: a second Matching without BattleToken keeps
            // the token from the first.
            if (instance.Matching == null)
              instance.Matching = Protocol.Request.MatchingReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.MatchingReq.DeserializeLengthDelimited(stream, instance.Matching);
            continue;
          case 50:
            if (instance.GameStart == null)
              instance.GameStart = Protocol.Request.GameStartReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.GameStartReq.DeserializeLengthDelimited(stream, instance.GameStart);
            continue;
          case 58:
            // A repeated GameResult without key 8 sets EndType back to TIMEOUT, because the child
            // reader resets EndType on every call.
            if (instance.GameResult == null)
              instance.GameResult = Protocol.Request.GameResultReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.GameResultReq.DeserializeLengthDelimited(stream, instance.GameResult);
            continue;
          case 66:
            // UnitSummon resets nothing, so a repeated one only overwrites the fields it carries.
            if (instance.UnitSummon == null)
              instance.UnitSummon = Protocol.Request.UnitSummonReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.UnitSummonReq.DeserializeLengthDelimited(stream, instance.UnitSummon);
            continue;
          case 74:
            // A repeated DestroyUnit keeps its other fields but resets DestroyType to NONE before
            // merging.
            if (instance.DestroyUnit == null)
              instance.DestroyUnit = Protocol.Request.DestroyUnitReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.DestroyUnitReq.DeserializeLengthDelimited(stream, instance.DestroyUnit);
            continue;
          case 82:
            if (instance.TileChange == null)
              instance.TileChange = Protocol.Request.TileChangeReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.TileChangeReq.DeserializeLengthDelimited(stream, instance.TileChange);
            continue;
          case 90:
            if (instance.Emoticon == null)
              instance.Emoticon = Protocol.Request.EmoticonReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.EmoticonReq.DeserializeLengthDelimited(stream, instance.Emoticon);
            continue;
          case 98:
            if (instance.PlunderCard == null)
              instance.PlunderCard = Protocol.Request.PlunderCardReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.PlunderCardReq.DeserializeLengthDelimited(stream, instance.PlunderCard);
            continue;
          // Unknown keys, including one longer than a byte, are decoded and their values skipped;
          // field 0 stops decoding.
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

    public static Protocol.Request DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request instance)
    {
      // The envelope's limit is computed like the children's. A child whose own limit reaches past
      // this one ends with Position beyond it, and the check below throws.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Data that ends inside the declared length raises EndOfStreamException, whether it ends
        // in a child or at the top level.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 16:
            instance.Time = (long)ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            if (instance.Ping == null)
              instance.Ping = Protocol.Request.PingReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.PingReq.DeserializeLengthDelimited(stream, instance.Ping);
            continue;
          case 42:
            if (instance.Matching == null)
              instance.Matching = Protocol.Request.MatchingReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.MatchingReq.DeserializeLengthDelimited(stream, instance.Matching);
            continue;
          case 50:
            if (instance.GameStart == null)
              instance.GameStart = Protocol.Request.GameStartReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.GameStartReq.DeserializeLengthDelimited(stream, instance.GameStart);
            continue;
          case 58:
            if (instance.GameResult == null)
              instance.GameResult = Protocol.Request.GameResultReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.GameResultReq.DeserializeLengthDelimited(stream, instance.GameResult);
            continue;
          case 66:
            if (instance.UnitSummon == null)
              instance.UnitSummon = Protocol.Request.UnitSummonReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.UnitSummonReq.DeserializeLengthDelimited(stream, instance.UnitSummon);
            continue;
          case 74:
            if (instance.DestroyUnit == null)
              instance.DestroyUnit = Protocol.Request.DestroyUnitReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.DestroyUnitReq.DeserializeLengthDelimited(stream, instance.DestroyUnit);
            continue;
          case 82:
            if (instance.TileChange == null)
              instance.TileChange = Protocol.Request.TileChangeReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.TileChangeReq.DeserializeLengthDelimited(stream, instance.TileChange);
            continue;
          case 90:
            if (instance.Emoticon == null)
              instance.Emoticon = Protocol.Request.EmoticonReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.EmoticonReq.DeserializeLengthDelimited(stream, instance.Emoticon);
            continue;
          case 98:
            if (instance.PlunderCard == null)
              instance.PlunderCard = Protocol.Request.PlunderCardReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.PlunderCardReq.DeserializeLengthDelimited(stream, instance.PlunderCard);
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

      // The final check applies only to the envelope's bytes; each child has already checked its
      // own limit.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static Protocol.Request DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Request instance)
    {
      // The byte count comes from the caller; children are still length-prefixed inside it.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 16:
            instance.Time = (long)ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            if (instance.Ping == null)
              instance.Ping = Protocol.Request.PingReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.PingReq.DeserializeLengthDelimited(stream, instance.Ping);
            continue;
          case 42:
            if (instance.Matching == null)
              instance.Matching = Protocol.Request.MatchingReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.MatchingReq.DeserializeLengthDelimited(stream, instance.Matching);
            continue;
          case 50:
            if (instance.GameStart == null)
              instance.GameStart = Protocol.Request.GameStartReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.GameStartReq.DeserializeLengthDelimited(stream, instance.GameStart);
            continue;
          case 58:
            if (instance.GameResult == null)
              instance.GameResult = Protocol.Request.GameResultReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.GameResultReq.DeserializeLengthDelimited(stream, instance.GameResult);
            continue;
          case 66:
            if (instance.UnitSummon == null)
              instance.UnitSummon = Protocol.Request.UnitSummonReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.UnitSummonReq.DeserializeLengthDelimited(stream, instance.UnitSummon);
            continue;
          case 74:
            if (instance.DestroyUnit == null)
              instance.DestroyUnit = Protocol.Request.DestroyUnitReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.DestroyUnitReq.DeserializeLengthDelimited(stream, instance.DestroyUnit);
            continue;
          case 82:
            if (instance.TileChange == null)
              instance.TileChange = Protocol.Request.TileChangeReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.TileChangeReq.DeserializeLengthDelimited(stream, instance.TileChange);
            continue;
          case 90:
            if (instance.Emoticon == null)
              instance.Emoticon = Protocol.Request.EmoticonReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.EmoticonReq.DeserializeLengthDelimited(stream, instance.Emoticon);
            continue;
          case 98:
            if (instance.PlunderCard == null)
              instance.PlunderCard = Protocol.Request.PlunderCardReq.DeserializeLengthDelimited(stream);
            else
              Protocol.Request.PlunderCardReq.DeserializeLengthDelimited(stream, instance.PlunderCard);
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
    /// Writes Time first, then each non-null child in field order, each as a key byte, a varint
    /// length and the child's body.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, Protocol.Request instance)
    {
      // msField is the scratch stream reused for every child. Each child's Serialize pops its own
      // stream from ProtocolParser.Stack, so this one is not the stream it borrows while writing
      // into it.
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(16);
      // Time is always written, even when 0 (10 00).
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Time);
      if (instance.Ping != null)
      {
        stream.WriteByte(34);
        // Truncating before each child keeps bytes from an earlier child out of this child's
        // length and copy.
        msField.SetLength(0);
        Protocol.Request.PingReq.Serialize(msField, instance.Ping);
        // The length is taken after encoding. A Ping with HandShake true is 2 bytes, so 22 02 08
        // 01 goes out.
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        // GetBuffer returns the whole backing array, which can be longer than the data, so only
        // the first length bytes are copied.
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.Matching != null)
      {
        // A Matching with a null token and UserNo 7 is 10 07, framed as 2A 02 10 07.
        stream.WriteByte(42);
        msField.SetLength(0);
        Protocol.Request.MatchingReq.Serialize(msField, instance.Matching);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GameStart != null)
      {
        // A GameStart with both fields 0 is 4 bytes, so 32 04 08 00 10 00 goes out.
        stream.WriteByte(50);
        msField.SetLength(0);
        Protocol.Request.GameStartReq.Serialize(msField, instance.GameStart);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GameResult != null)
      {
        // A GameResult with COLDGAME writes 3A 02 08 01.
        stream.WriteByte(58);
        msField.SetLength(0);
        Protocol.Request.GameResultReq.Serialize(msField, instance.GameResult);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.UnitSummon != null)
      {
        // A UnitSummon with CardNo 300 and the rest 0 is 9 bytes, framed as 42 09 followed by the
        // body.
        stream.WriteByte(66);
        msField.SetLength(0);
        Protocol.Request.UnitSummonReq.Serialize(msField, instance.UnitSummon);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.DestroyUnit != null)
      {
        // Key 74 (0x4A) precedes the DestroyUnit body, which is at least 8 bytes because all four
        // fields are always written.
        stream.WriteByte(74);
        msField.SetLength(0);
        Protocol.Request.DestroyUnitReq.Serialize(msField, instance.DestroyUnit);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.TileChange != null)
      {
        // Key 82 (0x52) precedes the TileChange body, which is likewise at least 8 bytes.
        stream.WriteByte(82);
        msField.SetLength(0);
        Protocol.Request.TileChangeReq.Serialize(msField, instance.TileChange);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.Emoticon != null)
      {
        // An Emoticon of table 3 and index 1 is written as 5A 04 08 03 10 01.
        stream.WriteByte(90);
        msField.SetLength(0);
        Protocol.Request.EmoticonReq.Serialize(msField, instance.Emoticon);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.PlunderCard != null)
      {
        // Key 98 (0x62) is the last child; a PlunderCardTableNo of 5 gives 62 02 08 05.
        stream.WriteByte(98);
        msField.SetLength(0);
        Protocol.Request.PlunderCardReq.Serialize(msField, instance.PlunderCard);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // msField is returned to ProtocolParser.Stack only after the last child has been written, so
      // the stack gets it back for later calls.
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Returns a new array holding exactly the envelope's bytes, with no PacketHeader in front.
    /// </summary>
    public static byte[] SerializeToBytes(Protocol.Request instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Writes the envelope's byte count as a varint, then the bytes produced through
    /// SerializeToBytes.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Request instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
