/*
 * Encodes and decodes a server reply in protocol buffer wire format: an envelope with a sequence
 * number, a time value and an error code, plus up to ten optional sub-replies, each stored as a
 * nested length-delimited message. Every nested class repeats the same set of methods: three
 * stream readers that differ only in how they find the end of the message (end of stream, a varint
 * length prefix, or a length the caller supplies), byte-array shortcuts that wrap a MemoryStream,
 * and writers layered as Serialize, then SerializeToBytes, then SerializeLengthDelimited. Readers
 * switch on the raw first key byte to spot known fields and pass every other key to ProtocolParser
 * to skip. Writers borrow a scratch MemoryStream from ProtocolParser.Stack to measure each nested
 * message before writing its length prefix, and push it back when done. Reading into an existing
 * instance merges: scalars found on the wire overwrite, repeated fields append, and nested
 * sub-replies are filled in place.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// PvP server reply: Seq (packet sequence), Time (server time in ms), Error, and the typed reply
  /// for the packet kind named in the PacketHeader. Mana values are 32-bit floats (wire type 5).
  /// </summary>
  [global::System.Serializable]
  public class Response
  {
    /// <summary>
    /// Leaves Seq and Time at 0 and every sub-reply null; Error starts as (ErrorCode)0 until one of
    /// the Deserialize methods sets it to NONE_E before parsing.
    /// </summary>
    public Response() {}

    /// <summary>
    /// Field 1, varint: key byte 8 is (1 &lt;&lt; 3) | 0. Serialize writes it even when it is 0, so
    /// every encoded reply begins with 08 followed by the varint of Seq; a reply with Seq 300
    /// starts 08 AC 02.
    /// </summary>
    public ulong Seq { get; set; }
    /// <summary>
    /// Field 2, key byte 16. The long is cast to ulong for the varint and cast back on read, so
    /// negative values survive the round trip as ten-byte varints: -1 goes out as
    /// 0xFFFFFFFFFFFFFFFF and reads back as -1.
    /// </summary>
    public long Time { get; set; }
    /// <summary>
    /// Field 3, key byte 24. The readers set NONE_E before parsing, so a reply without field 3
    /// decodes as NONE_E even when the target instance held another code. The enum travels as its
    /// number, and the reader keeps whatever number arrives, named or not.
    /// </summary>
    public Protocol.ErrorCode Error { get; set; }
    /// <summary>
    /// Fields 4 to 13 (Ping through Leave) each carry a nested message with wire type 2, so their
    /// key bytes are 34, 42, 50 and so on up to 106, in steps of 8; Leave, for example, is (13
    /// &lt;&lt; 3) | 2 = 106. Serialize writes only the non-null ones, and the readers leave the
    /// rest null.
    /// </summary>
    public Protocol.Response.PingRes Ping { get; set; }
    public Protocol.Response.MatchingRes Matching { get; set; }
    public Protocol.Response.GameStartRes GameStart { get; set; }
    public Protocol.Response.GameResultRes GameResult { get; set; }
    public Protocol.Response.UnitSummonRes UnitSummon { get; set; }
    public Protocol.Response.DestroyUnitRes DestroyUnit { get; set; }
    public Protocol.Response.TileChangeRes TileChange { get; set; }
    public Protocol.Response.EmoticonRes Emoticon { get; set; }
    public Protocol.Response.PlunderCardRes PlunderCard { get; set; }
    public Protocol.Response.LeaveRes Leave { get; set; }

    /// <summary>
    /// Sub-reply for field 4, holding a single bool. Being the smallest message here, it shows the
    /// shared method pattern in its plainest form: factory readers that create an instance, one
    /// core reader for each framing style, and three writers layered on Serialize.
    /// </summary>
    [global::System.Serializable]
    public class PingRes
    {
      public PingRes() {}

      /// <summary>
      /// Field 1, varint bool, key byte 8. Serialize always writes it, so true encodes as 08 01 and
      /// false as 08 00. When the field is missing and the reader fills an existing instance, the
      /// property keeps its value.
      /// </summary>
      public bool HandShake { get; set; }

      /// <summary>
      /// Reads from the current position to the end of the stream. The stream must hold this one
      /// message and nothing after it, because any trailing bytes would be parsed as more fields of
      /// this message.
      /// </summary>
      public static Protocol.Response.PingRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.PingRes();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Expects a varint byte count before the fields, the framing that SerializeLengthDelimited
      /// writes and that the parent Response uses for field 4. It stops after exactly that many
      /// bytes, so the stream may hold further data.
      /// </summary>
      public static Protocol.Response.PingRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.PingRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// For callers that already know the body length from their own framing. No prefix is read,
      /// and the stream must expose Position, because the end offset is computed from it.
      /// </summary>
      public static Protocol.Response.PingRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.PingRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// Wraps the array in a MemoryStream and reads it to the end, so the array must contain a
      /// bare message with no length prefix. The stream is disposed before returning, and the
      /// instance keeps only the decoded values.
      /// </summary>
      public static Protocol.Response.PingRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.PingRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Works like the overload above but fills the given instance and returns that same object.
      /// Fields absent from the buffer keep the values the instance already had.
      /// </summary>
      public static Protocol.Response.PingRes Deserialize(byte[] buffer, Protocol.Response.PingRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. It loops until ReadByte returns -1, so the message ends only at the
      /// end of the stream. An empty stream returns the instance unchanged, and if a field appears
      /// twice the last value wins.
      /// </summary>
      public static Protocol.Response.PingRes Deserialize(global::System.IO.Stream stream, Protocol.Response.PingRes instance)
      {
        while (true)
        {
          // Keys are varints, but for field numbers 1 to 15 the whole key fits in one byte.
          // Comparing the raw byte with constants therefore matches known fields without decoding;
          // larger field numbers fall to the default branch.
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // 8 is field 1 with wire type 0 (varint). A HandShake sent with any other wire type
            // does not match here and is skipped as unknown by the default branch.
            case 8:
              instance.HandShake = ProtocolParser.ReadBool(stream);
              continue;
            default:
              // ReadKey finishes decoding the key from this first byte plus any continuation
              // bytes, and splits it into field number and wire type.
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              uint field = key.Field;
              // Field number 0 is never legal in protobuf. A zero here means the reader has lost
              // its place, for example after a truncated or misaligned value, and throwing stops
              // it from skipping through garbage.
              if (field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              // Unknown fields are consumed according to their wire type and dropped, so a sender
              // that adds new fields does not break this reader. The skipped data is not kept, so
              // it is lost on re-serialization.
              ProtocolParser.SkipKey(stream, key);
              continue;
          }
        }

        return instance;
      }

      public static Protocol.Response.PingRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.PingRes instance)
      {
        // The left operand runs first. ReadUInt32 consumes the varint prefix and advances
        // Position, and only then is Position added. With the stream at 0 and prefix byte 02, the
        // length is 2, Position becomes 1, and limit is 3.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        // Bounded loop. It exits once Position reaches the limit, which leaves the stream
        // positioned on whatever record follows.
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          // Within the bounds the stream may not end. Running out early means the prefix promised
          // more bytes than exist, and this is reported as an exception instead of returning a
          // partial message.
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

        // A value that starts before the limit but ends after it leaves Position past the limit.
        // Example: prefix 01 followed by 08 01 gives limit 2; the key at offset 1 is read, the
        // bool at offset 2 moves Position to 3, and this check throws.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static Protocol.Response.PingRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.PingRes instance)
      {
        // Same bounded loop as the length-delimited reader, but the byte count comes from the
        // caller. A length of 0 reads nothing and returns the instance as it was.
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

      /// <summary>
      /// Writes the body only, with no length prefix. A caller that nests it must add one, as the
      /// parent Response does through its scratch stream.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.PingRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        // Key byte 8 and the bool are written with no condition, so the PingRes body is always two
        // bytes.
        stream.WriteByte(8);
        ProtocolParser.WriteBool(stream, instance.HandShake);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// ToArray copies just the bytes written, so the result is exactly the message body. The
      /// MemoryStream is disposed when the using block ends.
      /// </summary>
      public static byte[] SerializeToBytes(Protocol.Response.PingRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Serializes the whole body first so its length is known, then writes that length as a
      /// varint with the body after it. HandShake true gives body 08 01, so the output is 02 08 01,
      /// which DeserializeLengthDelimited reads back.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.PingRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 5. It holds three varint scalars (Status, RoomNo, LadderTier as fields 1
    /// to 3), then two repeated nested lists: Users under key 34 and Kingdoms under key 42. The
    /// element types do their own encoding; this class only frames each element with a key and a
    /// length.
    /// </summary>
    [global::System.Serializable]
    public class MatchingRes
    {
      public MatchingRes() {}

      /// <summary>
      /// Field 1. The readers reset it to WAIT before parsing, so a message without field 1 reads
      /// as WAIT.
      /// </summary>
      public Protocol.GameStatus Status { get; set; }
      public ulong RoomNo { get; set; }
      /// <summary>
      /// Field 3, a plain int. A negative value is sign-extended to a ten-byte varint on write, and
      /// the read truncates the 64-bit value back to 32 bits, which restores the sign: -2 goes out
      /// as 0xFFFFFFFFFFFFFFFE and comes back as -2.
      /// </summary>
      public int LadderTier { get; set; }
      /// <summary>
      /// Repeated field 4. Each element is one key-34 record, and list order follows wire order. A
      /// null list and an empty list both serialize to nothing, and both read back as an empty
      /// list.
      /// </summary>
      public global::System.Collections.Generic.List<Protocol.User> Users { get; set; }
      /// <summary>
      /// Repeated field 5, key byte 42 = (5 &lt;&lt; 3) | 2. Serialize writes it after all Users,
      /// but a reader accepts the two kinds interleaved.
      /// </summary>
      public global::System.Collections.Generic.List<Protocol.Kingdom> Kingdoms { get; set; }

      /// <summary>
      /// Allocates a fresh instance, so its lists start empty and hold only what arrives on the
      /// wire.
      /// </summary>
      public static Protocol.Response.MatchingRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.MatchingRes();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads one length-prefixed MatchingRes. This is the same framing the parent Response reader
      /// passes to it for key 42.
      /// </summary>
      public static Protocol.Response.MatchingRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.MatchingRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.MatchingRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.MatchingRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// Reads a bare message that fills the whole array. An array that still carries a length
      /// prefix must go through DeserializeLengthDelimited on a stream.
      /// </summary>
      public static Protocol.Response.MatchingRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.MatchingRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merging into an existing instance appends to Users and Kingdoms without clearing them.
      /// Reusing one instance for a second buffer gives lists that hold the entries of both
      /// messages.
      /// </summary>
      public static Protocol.Response.MatchingRes Deserialize(byte[] buffer, Protocol.Response.MatchingRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. List creation and the Status reset happen before the first byte is
      /// read, so they apply even to an empty stream, which yields empty lists and WAIT.
      /// </summary>
      public static Protocol.Response.MatchingRes Deserialize(global::System.IO.Stream stream, Protocol.Response.MatchingRes instance)
      {
        // Lists are created only when null. An instance passed in keeps its existing entries, and
        // new ones are appended after them.
        if (instance.Users == null)
          instance.Users = new global::System.Collections.Generic.List<Protocol.User>();
        if (instance.Kingdoms == null)
          instance.Kingdoms = new global::System.Collections.Generic.List<Protocol.Kingdom>();
        // Reset on every call because field 1 may be absent. RoomNo and LadderTier get no such
        // reset and keep earlier values when missing.
        instance.Status = Protocol.GameStatus.WAIT;
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // The varint becomes the enum by a plain cast with no range check, so an unknown
              // status number is stored as it is.
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              // RoomNo is ulong on both sides, so no cast is needed and the full 64-bit range
              // round-trips.
              instance.RoomNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.LadderTier = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 34:
              // Each key-34 record adds one element. User.DeserializeLengthDelimited reads the
              // element's own length prefix, which sits right after this key byte.
              instance.Users.Add(Protocol.User.DeserializeLengthDelimited(stream));
              continue;
            case 42:
              instance.Kingdoms.Add(Protocol.Kingdom.DeserializeLengthDelimited(stream));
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

      /// <summary>
      /// Bounded variant, used when MatchingRes sits inside a parent message such as Response field
      /// 5. The setup lines run before the prefix is read, so the prefix is still the next thing in
      /// the stream.
      /// </summary>
      public static Protocol.Response.MatchingRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.MatchingRes instance)
      {
        if (instance.Users == null)
          instance.Users = new global::System.Collections.Generic.List<Protocol.User>();
        if (instance.Kingdoms == null)
          instance.Kingdoms = new global::System.Collections.Generic.List<Protocol.Kingdom>();
        instance.Status = Protocol.GameStatus.WAIT;
        // The limit covers only this message, so nested element readers finish inside it and the
        // loop resumes after each element.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.RoomNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.LadderTier = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 34:
              instance.Users.Add(Protocol.User.DeserializeLengthDelimited(stream));
              continue;
            case 42:
              instance.Kingdoms.Add(Protocol.Kingdom.DeserializeLengthDelimited(stream));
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

        // Catches an element or scalar that ran past this message's declared length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      /// <summary>
      /// Caller-bounded variant, with the same setup and merge rules as the other two readers.
      /// </summary>
      public static Protocol.Response.MatchingRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.MatchingRes instance)
      {
        if (instance.Users == null)
          instance.Users = new global::System.Collections.Generic.List<Protocol.User>();
        if (instance.Kingdoms == null)
          instance.Kingdoms = new global::System.Collections.Generic.List<Protocol.Kingdom>();
        instance.Status = Protocol.GameStatus.WAIT;
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.RoomNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.LadderTier = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 34:
              instance.Users.Add(Protocol.User.DeserializeLengthDelimited(stream));
              continue;
            case 42:
              instance.Kingdoms.Add(Protocol.Kingdom.DeserializeLengthDelimited(stream));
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
      /// Writes the three scalars unconditionally, so even a default instance produces 08 00 10 00
      /// 18 00. It then writes one framed record per list element.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.MatchingRes instance)
      {
        // Borrowed scratch stream, used to measure each nested element before its length is
        // written; it is pushed back at the end. Only SetLength, Length and GetBuffer are used on
        // it.
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.Status);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.RoomNo);
        stream.WriteByte(24);
        // A negative LadderTier is sign-extended here and takes ten bytes on the wire.
        ProtocolParser.WriteUInt64(stream, (ulong)instance.LadderTier);
        // A null list is skipped rather than failing, so callers may leave lists unset.
        if (instance.Users != null)
        {
          foreach (var i in instance.Users)
          {
            // Each element gets its own key byte; repeated fields are written as separate records,
            // not packed.
            stream.WriteByte(34);
            // Truncating before each element discards the previous element's bytes. Without it,
            // the next length would include stale data.
            msField.SetLength(0);
            // The element goes into the scratch stream, not the output, so its size is known
            // before anything reaches the output.
            Protocol.User.Serialize(msField, i);
            uint length = (uint)msField.Length;
            // The length prefix goes out before the body, which is the layout the element type's
            // DeserializeLengthDelimited expects.
            ProtocolParser.WriteUInt32(stream, length);
            // GetBuffer hands out the internal array without copying. That array may be longer
            // than the data, so only the first length bytes are copied to the output.
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.Kingdoms != null)
        {
          foreach (var i in instance.Kingdoms)
          {
            stream.WriteByte(42);
            msField.SetLength(0);
            Protocol.Kingdom.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        // Returns the scratch stream to ProtocolParser.Stack so the next Serialize call can use
        // it.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Gives the body without a prefix, for callers that frame the message themselves.
      /// </summary>
      public static byte[] SerializeToBytes(Protocol.Response.MatchingRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Builds the whole body in a temporary array first, so the message is serialized once and
      /// copied once.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.MatchingRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 6, the opening state of a game. It holds five scalar fields, one of them
    /// a 32-bit float, and seven repeated nested lists. The four line lists share the element type
    /// Line and the two unit lists share Unit, so only their field numbers tell them apart.
    /// </summary>
    [global::System.Serializable]
    public class GameStartRes
    {
      public GameStartRes() {}

      public Protocol.GameStatus Status { get; set; }
      /// <summary>
      /// Field 2 varint. The long round-trips through a ulong cast.
      /// </summary>
      public long StartTime { get; set; }
      /// <summary>
      /// Field 3 varint, with the same signed-through-unsigned cast as StartTime.
      /// </summary>
      public long TotalPauseDuration { get; set; }
      /// <summary>
      /// Field 4 with wire type 5, key byte 37 = (4 &lt;&lt; 3) | 5. It travels as four raw
      /// little-endian bytes, not a varint, through BinaryReader and BinaryWriter, which always use
      /// the little-endian order that fixed32 requires.
      /// </summary>
      public float Mana { get; set; }
      /// <summary>
      /// Field 5, key byte 40. It is reset to NONE_TD before parsing, so a message without it reads
      /// as NONE_TD.
      /// </summary>
      public Protocol.TeamDirection Team { get; set; }
      /// <summary>
      /// Keys 50, 58, 66 and 74 map to AlliesLines, AlliesFixedLines, EnemiesLines and
      /// EnemiesFixedLines. All four hold Line, so changing one key byte on either side would move
      /// elements into the wrong list with no error.
      /// </summary>
      public global::System.Collections.Generic.List<Protocol.Line> AlliesLines { get; set; }
      public global::System.Collections.Generic.List<Protocol.Line> AlliesFixedLines { get; set; }
      public global::System.Collections.Generic.List<Protocol.Line> EnemiesLines { get; set; }
      public global::System.Collections.Generic.List<Protocol.Line> EnemiesFixedLines { get; set; }
      /// <summary>
      /// Keys 82 and 90, fields 10 and 11. As with the line lists, both hold the same element type.
      /// </summary>
      public global::System.Collections.Generic.List<Protocol.Unit> AlliesUnits { get; set; }
      public global::System.Collections.Generic.List<Protocol.Unit> EnemiesUnits { get; set; }
      /// <summary>
      /// Field 12, key byte 98. Its elements are ResponseData, each read and written with its own
      /// length prefix.
      /// </summary>
      public global::System.Collections.Generic.List<Protocol.ResponseData> Responses { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.GameStartRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.GameStartRes();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Fresh-instance reader for a GameStartRes preceded by its varint length.
      /// </summary>
      public static Protocol.Response.GameStartRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.GameStartRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.GameStartRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.GameStartRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.GameStartRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.GameStartRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.GameStartRes Deserialize(byte[] buffer, Protocol.Response.GameStartRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. All seven lists are created when null and two enums are reset.
      /// StartTime, TotalPauseDuration and Mana are not reset, so they keep the target's old values
      /// when absent.
      /// </summary>
      public static Protocol.Response.GameStartRes Deserialize(global::System.IO.Stream stream, Protocol.Response.GameStartRes instance)
      {
        if (instance.AlliesLines == null)
          instance.AlliesLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.AlliesFixedLines == null)
          instance.AlliesFixedLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.EnemiesLines == null)
          instance.EnemiesLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.EnemiesFixedLines == null)
          instance.EnemiesFixedLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.AlliesUnits == null)
          instance.AlliesUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
        if (instance.EnemiesUnits == null)
          instance.EnemiesUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
        if (instance.Responses == null)
          instance.Responses = new global::System.Collections.Generic.List<Protocol.ResponseData>();
        // Status and Team get explicit defaults so that absent fields read as WAIT and NONE_TD
        // rather than as values from an earlier read.
        instance.Status = Protocol.GameStatus.WAIT;
        instance.Team = Protocol.TeamDirection.NONE_TD;
        // The float field needs raw little-endian bytes, which BinaryReader supplies. It reads
        // from the same stream, so its four bytes come right after the key byte. It is not
        // disposed, because disposing a BinaryReader by default also closes the stream it wraps.
        var br = new global::System.IO.BinaryReader(stream);
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              // Field 2 arrives as an unsigned varint and is cast back to long; a wire value above
              // long.MaxValue comes out negative.
              instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.TotalPauseDuration = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 37:
              // Reads exactly four bytes; for example, the bytes 00 00 80 3F give 1.0f. If the
              // stream ends first, BinaryReader throws EndOfStreamException.
              instance.Mana = br.ReadSingle();
              continue;
            case 40:
              // Field 5 varint, cast straight to the enum with no range check.
              instance.Team = (Protocol.TeamDirection)ProtocolParser.ReadUInt64(stream);
              continue;
            case 50:
              // Each key-50 record appends one Line, parsed from the length prefix that follows
              // the key.
              instance.AlliesLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 58:
              instance.AlliesFixedLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 66:
              instance.EnemiesLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 74:
              instance.EnemiesFixedLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 82:
              instance.AlliesUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
              continue;
            case 90:
              instance.EnemiesUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
              continue;
            case 98:
              // Each key-98 record appends one ResponseData element.
              instance.Responses.Add(Protocol.ResponseData.DeserializeLengthDelimited(stream));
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

      /// <summary>
      /// Bounded variant, used when the reply is nested in Response field 6. The setup, including
      /// creating the BinaryReader, happens before the prefix is read; creating the reader reads no
      /// bytes.
      /// </summary>
      public static Protocol.Response.GameStartRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.GameStartRes instance)
      {
        if (instance.AlliesLines == null)
          instance.AlliesLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.AlliesFixedLines == null)
          instance.AlliesFixedLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.EnemiesLines == null)
          instance.EnemiesLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.EnemiesFixedLines == null)
          instance.EnemiesFixedLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.AlliesUnits == null)
          instance.AlliesUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
        if (instance.EnemiesUnits == null)
          instance.EnemiesUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
        if (instance.Responses == null)
          instance.Responses = new global::System.Collections.Generic.List<Protocol.ResponseData>();
        instance.Status = Protocol.GameStatus.WAIT;
        instance.Team = Protocol.TeamDirection.NONE_TD;
        var br = new global::System.IO.BinaryReader(stream);
        // The prefix is read first and Position added after, so limit is the offset just past this
        // message's body.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.TotalPauseDuration = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 37:
              // A float that starts before the limit but whose four bytes end past it is still
              // read; the check after the loop then throws.
              instance.Mana = br.ReadSingle();
              continue;
            case 40:
              instance.Team = (Protocol.TeamDirection)ProtocolParser.ReadUInt64(stream);
              continue;
            case 50:
              instance.AlliesLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 58:
              instance.AlliesFixedLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 66:
              instance.EnemiesLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 74:
              instance.EnemiesFixedLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 82:
              instance.AlliesUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
              continue;
            case 90:
              instance.EnemiesUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
              continue;
            case 98:
              instance.Responses.Add(Protocol.ResponseData.DeserializeLengthDelimited(stream));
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

        // Reached when the last field overran the declared length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      /// <summary>
      /// Caller-bounded variant. The limit is fixed from Position before any byte is read.
      /// </summary>
      public static Protocol.Response.GameStartRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.GameStartRes instance)
      {
        if (instance.AlliesLines == null)
          instance.AlliesLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.AlliesFixedLines == null)
          instance.AlliesFixedLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.EnemiesLines == null)
          instance.EnemiesLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.EnemiesFixedLines == null)
          instance.EnemiesFixedLines = new global::System.Collections.Generic.List<Protocol.Line>();
        if (instance.AlliesUnits == null)
          instance.AlliesUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
        if (instance.EnemiesUnits == null)
          instance.EnemiesUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
        if (instance.Responses == null)
          instance.Responses = new global::System.Collections.Generic.List<Protocol.ResponseData>();
        instance.Status = Protocol.GameStatus.WAIT;
        instance.Team = Protocol.TeamDirection.NONE_TD;
        var br = new global::System.IO.BinaryReader(stream);
        // length is an int, so this message can span at most int.MaxValue bytes from the current
        // position.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.TotalPauseDuration = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 37:
              instance.Mana = br.ReadSingle();
              continue;
            case 40:
              instance.Team = (Protocol.TeamDirection)ProtocolParser.ReadUInt64(stream);
              continue;
            case 50:
              instance.AlliesLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 58:
              instance.AlliesFixedLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 66:
              instance.EnemiesLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 74:
              instance.EnemiesFixedLines.Add(Protocol.Line.DeserializeLengthDelimited(stream));
              continue;
            case 82:
              instance.AlliesUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
              continue;
            case 90:
              instance.EnemiesUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
              continue;
            case 98:
              instance.Responses.Add(Protocol.ResponseData.DeserializeLengthDelimited(stream));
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
      /// Writes the scalars unconditionally in field order 1 to 5, then the seven lists in order 6
      /// to 12. Even an empty instance therefore gives a 13-byte body: four two-byte varint fields
      /// (8 bytes) plus key 37 and four float bytes (5 bytes).
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.GameStartRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        // This BinaryWriter serves only the float. It writes to the same stream at its current
        // position and is not disposed, because disposing it would close the output stream.
        var bw = new global::System.IO.BinaryWriter(stream);
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.Status);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.StartTime);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TotalPauseDuration);
        // Key 37, then four little-endian bytes; Mana 2.5f, for example, is written as 00 00 20
        // 40.
        stream.WriteByte(37);
        bw.Write(instance.Mana);
        stream.WriteByte(40);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.Team);
        // Each list uses the same pattern as MatchingRes: key byte, element serialized into the
        // cleared scratch stream, varint length, then the bytes.
        if (instance.AlliesLines != null)
        {
          foreach (var i in instance.AlliesLines)
          {
            stream.WriteByte(50);
            // Cleared for every element, so each length counts only that element's bytes.
            msField.SetLength(0);
            Protocol.Line.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            // Copies only length bytes, because GetBuffer may return a larger array.
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.AlliesFixedLines != null)
        {
          foreach (var i in instance.AlliesFixedLines)
          {
            stream.WriteByte(58);
            msField.SetLength(0);
            Protocol.Line.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.EnemiesLines != null)
        {
          foreach (var i in instance.EnemiesLines)
          {
            stream.WriteByte(66);
            msField.SetLength(0);
            Protocol.Line.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.EnemiesFixedLines != null)
        {
          foreach (var i in instance.EnemiesFixedLines)
          {
            stream.WriteByte(74);
            msField.SetLength(0);
            Protocol.Line.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.AlliesUnits != null)
        {
          foreach (var i in instance.AlliesUnits)
          {
            stream.WriteByte(82);
            msField.SetLength(0);
            Protocol.Unit.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.EnemiesUnits != null)
        {
          foreach (var i in instance.EnemiesUnits)
          {
            stream.WriteByte(90);
            msField.SetLength(0);
            Protocol.Unit.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        if (instance.Responses != null)
        {
          foreach (var i in instance.Responses)
          {
            stream.WriteByte(98);
            msField.SetLength(0);
            Protocol.ResponseData.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        // Returns the scratch stream to the shared stack once all seven lists are written.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Body as an array without a length prefix; it matches Deserialize(byte[]).
      /// </summary>
      public static byte[] SerializeToBytes(Protocol.Response.GameStartRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefix then body; this matches the framing the parent Response reader expects under key
      /// 50.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.GameStartRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 7, the outcome of a game. It holds nine varint fields under key bytes 8
    /// to 72 and no nested messages.
    /// </summary>
    [global::System.Serializable]
    public class GameResultRes
    {
      public GameResultRes() {}

      public Protocol.GameStatus Status { get; set; }
      /// <summary>
      /// Field 2. A plain int, with its sign carried through the ulong cast like the other int
      /// fields.
      /// </summary>
      public int BattleType { get; set; }
      /// <summary>
      /// Field 3, key 24. It is reset to NONE_TD before parsing.
      /// </summary>
      public Protocol.TeamDirection WinTeamDir { get; set; }
      /// <summary>
      /// Field 4, key 32. A negative delta is sign-extended on write: -5 goes out as the ten-byte
      /// varint of 0xFFFFFFFFFFFFFFFB, and the (int) cast on read keeps the low 32 bits, giving -5
      /// again.
      /// </summary>
      public int LadderPointDelta { get; set; }
      /// <summary>
      /// Field 5, key 40, a long carried through ulong.
      /// </summary>
      public long EndTime { get; set; }
      public int ShopItemNo { get; set; }
      public int TilePoint { get; set; }
      public int GoldRewardQty { get; set; }
      /// <summary>
      /// Field 9, key 72 = (9 &lt;&lt; 3) | 0. It is reset to TIMEOUT before parsing, so a result
      /// without it reads as TIMEOUT.
      /// </summary>
      public Protocol.GameEndType EndType { get; set; }

      /// <summary>
      /// Fresh-instance reader; all nine fields start at their defaults and the three enums are set
      /// by the core reader.
      /// </summary>
      public static Protocol.Response.GameResultRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.GameResultRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.GameResultRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.GameResultRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.GameResultRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.GameResultRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.GameResultRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.GameResultRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.GameResultRes Deserialize(byte[] buffer, Protocol.Response.GameResultRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. Only Status, WinTeamDir and EndType are reset. The six int and long
      /// fields keep their previous values when absent and the target instance is reused.
      /// </summary>
      public static Protocol.Response.GameResultRes Deserialize(global::System.IO.Stream stream, Protocol.Response.GameResultRes instance)
      {
        instance.Status = Protocol.GameStatus.WAIT;
        instance.WinTeamDir = Protocol.TeamDirection.NONE_TD;
        instance.EndType = Protocol.GameEndType.TIMEOUT;
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleType = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.WinTeamDir = (Protocol.TeamDirection)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.LadderPointDelta = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.ShopItemNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 56:
              instance.TilePoint = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 64:
              instance.GoldRewardQty = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 72:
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

      /// <summary>
      /// Bounded variant for Response field 7. The resets run before the prefix is read, so the
      /// stream is still at the prefix when ReadUInt32 runs.
      /// </summary>
      public static Protocol.Response.GameResultRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.GameResultRes instance)
      {
        instance.Status = Protocol.GameStatus.WAIT;
        instance.WinTeamDir = Protocol.TeamDirection.NONE_TD;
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
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleType = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.WinTeamDir = (Protocol.TeamDirection)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.LadderPointDelta = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.ShopItemNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 56:
              instance.TilePoint = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 64:
              instance.GoldRewardQty = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 72:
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
      /// Caller-bounded variant, with the same resets.
      /// </summary>
      public static Protocol.Response.GameResultRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.GameResultRes instance)
      {
        instance.Status = Protocol.GameStatus.WAIT;
        instance.WinTeamDir = Protocol.TeamDirection.NONE_TD;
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
              instance.Status = (Protocol.GameStatus)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleType = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.WinTeamDir = (Protocol.TeamDirection)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.LadderPointDelta = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.ShopItemNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 56:
              instance.TilePoint = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 64:
              instance.GoldRewardQty = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 72:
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
      /// Writes all nine fields in field order with no condition. Each key is one byte followed by
      /// a varint of at least one byte, so the body is never shorter than 18 bytes.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.GameResultRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.Status);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.BattleType);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.WinTeamDir);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.LadderPointDelta);
        stream.WriteByte(40);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
        stream.WriteByte(48);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.ShopItemNo);
        stream.WriteByte(56);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TilePoint);
        stream.WriteByte(64);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.GoldRewardQty);
        stream.WriteByte(72);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EndType);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.GameResultRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// The body is at least 18 bytes, so the prefix here is one byte up to a body of 127 bytes
      /// and two bytes beyond that.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.GameResultRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 8, a summon event. It holds five varint fields, one fixed32 float
    /// (CurrMana, field 4) and a repeated list of Unit under field 7.
    /// </summary>
    [global::System.Serializable]
    public class UnitSummonRes
    {
      public UnitSummonRes() {}

      /// <summary>
      /// Fields 1 and 2 (UserNo, CardNo) are ulong on both sides, so they are written without a
      /// cast and cover the full 64-bit range.
      /// </summary>
      public ulong UserNo { get; set; }
      public ulong CardNo { get; set; }
      /// <summary>
      /// Field 3, a long carried through ulong.
      /// </summary>
      public long SpawnTime { get; set; }
      /// <summary>
      /// Field 4, key 37: four little-endian bytes, read and written through BinaryReader and
      /// BinaryWriter.
      /// </summary>
      public float CurrMana { get; set; }
      /// <summary>
      /// Fields 5 and 6 (LineIdx, TileIdx), keys 40 and 48. A negative index would be written as a
      /// ten-byte varint and read back unchanged.
      /// </summary>
      public int LineIdx { get; set; }
      public int TileIdx { get; set; }
      /// <summary>
      /// Field 7, key 58 = (7 &lt;&lt; 3) | 2. Repeated Unit records, appended in wire order.
      /// </summary>
      public global::System.Collections.Generic.List<Protocol.Unit> Units { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.UnitSummonRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.UnitSummonRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.UnitSummonRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.UnitSummonRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.UnitSummonRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.UnitSummonRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.UnitSummonRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.UnitSummonRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.UnitSummonRes Deserialize(byte[] buffer, Protocol.Response.UnitSummonRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. Only the Units list is prepared; there are no enum fields, so
      /// nothing is reset and absent scalars keep their old values.
      /// </summary>
      public static Protocol.Response.UnitSummonRes Deserialize(global::System.IO.Stream stream, Protocol.Response.UnitSummonRes instance)
      {
        if (instance.Units == null)
          instance.Units = new global::System.Collections.Generic.List<Protocol.Unit>();
        // BinaryReader over the same stream, used for CurrMana. It is left undisposed so the
        // caller's stream stays open.
        var br = new global::System.IO.BinaryReader(stream);
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.CardNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.SpawnTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 37:
              // Exactly four bytes are consumed, which keeps the stream aligned on the next key
              // byte.
              instance.CurrMana = br.ReadSingle();
              continue;
            case 40:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 58:
              // Each key-58 record appends one Unit, read with the length prefix that follows the
              // key.
              instance.Units.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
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

      /// <summary>
      /// Bounded variant for Response field 8; the limit keeps the Unit readers inside this
      /// message.
      /// </summary>
      public static Protocol.Response.UnitSummonRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.UnitSummonRes instance)
      {
        if (instance.Units == null)
          instance.Units = new global::System.Collections.Generic.List<Protocol.Unit>();
        var br = new global::System.IO.BinaryReader(stream);
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.CardNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.SpawnTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 37:
              instance.CurrMana = br.ReadSingle();
              continue;
            case 40:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 58:
              instance.Units.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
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
      /// Caller-bounded variant, with the same setup as the other readers.
      /// </summary>
      public static Protocol.Response.UnitSummonRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.UnitSummonRes instance)
      {
        if (instance.Units == null)
          instance.Units = new global::System.Collections.Generic.List<Protocol.Unit>();
        var br = new global::System.IO.BinaryReader(stream);
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.CardNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.SpawnTime = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 37:
              instance.CurrMana = br.ReadSingle();
              continue;
            case 40:
              instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 58:
              instance.Units.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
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
      /// Writes the six scalars unconditionally in field order, then each Unit as a framed record.
      /// An instance with no units still produces 15 bytes of scalars.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.UnitSummonRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        // Float writer over the output stream. It is not disposed, because disposing it would
        // close that stream.
        var bw = new global::System.IO.BinaryWriter(stream);
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.UserNo);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.CardNo);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.SpawnTime);
        stream.WriteByte(37);
        // Four bytes, little-endian, right after key 37.
        bw.Write(instance.CurrMana);
        stream.WriteByte(40);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
        stream.WriteByte(48);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
        if (instance.Units != null)
        {
          foreach (var i in instance.Units)
          {
            stream.WriteByte(58);
            msField.SetLength(0);
            Protocol.Unit.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            // Only length bytes of the scratch array are copied.
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        // The scratch stream goes back to the shared stack after the last Unit.
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.UnitSummonRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.UnitSummonRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 9. It holds four varint fields and one float, ReturnMana, stored as
    /// field 5 with wire type 5.
    /// </summary>
    [global::System.Serializable]
    public class DestroyUnitRes
    {
      public DestroyUnitRes() {}

      /// <summary>
      /// Field 1, a ulong written with no cast.
      /// </summary>
      public ulong DestroyUserNo { get; set; }
      public ulong UnitSeq { get; set; }
      /// <summary>
      /// Field 3, an int whose sign is kept through the ulong cast.
      /// </summary>
      public int SummonType { get; set; }
      /// <summary>
      /// Field 4, key 32, a ulong.
      /// </summary>
      public ulong ReturnUserNo { get; set; }
      /// <summary>
      /// Field 5, key byte 45 = (5 &lt;&lt; 3) | 5. It is not 40, because the wire type is fixed32
      /// rather than varint; a sender using 40 for this field would have it skipped as unknown.
      /// </summary>
      public float ReturnMana { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.DestroyUnitRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.DestroyUnitRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.DestroyUnitRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.DestroyUnitRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.DestroyUnitRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.DestroyUnitRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.DestroyUnitRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.DestroyUnitRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.DestroyUnitRes Deserialize(byte[] buffer, Protocol.Response.DestroyUnitRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. There are no lists or enums, so the only setup is the BinaryReader,
      /// and absent fields keep whatever the instance held.
      /// </summary>
      public static Protocol.Response.DestroyUnitRes Deserialize(global::System.IO.Stream stream, Protocol.Response.DestroyUnitRes instance)
      {
        var br = new global::System.IO.BinaryReader(stream);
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
              instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ReturnUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 45:
              // Reads the four bytes after key 45. A stream that ends inside them makes
              // BinaryReader throw EndOfStreamException.
              instance.ReturnMana = br.ReadSingle();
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

      /// <summary>
      /// Bounded variant for Response field 9.
      /// </summary>
      public static Protocol.Response.DestroyUnitRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.DestroyUnitRes instance)
      {
        var br = new global::System.IO.BinaryReader(stream);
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
              instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ReturnUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 45:
              instance.ReturnMana = br.ReadSingle();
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
      /// Caller-bounded variant.
      /// </summary>
      public static Protocol.Response.DestroyUnitRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.DestroyUnitRes instance)
      {
        var br = new global::System.IO.BinaryReader(stream);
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
              instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ReturnUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 45:
              instance.ReturnMana = br.ReadSingle();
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
      /// Writes all five fields with the float last, so the body always ends with the four
      /// ReturnMana bytes. A default instance is 13 bytes.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.DestroyUnitRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        // BinaryWriter for ReturnMana only. It is not disposed, so the output stream stays open.
        var bw = new global::System.IO.BinaryWriter(stream);
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.DestroyUserNo);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.UnitSeq);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.SummonType);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt64(stream, instance.ReturnUserNo);
        stream.WriteByte(45);
        bw.Write(instance.ReturnMana);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.DestroyUnitRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.DestroyUnitRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 10. Four varint fields name a tile by line and tile index, together with
    /// its owner and a time.
    /// </summary>
    [global::System.Serializable]
    public class TileChangeRes
    {
      public TileChangeRes() {}

      /// <summary>
      /// Fields 1 and 2, keys 8 and 16. The int values are cast through ulong.
      /// </summary>
      public int LineIdx { get; set; }
      public int TileIdx { get; set; }
      /// <summary>
      /// Field 3, key 24, a ulong kept as it is.
      /// </summary>
      public ulong OwnerUserNo { get; set; }
      /// <summary>
      /// Field 4, key 32, a long carried through ulong.
      /// </summary>
      public long ChangedTime { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.TileChangeRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.TileChangeRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.TileChangeRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.TileChangeRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.TileChangeRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.TileChangeRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.TileChangeRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.TileChangeRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.TileChangeRes Deserialize(byte[] buffer, Protocol.Response.TileChangeRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader with no setup. There are no lists, enums or floats, so absent fields
      /// keep their old values.
      /// </summary>
      public static Protocol.Response.TileChangeRes Deserialize(global::System.IO.Stream stream, Protocol.Response.TileChangeRes instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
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
              instance.ChangedTime = (long)ProtocolParser.ReadUInt64(stream);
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

      /// <summary>
      /// Bounded variant for Response field 10.
      /// </summary>
      public static Protocol.Response.TileChangeRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.TileChangeRes instance)
      {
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
              instance.ChangedTime = (long)ProtocolParser.ReadUInt64(stream);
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
      /// Caller-bounded variant.
      /// </summary>
      public static Protocol.Response.TileChangeRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.TileChangeRes instance)
      {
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
              instance.ChangedTime = (long)ProtocolParser.ReadUInt64(stream);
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
      /// Writes all four fields in order; with every field 0 the body is 08 00 10 00 18 00 20 00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.TileChangeRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, instance.OwnerUserNo);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.ChangedTime);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.TileChangeRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.TileChangeRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 11. Three varint fields identify a user and an emoticon by table number
    /// and index.
    /// </summary>
    [global::System.Serializable]
    public class EmoticonRes
    {
      public EmoticonRes() {}

      /// <summary>
      /// Field 1, key 8, a ulong written with no cast.
      /// </summary>
      public ulong UserNo { get; set; }
      /// <summary>
      /// Fields 2 and 3, keys 16 and 24. The ints are cast through ulong, so negative values take
      /// ten bytes on the wire.
      /// </summary>
      public int EmoticonTableNo { get; set; }
      public int EmoticonIdx { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.EmoticonRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.EmoticonRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.EmoticonRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.EmoticonRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.EmoticonRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.EmoticonRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.EmoticonRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.EmoticonRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.EmoticonRes Deserialize(byte[] buffer, Protocol.Response.EmoticonRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. Like TileChangeRes it has no setup, so unset fields keep their
      /// previous values.
      /// </summary>
      public static Protocol.Response.EmoticonRes Deserialize(global::System.IO.Stream stream, Protocol.Response.EmoticonRes instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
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

      /// <summary>
      /// Bounded variant for Response field 11.
      /// </summary>
      public static Protocol.Response.EmoticonRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.EmoticonRes instance)
      {
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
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
      /// Caller-bounded variant.
      /// </summary>
      public static Protocol.Response.EmoticonRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.EmoticonRes instance)
      {
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.UserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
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
      /// Writes all three fields; an EmoticonTableNo of 300 would encode as 10 AC 02.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.EmoticonRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.UserNo);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonTableNo);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonIdx);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.EmoticonRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.EmoticonRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 12. It holds three int fields and one bool, Selected, as field 2.
    /// </summary>
    [global::System.Serializable]
    public class PlunderCardRes
    {
      public PlunderCardRes() {}

      public int PlunderCardTableNo { get; set; }
      /// <summary>
      /// Field 2, key 16, a varint bool; an encoder of protobuf bools writes it as 00 or 01.
      /// </summary>
      public bool Selected { get; set; }
      /// <summary>
      /// Field 3, key 24.
      /// </summary>
      public int PlunderCardQty { get; set; }
      /// <summary>
      /// Field 4, key 32, an int carried through ulong.
      /// </summary>
      public int ExchangeGold { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.PlunderCardRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.PlunderCardRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.PlunderCardRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.PlunderCardRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.PlunderCardRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.PlunderCardRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.PlunderCardRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.PlunderCardRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.PlunderCardRes Deserialize(byte[] buffer, Protocol.Response.PlunderCardRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader, with no setup and no defaults.
      /// </summary>
      public static Protocol.Response.PlunderCardRes Deserialize(global::System.IO.Stream stream, Protocol.Response.PlunderCardRes instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              // ReadBool decodes the varint under key 16 into a bool.
              instance.Selected = ProtocolParser.ReadBool(stream);
              continue;
            case 24:
              instance.PlunderCardQty = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ExchangeGold = (int)ProtocolParser.ReadUInt64(stream);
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

      /// <summary>
      /// Bounded variant for Response field 12.
      /// </summary>
      public static Protocol.Response.PlunderCardRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.PlunderCardRes instance)
      {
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
            case 16:
              instance.Selected = ProtocolParser.ReadBool(stream);
              continue;
            case 24:
              instance.PlunderCardQty = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ExchangeGold = (int)ProtocolParser.ReadUInt64(stream);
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
      /// Caller-bounded variant.
      /// </summary>
      public static Protocol.Response.PlunderCardRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.PlunderCardRes instance)
      {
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
            case 16:
              instance.Selected = ProtocolParser.ReadBool(stream);
              continue;
            case 24:
              instance.PlunderCardQty = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.ExchangeGold = (int)ProtocolParser.ReadUInt64(stream);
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
      /// Writes all four fields in order; a default instance is 08 00 10 00 18 00 20 00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.PlunderCardRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.PlunderCardTableNo);
        stream.WriteByte(16);
        ProtocolParser.WriteBool(stream, instance.Selected);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.PlunderCardQty);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.ExchangeGold);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.PlunderCardRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.PlunderCardRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Sub-reply for field 13, holding only a user number.
    /// </summary>
    [global::System.Serializable]
    public class LeaveRes
    {
      public LeaveRes() {}

      /// <summary>
      /// Field 1, key 8, a ulong written with no cast. Serialize always writes it, so the body is
      /// at least two bytes.
      /// </summary>
      public ulong UserNo { get; set; }

      /// <summary>
      /// Fresh-instance reader; it reads the stream to its end.
      /// </summary>
      public static Protocol.Response.LeaveRes Deserialize(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.LeaveRes();
        Deserialize(stream, instance);
        return instance;
      }

      public static Protocol.Response.LeaveRes DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new Protocol.Response.LeaveRes();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static Protocol.Response.LeaveRes DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new Protocol.Response.LeaveRes();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static Protocol.Response.LeaveRes Deserialize(byte[] buffer)
      {
        var instance = new Protocol.Response.LeaveRes();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static Protocol.Response.LeaveRes Deserialize(byte[] buffer, Protocol.Response.LeaveRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Core unbounded reader. If field 1 appears more than once, the last value wins.
      /// </summary>
      public static Protocol.Response.LeaveRes Deserialize(global::System.IO.Stream stream, Protocol.Response.LeaveRes instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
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

      /// <summary>
      /// Bounded variant for Response field 13.
      /// </summary>
      public static Protocol.Response.LeaveRes DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.LeaveRes instance)
      {
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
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
      /// Caller-bounded variant.
      /// </summary>
      public static Protocol.Response.LeaveRes DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response.LeaveRes instance)
      {
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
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
      /// UserNo 1 encodes as 08 01. Framed by the parent Response under key 106 with its length,
      /// the record becomes 6A 02 08 01.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, Protocol.Response.LeaveRes instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.UserNo);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(Protocol.Response.LeaveRes instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response.LeaveRes instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Top-level entry point. It reads a whole Response from the current position to the end of the
    /// stream, so the stream must hold exactly one reply.
    /// </summary>
    public static Protocol.Response Deserialize(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Response();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads one reply framed by a varint length prefix. Replies written back to back with
    /// SerializeLengthDelimited can be read from one stream by repeated calls.
    /// </summary>
    public static Protocol.Response DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Response();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// For callers that have already read their own length header.
    /// </summary>
    public static Protocol.Response DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new Protocol.Response();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// Decodes a byte array holding a single reply with no prefix.
    /// </summary>
    public static Protocol.Response Deserialize(byte[] buffer)
    {
      var instance = new Protocol.Response();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Merges into an existing reply. Sub-replies already present are updated in place rather than
    /// replaced.
    /// </summary>
    public static Protocol.Response Deserialize(byte[] buffer, Protocol.Response instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Core unbounded reader. Error is reset first; Seq, Time and the sub-replies are not. An
    /// instance reused across replies therefore keeps sub-replies from the previous reply unless
    /// the caller clears them.
    /// </summary>
    public static Protocol.Response Deserialize(global::System.IO.Stream stream, Protocol.Response instance)
    {
      // An absent field 3 means no error.
      instance.Error = Protocol.ErrorCode.NONE_E;
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            instance.Seq = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            // Time arrives unsigned and is cast to long.
            instance.Time = (long)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Error = (Protocol.ErrorCode)ProtocolParser.ReadUInt64(stream);
            continue;
          // Each sub-reply follows its key as a length-delimited body. When the property is null a
          // new instance is built; otherwise the existing one is filled, which overwrites
          // HandShake.
          case 34:
            if (instance.Ping == null)
              instance.Ping = Protocol.Response.PingRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.PingRes.DeserializeLengthDelimited(stream, instance.Ping);
            continue;
          // Merging into an existing MatchingRes appends the new Users and Kingdoms to the old
          // ones and resets Status to WAIT before reading.
          case 42:
            if (instance.Matching == null)
              instance.Matching = Protocol.Response.MatchingRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.MatchingRes.DeserializeLengthDelimited(stream, instance.Matching);
            continue;
          // A second GameStart record, whether in this reply or in an earlier one read into the
          // same instance, appends to all seven lists of the existing GameStartRes.
          case 50:
            if (instance.GameStart == null)
              instance.GameStart = Protocol.Response.GameStartRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.GameStartRes.DeserializeLengthDelimited(stream, instance.GameStart);
            continue;
          // Merging resets Status, WinTeamDir and EndType before the new values are read.
          case 58:
            if (instance.GameResult == null)
              instance.GameResult = Protocol.Response.GameResultRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.GameResultRes.DeserializeLengthDelimited(stream, instance.GameResult);
            continue;
          // Merging appends to Units; the scalar fields are overwritten only when present.
          case 66:
            if (instance.UnitSummon == null)
              instance.UnitSummon = Protocol.Response.UnitSummonRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.UnitSummonRes.DeserializeLengthDelimited(stream, instance.UnitSummon);
            continue;
          // DestroyUnitRes has no reset, so a merged instance keeps old values for fields the new
          // record lacks.
          case 74:
            if (instance.DestroyUnit == null)
              instance.DestroyUnit = Protocol.Response.DestroyUnitRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.DestroyUnitRes.DeserializeLengthDelimited(stream, instance.DestroyUnit);
            continue;
          // TileChangeRes likewise has no reset; only the fields present in this record are
          // overwritten.
          case 82:
            if (instance.TileChange == null)
              instance.TileChange = Protocol.Response.TileChangeRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.TileChangeRes.DeserializeLengthDelimited(stream, instance.TileChange);
            continue;
          case 90:
            if (instance.Emoticon == null)
              instance.Emoticon = Protocol.Response.EmoticonRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.EmoticonRes.DeserializeLengthDelimited(stream, instance.Emoticon);
            continue;
          case 98:
            if (instance.PlunderCard == null)
              instance.PlunderCard = Protocol.Response.PlunderCardRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.PlunderCardRes.DeserializeLengthDelimited(stream, instance.PlunderCard);
            continue;
          // Leave is field 13, the highest here. Its key byte 106 still fits in one byte, as does
          // every key for field numbers up to 15.
          case 106:
            if (instance.Leave == null)
              instance.Leave = Protocol.Response.LeaveRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.LeaveRes.DeserializeLengthDelimited(stream, instance.Leave);
            continue;
          default:
            // Keys that match none of the cases are decoded and skipped. This includes known field
            // numbers sent with an unexpected wire type.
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

    /// <summary>
    /// Bounded reader for a reply inside a larger stream; the prefix gives the body length.
    /// </summary>
    public static Protocol.Response DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response instance)
    {
      instance.Error = Protocol.ErrorCode.NONE_E;
      // Each nested sub-reply reads its own prefix and checks its own limit inside this one. An
      // overrun in a nested body therefore throws there, before this loop's final check.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Seq = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Time = (long)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Error = (Protocol.ErrorCode)ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            if (instance.Ping == null)
              instance.Ping = Protocol.Response.PingRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.PingRes.DeserializeLengthDelimited(stream, instance.Ping);
            continue;
          case 42:
            if (instance.Matching == null)
              instance.Matching = Protocol.Response.MatchingRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.MatchingRes.DeserializeLengthDelimited(stream, instance.Matching);
            continue;
          case 50:
            if (instance.GameStart == null)
              instance.GameStart = Protocol.Response.GameStartRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.GameStartRes.DeserializeLengthDelimited(stream, instance.GameStart);
            continue;
          case 58:
            if (instance.GameResult == null)
              instance.GameResult = Protocol.Response.GameResultRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.GameResultRes.DeserializeLengthDelimited(stream, instance.GameResult);
            continue;
          case 66:
            if (instance.UnitSummon == null)
              instance.UnitSummon = Protocol.Response.UnitSummonRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.UnitSummonRes.DeserializeLengthDelimited(stream, instance.UnitSummon);
            continue;
          case 74:
            if (instance.DestroyUnit == null)
              instance.DestroyUnit = Protocol.Response.DestroyUnitRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.DestroyUnitRes.DeserializeLengthDelimited(stream, instance.DestroyUnit);
            continue;
          case 82:
            if (instance.TileChange == null)
              instance.TileChange = Protocol.Response.TileChangeRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.TileChangeRes.DeserializeLengthDelimited(stream, instance.TileChange);
            continue;
          case 90:
            if (instance.Emoticon == null)
              instance.Emoticon = Protocol.Response.EmoticonRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.EmoticonRes.DeserializeLengthDelimited(stream, instance.Emoticon);
            continue;
          case 98:
            if (instance.PlunderCard == null)
              instance.PlunderCard = Protocol.Response.PlunderCardRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.PlunderCardRes.DeserializeLengthDelimited(stream, instance.PlunderCard);
            continue;
          case 106:
            if (instance.Leave == null)
              instance.Leave = Protocol.Response.LeaveRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.LeaveRes.DeserializeLengthDelimited(stream, instance.Leave);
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

      // Catches a scalar or nested body that ran past the reply's declared end.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    /// <summary>
    /// Caller-bounded reader. Apart from how the limit is found, it matches the length-delimited
    /// one.
    /// </summary>
    public static Protocol.Response DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Response instance)
    {
      instance.Error = Protocol.ErrorCode.NONE_E;
      // length is an int, so the bound is at most int.MaxValue bytes from the current position.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Seq = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Time = (long)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Error = (Protocol.ErrorCode)ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            if (instance.Ping == null)
              instance.Ping = Protocol.Response.PingRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.PingRes.DeserializeLengthDelimited(stream, instance.Ping);
            continue;
          case 42:
            if (instance.Matching == null)
              instance.Matching = Protocol.Response.MatchingRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.MatchingRes.DeserializeLengthDelimited(stream, instance.Matching);
            continue;
          case 50:
            if (instance.GameStart == null)
              instance.GameStart = Protocol.Response.GameStartRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.GameStartRes.DeserializeLengthDelimited(stream, instance.GameStart);
            continue;
          case 58:
            if (instance.GameResult == null)
              instance.GameResult = Protocol.Response.GameResultRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.GameResultRes.DeserializeLengthDelimited(stream, instance.GameResult);
            continue;
          case 66:
            if (instance.UnitSummon == null)
              instance.UnitSummon = Protocol.Response.UnitSummonRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.UnitSummonRes.DeserializeLengthDelimited(stream, instance.UnitSummon);
            continue;
          case 74:
            if (instance.DestroyUnit == null)
              instance.DestroyUnit = Protocol.Response.DestroyUnitRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.DestroyUnitRes.DeserializeLengthDelimited(stream, instance.DestroyUnit);
            continue;
          case 82:
            if (instance.TileChange == null)
              instance.TileChange = Protocol.Response.TileChangeRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.TileChangeRes.DeserializeLengthDelimited(stream, instance.TileChange);
            continue;
          case 90:
            if (instance.Emoticon == null)
              instance.Emoticon = Protocol.Response.EmoticonRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.EmoticonRes.DeserializeLengthDelimited(stream, instance.Emoticon);
            continue;
          case 98:
            if (instance.PlunderCard == null)
              instance.PlunderCard = Protocol.Response.PlunderCardRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.PlunderCardRes.DeserializeLengthDelimited(stream, instance.PlunderCard);
            continue;
          case 106:
            if (instance.Leave == null)
              instance.Leave = Protocol.Response.LeaveRes.DeserializeLengthDelimited(stream);
            else
              Protocol.Response.LeaveRes.DeserializeLengthDelimited(stream, instance.Leave);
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
    /// Writes Seq, Time and Error unconditionally, then each non-null sub-reply in field order.
    /// Several sub-replies may be set at once; each is written, and a reader fills each matching
    /// property.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, Protocol.Response instance)
    {
      // One scratch stream serves all ten sub-replies in turn and is cleared before each one.
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, instance.Seq);
      stream.WriteByte(16);
      // A negative Time becomes a ten-byte varint here.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Time);
      stream.WriteByte(24);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Error);
      if (instance.Ping != null)
      {
        // A Ping with HandShake true becomes 22 02 08 01: key 34 (hex 22), a length of 2, then the
        // PingRes body.
        stream.WriteByte(34);
        // Cleared so that the length measured below covers only this sub-reply.
        msField.SetLength(0);
        // The nested Serialize pops its own scratch stream from ProtocolParser.Stack while this
        // one is still out, so the nested body and this buffer do not share storage.
        Protocol.Response.PingRes.Serialize(msField, instance.Ping);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        // GetBuffer avoids a copy, and only length bytes are sent.
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.Matching != null)
      {
        stream.WriteByte(42);
        msField.SetLength(0);
        Protocol.Response.MatchingRes.Serialize(msField, instance.Matching);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // GameStart's whole body, including its seven lists, is built in the scratch stream first,
      // so the scratch stream grows to that size.
      if (instance.GameStart != null)
      {
        stream.WriteByte(50);
        msField.SetLength(0);
        Protocol.Response.GameStartRes.Serialize(msField, instance.GameStart);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GameResult != null)
      {
        stream.WriteByte(58);
        msField.SetLength(0);
        Protocol.Response.GameResultRes.Serialize(msField, instance.GameResult);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.UnitSummon != null)
      {
        stream.WriteByte(66);
        msField.SetLength(0);
        Protocol.Response.UnitSummonRes.Serialize(msField, instance.UnitSummon);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.DestroyUnit != null)
      {
        stream.WriteByte(74);
        msField.SetLength(0);
        Protocol.Response.DestroyUnitRes.Serialize(msField, instance.DestroyUnit);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.TileChange != null)
      {
        stream.WriteByte(82);
        msField.SetLength(0);
        Protocol.Response.TileChangeRes.Serialize(msField, instance.TileChange);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.Emoticon != null)
      {
        stream.WriteByte(90);
        msField.SetLength(0);
        Protocol.Response.EmoticonRes.Serialize(msField, instance.Emoticon);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.PlunderCard != null)
      {
        stream.WriteByte(98);
        msField.SetLength(0);
        Protocol.Response.PlunderCardRes.Serialize(msField, instance.PlunderCard);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // Leave is written last, under key 106.
      if (instance.Leave != null)
      {
        stream.WriteByte(106);
        msField.SetLength(0);
        Protocol.Response.LeaveRes.Serialize(msField, instance.Leave);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // Returns the scratch stream to the stack. SetLength(0) does not shrink a MemoryStream's
      // capacity, so the next Serialize call reuses the buffer it has already grown.
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Gives the body only: the array holds the reply without a length prefix, matching
    /// Deserialize(byte[]).
    /// </summary>
    public static byte[] SerializeToBytes(Protocol.Response instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Frames the reply with its varint length, so replies can be sent back to back on one stream
    /// and read with DeserializeLengthDelimited. A 200-byte body gets the two-byte prefix C8 01.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Response instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
