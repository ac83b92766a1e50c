/*
 * Reads and writes matchmaking server replies in the protocol-buffers wire format, using
 * SilentOrbit's ProtocolParser for varints, keys and strings and for skipping unknown fields. The
 * outer Response holds a packet type and up to eight nested payload classes, and every class has
 * the same family of static readers and writers. The top-level reader switches on each key byte
 * and hands each payload to that payload class's length-prefixed reader. The top-level writer
 * frames each non-null payload with its byte length, measured in a MemoryStream borrowed from
 * ProtocolParser.Stack and pushed back at the end. Readers merge into the instance they are given
 * rather than clearing it, and Join and Response refer to each other, so replies nest as deep as
 * the data does.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MatchmakingProtocol
{
  /// <summary>
  /// Matchmaking server message: PacketType and the *Field for it, numbered as in Request.
  /// SuccessMatchmaking names the PvP server and token; Join carries earlier open matches as
  /// nested Responses. WaitingTime is a 32-bit float (wire type 5).
  /// </summary>
  [global::System.Serializable]
  public class Response
  {
    /// <summary>
    /// Leaves every payload property null and PacketType at default(PacketType). The readers set
    /// PacketType themselves before they parse anything, so a constructed instance and a read
    /// instance can start from different values.
    /// </summary>
    public Response() {}

    /// <summary>
    /// Field 1, tag byte 8 (field 1, varint). Serialize writes it on every call, even when no
    /// payload is set. The readers first reset it to PacketType.latency, so bytes without field 1
    /// read back as latency.
    /// </summary>
    public MatchmakingProtocol.PacketType PacketType { get; set; }
    /// <summary>
    /// The eight payload properties are fields 2, 3, 4, 6, 7, 8, 9 and 10, with tag bytes 18, 26,
    /// 34, 50, 58, 66, 74 and 82, each (field &lt;&lt; 3) | 2. Nothing here ties them to
    /// PacketType: a reader fills whichever ones arrive, and Serialize writes every one that is
    /// non-null. No case matches field 5, so a field-5 entry goes to the default branch and is
    /// skipped.
    /// </summary>
    public MatchmakingProtocol.Response.Latency LatencyField { get; set; }
    public MatchmakingProtocol.Response.Join JoinField { get; set; }
    public MatchmakingProtocol.Response.RequestOfficialMatch RequestOfficialMatchField { get; set; }
    public MatchmakingProtocol.Response.OpenCustomizeMatch OpenCustomizeMatchField { get; set; }
    public MatchmakingProtocol.Response.AttendCustomizeMatch AttendCustomizeMatchField { get; set; }
    public MatchmakingProtocol.Response.CloseCustomizeMatch CloseCustomizeMatchField { get; set; }
    public MatchmakingProtocol.Response.SuccessMatchmaking SuccessMatchmakingField { get; set; }
    public MatchmakingProtocol.Response.AiBattleRecommend AiBattleRecommendField { get; set; }

    /// <summary>
    /// Two length-delimited fields: JoinGroup is field 1 (tag 10) and each record is field 2 (tag
    /// 18). Every record is a complete Response, so reading or writing a Join can recurse back into
    /// Response and, through its JoinField, into Join again.
    /// </summary>
    [global::System.Serializable]
    public class Join
    {
      public Join() {}

      /// <summary>
      /// Read through GroupInfo's length-prefixed reader. When this property is already set, a
      /// later tag-10 entry is merged into the same object rather than replacing it.
      /// </summary>
      public MatchmakingProtocol.GroupInfo JoinGroup { get; set; }
      /// <summary>
      /// Every reader creates this list when it is null and then appends to it. Reading into an
      /// instance that already holds records adds the new ones after them. Serialize skips the list
      /// when it is null and writes one tag-18 entry per element, so an empty list and a null list
      /// give the same bytes.
      /// </summary>
      public global::System.Collections.Generic.List<MatchmakingProtocol.Response> MatchmakingRecordList { get; set; }

      /// <summary>
      /// Reads until the stream reports end of data. The stream must therefore hold exactly one
      /// Join body with no length prefix and nothing after it.
      /// </summary>
      public static MatchmakingProtocol.Response.Join Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.Join();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Expects a varint byte count before the body, as SerializeLengthDelimited writes it.
      /// Reading stops at the end of that count, so other data may follow in the same stream.
      /// </summary>
      public static MatchmakingProtocol.Response.Join DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.Join();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Same as the prefixed form, except the caller supplies the byte count. The count is
      /// measured from the stream's current Position.
      /// </summary>
      public static MatchmakingProtocol.Response.Join DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.Join();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// Wraps the array in a MemoryStream, so the whole array is read as one unprefixed Join. An
      /// empty array gives a Join with an empty record list and a null JoinGroup.
      /// </summary>
      public static MatchmakingProtocol.Response.Join Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.Join();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merge form of the array reader. Fields in the buffer overwrite or, for the record list,
      /// extend the instance passed in, and that same instance is returned.
      /// </summary>
      public static MatchmakingProtocol.Response.Join Deserialize(byte[] buffer, MatchmakingProtocol.Response.Join instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.Join Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.Join instance)
      {
        // Creating the list before the loop lets the tag-18 branch always call Add, even on an
        // instance made with the default constructor.
        if (instance.MatchmakingRecordList == null)
          instance.MatchmakingRecordList = new global::System.Collections.Generic.List<MatchmakingProtocol.Response>();
        while (true)
        {
          // Keys are read one byte at a time. A result of -1 means the stream is exhausted, and
          // that is the only normal way out of this unbounded loop.
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // The single-byte case labels only cover fields numbered up to 15, because only those
            // keys fit in one varint byte. Any key with a continuation byte falls through to the
            // default branch.
            case 10:
              if (instance.JoinGroup == null)
                instance.JoinGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
              continue;
            // Each tag-18 occurrence is one record, read as a whole length-prefixed Response. That
            // Response resets its own PacketType to latency before it reads.
            case 18:
              instance.MatchmakingRecordList.Add(MatchmakingProtocol.Response.DeserializeLengthDelimited(stream));
              continue;
            default:
              // Unknown tags, and keys this switch does not match, are handled here. ReadKey is
              // given the byte already consumed so it can finish decoding the key from that point.
              // Example: key byte 0 decodes to field 0, wire type 0, and the next check throws,
              // because field number 0 is not valid in the format.
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              uint field = key.Field;
              if (field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              // Skips the value according to the key's wire type. This lets fields the switch does
              // not know about pass without disturbing the known ones.
              ProtocolParser.SkipKey(stream, key);
              continue;
          }
        }

        return instance;
      }

      public static MatchmakingProtocol.Response.Join DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.Join instance)
      {
        if (instance.MatchmakingRecordList == null)
          instance.MatchmakingRecordList = new global::System.Collections.Generic.List<MatchmakingProtocol.Response>();
        // C# evaluates left to right, so ReadUInt32 consumes the prefix before Position is read,
        // and limit marks the end of the body. Example: prefix byte 5 at position 10 leaves
        // Position at 11, so limit is 16 and the loop reads bytes 11 through 15.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          // Inside a bounded body, running out of data before limit means the input was cut short.
          // So here -1 throws instead of ending the loop.
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.JoinGroup == null)
                instance.JoinGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
              continue;
            case 18:
              instance.MatchmakingRecordList.Add(MatchmakingProtocol.Response.DeserializeLengthDelimited(stream));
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

        // A value that runs past limit leaves Position beyond it, and this check turns that into
        // an exception. Example: limit 16 and a tag-10 entry at position 14 whose length byte says
        // 4 ends at 20, which is not 16.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.Join DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.Join instance)
      {
        if (instance.MatchmakingRecordList == null)
          instance.MatchmakingRecordList = new global::System.Collections.Generic.List<MatchmakingProtocol.Response>();
        // Uses Position both to set the bound and to test it, so the stream must support Position,
        // as a MemoryStream does. A length of 0 skips the loop and returns the instance with only
        // its list made non-null.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.JoinGroup == null)
                instance.JoinGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
              continue;
            case 18:
              instance.MatchmakingRecordList.Add(MatchmakingProtocol.Response.DeserializeLengthDelimited(stream));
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

        // Same end-of-body check as the prefixed reader. An entry that overruns the caller's
        // length throws rather than returning a partly read Join.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.Join instance)
      {
        // A nested message has to be preceded by its byte length, so each one is first written
        // into this borrowed MemoryStream to learn its size. One buffer serves every nested field
        // in turn, and SetLength(0) clears it before each use.
        var msField = ProtocolParser.Stack.Pop();
        if (instance.JoinGroup != null)
        {
          stream.WriteByte(10);
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.JoinGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          // GetBuffer returns the MemoryStream's underlying array, which can be longer than the
          // data. Copying only the first length bytes keeps unused capacity out of the output.
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        // Records are written in list order, and the readers append them in stream order, so the
        // order survives a round trip.
        if (instance.MatchmakingRecordList != null)
        {
          foreach (var i in instance.MatchmakingRecordList)
          {
            stream.WriteByte(18);
            msField.SetLength(0);
            // While this buffer is still popped, Response.Serialize pops a buffer of its own for
            // its payloads and pushes it back before returning. Only after that are the record's
            // bytes copied out of this one.
            MatchmakingProtocol.Response.Serialize(msField, i);
            uint length = (uint)msField.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(msField.GetBuffer(), 0, (int)length);
          }
        }
        // Every Serialize here pushes back the buffer it popped as its last step. This keeps the
        // stack's pool of buffers available to later and enclosing calls.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Writes the unprefixed body into a new MemoryStream, and ToArray returns a copy of just the
      /// written bytes. A Join with no group and a null or empty list gives an empty array.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.Join instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Serializes the whole body first so its length is known, then writes that length as a
      /// varint followed by the bytes, which is the layout DeserializeLengthDelimited reads.
      /// Example: a 3-byte body becomes 0x03 and then the 3 bytes, 4 bytes in all.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.Join instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// A single field: SendTime is field 1, varint, tag byte 8.
    /// </summary>
    [global::System.Serializable]
    public class Latency
    {
      public Latency() {}

      /// <summary>
      /// A signed value sent as an unsigned varint. A negative value cast to ulong needs ten bytes;
      /// for example -1 becomes 0xFFFFFFFFFFFFFFFF. Reading casts back to long, so the value
      /// round-trips unchanged.
      /// </summary>
      public long SendTime { get; set; }

      /// <summary>
      /// Reads to the end of the stream, so the stream must hold only this message with no length
      /// prefix.
      /// </summary>
      public static MatchmakingProtocol.Response.Latency Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.Latency();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.Latency DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.Latency();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.Latency DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.Latency();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.Latency Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.Latency();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.Latency Deserialize(byte[] buffer, MatchmakingProtocol.Response.Latency instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Latency has one known key, and everything else goes through the default branch's
      /// read-then-skip path.
      /// </summary>
      public static MatchmakingProtocol.Response.Latency Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.Latency instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // When tag 8 appears more than once, each later value overwrites the earlier one, so
              // the last occurrence wins.
              instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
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

      public static MatchmakingProtocol.Response.Latency DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.Latency instance)
      {
        // The prefix is consumed before Position is sampled, so limit is the first byte after the
        // body. Example: prefix 2 read with Position ending at 40 gives limit 42, which is room
        // for exactly 0x08 and a one-byte varint.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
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

        // Throws when the last value ran past the prefixed length, instead of leaving the stream
        // partway into the next message.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.Latency DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.Latency instance)
      {
        // The caller's length is counted from the current Position. A length of 0 returns the
        // instance unchanged.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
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
      /// SendTime is always written, even when it is 0. The shortest encoding is therefore two
      /// bytes, 0x08 0x00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.Latency instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Gives the unprefixed body as a fresh array, which is at least two bytes long for the
      /// reason given for Serialize.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.Latency instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixed form used when a Latency is written as a standalone record. Example: SendTime 1
      /// gives body 0x08 0x01 and output 0x02 0x08 0x01.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.Latency instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Two fields: BattleModeType is field 1, varint, tag 8, and WaitingTime is field 2, tag 21,
    /// stored as exactly four bytes rather than as a varint.
    /// </summary>
    [global::System.Serializable]
    public class RequestOfficialMatch
    {
      public RequestOfficialMatch() {}

      public uint BattleModeType { get; set; }
      public float WaitingTime { get; set; }

      /// <summary>
      /// Reads to end of stream. The BinaryReader inside shares that stream, so a trailing partial
      /// float hits end of data in the middle of a value.
      /// </summary>
      public static MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.RequestOfficialMatch();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.RequestOfficialMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.RequestOfficialMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.RequestOfficialMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(byte[] buffer, MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Known keys are 8 and 21; all other keys are skipped after the field-0 check.
      /// </summary>
      public static MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        // BinaryReader.ReadSingle reads four bytes in little-endian order, which is the byte order
        // the wire format uses for fixed-width values. The reader is not disposed, because
        // disposing a BinaryReader also closes the stream it wraps, and the caller still owns that
        // stream.
        var br = new global::System.IO.BinaryReader(stream);
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 21:
              // Advances Position by exactly four bytes, so the bounded readers' limit checks stay
              // accurate after a float.
              instance.WaitingTime = br.ReadSingle();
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

      public static MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        // The BinaryReader is created before the prefix is read. It works straight on the same
        // stream, so interleaving it with ReadByte and ProtocolParser calls keeps a single shared
        // position.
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
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 21:
              instance.WaitingTime = br.ReadSingle();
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

        // Catches a float or varint that extends past the prefixed length. Example: limit 7 and a
        // tag 21 at position 5 reads four bytes to position 10 and throws.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        var br = new global::System.IO.BinaryReader(stream);
        // The length comes from the caller instead of a prefix, and the loop and checks are the
        // same as in the prefixed reader.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 21:
              instance.WaitingTime = br.ReadSingle();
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
      /// Both fields are always written. Example: BattleModeType 0 gives 0x08 0x00 0x15 and then
      /// the four float bytes, seven bytes in total.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        // BinaryWriter.Write(float) emits four little-endian bytes to match ReadSingle. Like the
        // reader, it is left open so that the caller's stream is not closed.
        var bw = new global::System.IO.BinaryWriter(stream);
        stream.WriteByte(8);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        stream.WriteByte(21);
        bw.Write(instance.WaitingTime);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Returns the unprefixed body, which is always at least seven bytes because neither field is
      /// optional on output.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixed form. The length comes from the finished array, so the float's fixed four bytes
      /// are counted along with the varint.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.RequestOfficialMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Ten fields, numbered 1 to 10 in the order declared. ReceiveGroup is a length-delimited
    /// GroupInfo (tag 10). The numbers are varints (tags 16, 24, 32, 40, 72), and the four strings
    /// are length-delimited UTF-8 (tags 50, 58, 66, 82).
    /// </summary>
    [global::System.Serializable]
    public class OpenCustomizeMatch
    {
      public OpenCustomizeMatch() {}

      public MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
      public ulong Sequence { get; set; }
      public uint BattleModeType { get; set; }
      public uint EntryUserCount { get; set; }
      public ulong OpenUserNo { get; set; }
      public string OpenUserId { get; set; }
      public string OpenUserNick { get; set; }
      public string Message { get; set; }
      /// <summary>
      /// Stored and sent like Latency.SendTime: a negative value takes ten bytes and still
      /// round-trips through the long cast.
      /// </summary>
      public long TimeStamp { get; set; }
      public string MatchmakingToken { get; set; }

      /// <summary>
      /// Reads to end of stream. Fields not present in the data keep their defaults: null strings
      /// and group, zero numbers.
      /// </summary>
      public static MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.OpenCustomizeMatch();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.OpenCustomizeMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.OpenCustomizeMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.OpenCustomizeMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(byte[] buffer, MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// A tag that repeats overwrites for scalars and strings, and merges into the existing
      /// GroupInfo for tag 10. The order of tags in the stream does not matter.
      /// </summary>
      public static MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 10:
              // Merging into an existing ReceiveGroup lets one GroupInfo be built from several
              // tag-10 entries, which the format treats as one message.
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 32:
              instance.EntryUserCount = ProtocolParser.ReadUInt32(stream);
              continue;
            case 40:
              instance.OpenUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 50:
              // ReadString reads a varint byte count followed by that many bytes as text.
              // Serialize writes the matching form with WriteBytes over UTF8.GetBytes, so the two
              // agree on encoding.
              instance.OpenUserId = ProtocolParser.ReadString(stream);
              continue;
            case 58:
              instance.OpenUserNick = ProtocolParser.ReadString(stream);
              continue;
            case 66:
              instance.Message = ProtocolParser.ReadString(stream);
              continue;
            case 72:
              instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 82:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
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

      public static MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        // The prefix is consumed before Position is read, so limit is the end of the body. A
        // tag-10 GroupInfo inside reads its own prefix and must end at or before this limit, or
        // the final check throws.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 32:
              instance.EntryUserCount = ProtocolParser.ReadUInt32(stream);
              continue;
            case 40:
              instance.OpenUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 50:
              instance.OpenUserId = ProtocolParser.ReadString(stream);
              continue;
            case 58:
              instance.OpenUserNick = ProtocolParser.ReadString(stream);
              continue;
            case 66:
              instance.Message = ProtocolParser.ReadString(stream);
              continue;
            case 72:
              instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 82:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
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

        // Throws when a string, group or varint ran past the prefix. Example: limit 30 and a
        // string whose length byte at position 28 says 5 ends at 34.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        // Caller-supplied length from the current Position, with the same merge rules and end
        // check as the prefixed reader.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 32:
              instance.EntryUserCount = ProtocolParser.ReadUInt32(stream);
              continue;
            case 40:
              instance.OpenUserNo = ProtocolParser.ReadUInt64(stream);
              continue;
            case 50:
              instance.OpenUserId = ProtocolParser.ReadString(stream);
              continue;
            case 58:
              instance.OpenUserNick = ProtocolParser.ReadString(stream);
              continue;
            case 66:
              instance.Message = ProtocolParser.ReadString(stream);
              continue;
            case 72:
              instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            case 82:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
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

      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        // Fields are written in field-number order. The readers accept any order, so this order
        // only fixes the byte layout and is not something they depend on.
        var msField = ProtocolParser.Stack.Pop();
        // The group is omitted when null. Otherwise it is measured in the borrowed buffer and
        // written as tag 10, its length and then its bytes.
        if (instance.ReceiveGroup != null)
        {
          stream.WriteByte(10);
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        // Every numeric field is written even when it is zero. A reader of these bytes therefore
        // always overwrites the numbers in a reused instance.
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.Sequence);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt32(stream, instance.EntryUserCount);
        stream.WriteByte(40);
        ProtocolParser.WriteUInt64(stream, instance.OpenUserNo);
        // Null strings are omitted, so a new instance read from these bytes leaves them null. An
        // empty string is written as its key and a zero length and reads back as empty, so null
        // and empty stay distinct.
        if (instance.OpenUserId != null)
        {
          stream.WriteByte(50);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OpenUserId));
        }
        if (instance.OpenUserNick != null)
        {
          stream.WriteByte(58);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OpenUserNick));
        }
        if (instance.Message != null)
        {
          stream.WriteByte(66);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
        }
        stream.WriteByte(72);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
        if (instance.MatchmakingToken != null)
        {
          stream.WriteByte(82);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
        }
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Returns the unprefixed body. Because five varints are always present, even a default
      /// instance yields at least ten bytes.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixed form. Its length counts the UTF-8 bytes of the strings, not their character
      /// counts.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.OpenCustomizeMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Six fields: ReceiveGroup (tag 10), Sequence, BattleModeType and EntryUserCount as varints
    /// (16, 24, 32), MatchmakingToken (42) and SenderUserNo (48). MatchmakingToken is field 5 here,
    /// field 10 in OpenCustomizeMatch and field 3 in CloseCustomizeMatch, so a tag byte cannot be
    /// copied from one class to another.
    /// </summary>
    [global::System.Serializable]
    public class AttendCustomizeMatch
    {
      public AttendCustomizeMatch() {}

      public MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
      public ulong Sequence { get; set; }
      public uint BattleModeType { get; set; }
      public uint EntryUserCount { get; set; }
      public string MatchmakingToken { get; set; }
      public ulong SenderUserNo { get; set; }

      /// <summary>
      /// Reads to end of stream with no prefix. Absent fields keep their defaults.
      /// </summary>
      public static MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.AttendCustomizeMatch();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.AttendCustomizeMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.AttendCustomizeMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.AttendCustomizeMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(byte[] buffer, MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Known keys are 10, 16, 24, 32, 42 and 48. Anything else is checked for field 0 and then
      /// skipped.
      /// </summary>
      public static MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 10:
              // An existing ReceiveGroup is merged into, and otherwise a new one is read. The same
              // pattern is used for every nested group in this file.
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 32:
              instance.EntryUserCount = ProtocolParser.ReadUInt32(stream);
              continue;
            case 42:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 48:
              // Read as an unsigned 64-bit varint, which can take up to ten bytes; a value below
              // 128 takes one.
              instance.SenderUserNo = ProtocolParser.ReadUInt64(stream);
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

      public static MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        // The prefix is read before Position, so limit is the first byte after the body.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 32:
              instance.EntryUserCount = ProtocolParser.ReadUInt32(stream);
              continue;
            case 42:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 48:
              instance.SenderUserNo = ProtocolParser.ReadUInt64(stream);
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

        // Throws when the last field read crossed the body's end.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        // The length is taken from the caller and counted from the current Position.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 32:
              instance.EntryUserCount = ProtocolParser.ReadUInt32(stream);
              continue;
            case 42:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 48:
              instance.SenderUserNo = ProtocolParser.ReadUInt64(stream);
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
      /// The group and token are written only when non-null. Sequence, BattleModeType,
      /// EntryUserCount and SenderUserNo are always written, so at least four keys appear.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        if (instance.ReceiveGroup != null)
        {
          stream.WriteByte(10);
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.Sequence);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        stream.WriteByte(32);
        ProtocolParser.WriteUInt32(stream, instance.EntryUserCount);
        // Token bytes are UTF-8. A non-null empty token is written as 0x2A 0x00.
        if (instance.MatchmakingToken != null)
        {
          stream.WriteByte(42);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
        }
        stream.WriteByte(48);
        ProtocolParser.WriteUInt64(stream, instance.SenderUserNo);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Returns a copy of just the written bytes, leaving the borrowed buffer's contents out of
      /// the result.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// The length prefix is the finished body's size, so the nested group's own prefix and bytes
      /// are included in it.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.AttendCustomizeMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Three fields: ReceiveGroup (tag 10), Sequence as a varint (tag 16), and MatchmakingToken as
    /// a length-delimited string (tag 26).
    /// </summary>
    [global::System.Serializable]
    public class CloseCustomizeMatch
    {
      public CloseCustomizeMatch() {}

      public MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
      public ulong Sequence { get; set; }
      public string MatchmakingToken { get; set; }

      /// <summary>
      /// Reads to end of stream. A stream that holds only 0x10 0x05 gives Sequence 5 with a null
      /// group and a null token.
      /// </summary>
      public static MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.CloseCustomizeMatch();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.CloseCustomizeMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.CloseCustomizeMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.CloseCustomizeMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(byte[] buffer, MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Known keys are 10, 16 and 26; all other keys are skipped after the field-0 check.
      /// </summary>
      public static MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 26:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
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

      public static MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        // The prefix is consumed first, then the current Position is added to give the end of the
        // body.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 26:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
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

        // Throws if a nested group or the token overran the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        // Uses the caller's length from the current Position, with no prefix read.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 10:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 16:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 26:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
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
      /// Sequence is always written. The group and token are written only when non-null, so the
      /// smallest body is 0x10 0x00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        if (instance.ReceiveGroup != null)
        {
          stream.WriteByte(10);
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        stream.WriteByte(16);
        ProtocolParser.WriteUInt64(stream, instance.Sequence);
        if (instance.MatchmakingToken != null)
        {
          stream.WriteByte(26);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
        }
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Gives the unprefixed body, at least two bytes long.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Writes the varint length and then the body, in the layout DeserializeLengthDelimited
      /// reads.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.CloseCustomizeMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Four fields: BattleModeType (tag 8) and PvpPort (tag 24) as varints, and PvpHost (tag 18)
    /// and PvpAuthToken (tag 34) as length-delimited UTF-8 strings.
    /// </summary>
    [global::System.Serializable]
    public class SuccessMatchmaking
    {
      public SuccessMatchmaking() {}

      public uint BattleModeType { get; set; }
      public string PvpHost { get; set; }
      /// <summary>
      /// Carried as a full 32-bit varint and read back exactly as written, with no narrowing in
      /// this class.
      /// </summary>
      public uint PvpPort { get; set; }
      public string PvpAuthToken { get; set; }

      /// <summary>
      /// Reads to end of stream. When the host or token are missing from the data, they stay null.
      /// </summary>
      public static MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.SuccessMatchmaking();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.SuccessMatchmaking();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.SuccessMatchmaking();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.SuccessMatchmaking();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(byte[] buffer, MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Known keys are 8, 18, 24 and 34; others are skipped.
      /// </summary>
      public static MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.PvpHost = ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.PvpPort = ProtocolParser.ReadUInt32(stream);
              continue;
            case 34:
              instance.PvpAuthToken = ProtocolParser.ReadString(stream);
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

      public static MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        // The prefix is read before Position, so limit is the end of the body.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.PvpHost = ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.PvpPort = ProtocolParser.ReadUInt32(stream);
              continue;
            case 34:
              instance.PvpAuthToken = ProtocolParser.ReadString(stream);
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

        // Throws when a host or token string extends past the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        // Bound set from the caller's length, counted from the current Position.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.PvpHost = ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.PvpPort = ProtocolParser.ReadUInt32(stream);
              continue;
            case 34:
              instance.PvpAuthToken = ProtocolParser.ReadString(stream);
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
      /// The two numbers are always written, and the two strings only when non-null. Example:
      /// BattleModeType 1, PvpPort 0 and both strings null give 0x08 0x01 0x18 0x00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        if (instance.PvpHost != null)
        {
          stream.WriteByte(18);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PvpHost));
        }
        stream.WriteByte(24);
        ProtocolParser.WriteUInt32(stream, instance.PvpPort);
        if (instance.PvpAuthToken != null)
        {
          stream.WriteByte(34);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PvpAuthToken));
        }
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// The unprefixed body, at least four bytes for the reason given for Serialize.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixed form, with the length measured after the UTF-8 encoding of both strings.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.SuccessMatchmaking instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Three fields: AiTableNo (tag 8) and BattleModeType (tag 24) as varints, and AiBattleToken
    /// (tag 18) as a length-delimited string.
    /// </summary>
    [global::System.Serializable]
    public class AiBattleRecommend
    {
      public AiBattleRecommend() {}

      public uint AiTableNo { get; set; }
      public string AiBattleToken { get; set; }
      public uint BattleModeType { get; set; }

      /// <summary>
      /// Reads to end of stream, with the same defaults for absent fields as the other payloads.
      /// </summary>
      public static MatchmakingProtocol.Response.AiBattleRecommend Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.AiBattleRecommend();
        Deserialize(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AiBattleRecommend DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Response.AiBattleRecommend();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AiBattleRecommend DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Response.AiBattleRecommend();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AiBattleRecommend Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Response.AiBattleRecommend();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      public static MatchmakingProtocol.Response.AiBattleRecommend Deserialize(byte[] buffer, MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Known keys are 8, 18 and 24; any other key is checked for field 0 and then skipped.
      /// </summary>
      public static MatchmakingProtocol.Response.AiBattleRecommend Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.AiTableNo = ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.AiBattleToken = ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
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

      public static MatchmakingProtocol.Response.AiBattleRecommend DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        // The prefix is consumed before Position is read, giving the body's end.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.AiTableNo = ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.AiBattleToken = ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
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

        // Throws if the token or a varint crossed the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Response.AiBattleRecommend DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        // Uses the caller's length from the current Position, without a prefix.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.AiTableNo = ProtocolParser.ReadUInt32(stream);
              continue;
            case 18:
              instance.AiBattleToken = ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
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
      /// AiTableNo and BattleModeType are always written, and the token only when non-null. The
      /// minimum body is 0x08 0x00 0x18 0x00.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt32(stream, instance.AiTableNo);
        if (instance.AiBattleToken != null)
        {
          stream.WriteByte(18);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AiBattleToken));
        }
        stream.WriteByte(24);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Unprefixed body copied out of a new MemoryStream.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Writes the varint length and then the body bytes.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response.AiBattleRecommend instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Reads one Response from the rest of the stream, with no length prefix, for use when the
    /// stream holds exactly one reply.
    /// </summary>
    public static MatchmakingProtocol.Response Deserialize(global::System.IO.Stream stream)
    {
      var instance = new MatchmakingProtocol.Response();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads a varint length and then a Response of that size. This is the form Join uses for each
    /// record in its list.
    /// </summary>
    public static MatchmakingProtocol.Response DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new MatchmakingProtocol.Response();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads a Response whose byte count the caller already knows, counted from the current
    /// Position.
    /// </summary>
    public static MatchmakingProtocol.Response DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new MatchmakingProtocol.Response();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// Treats the whole array as one Response. An empty array yields PacketType latency and no
    /// payloads.
    /// </summary>
    public static MatchmakingProtocol.Response Deserialize(byte[] buffer)
    {
      var instance = new MatchmakingProtocol.Response();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Merges the array into an existing Response. PacketType is still reset to latency first, but
    /// the payloads are not cleared.
    /// </summary>
    public static MatchmakingProtocol.Response Deserialize(byte[] buffer, MatchmakingProtocol.Response instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static MatchmakingProtocol.Response Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Response instance)
    {
      // Resetting before the loop makes a missing field 1 read as latency, even on a reused
      // instance. Payload properties are not reset, so a reused instance keeps any payload the new
      // data does not replace.
      instance.PacketType = MatchmakingProtocol.PacketType.latency;
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            // Reads the number as a 64-bit varint and casts it to the enum. A C# enum cast does
            // not check that the number is a declared member, so an unknown packet type is kept
            // as-is instead of throwing.
            instance.PacketType = (MatchmakingProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            // Each payload is read with its class's length-prefixed reader, so its body is bounded
            // and checked. A repeated tag merges into the payload already set.
            if (instance.LatencyField == null)
              instance.LatencyField = MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
            continue;
          case 26:
            // Join's records are whole Responses, so reading this branch can call back into
            // Response's readers for each record.
            if (instance.JoinField == null)
              instance.JoinField = MatchmakingProtocol.Response.Join.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
            continue;
          case 34:
            if (instance.RequestOfficialMatchField == null)
              instance.RequestOfficialMatchField = MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
            continue;
          case 50:
            if (instance.OpenCustomizeMatchField == null)
              instance.OpenCustomizeMatchField = MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
            continue;
          case 58:
            if (instance.AttendCustomizeMatchField == null)
              instance.AttendCustomizeMatchField = MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
            continue;
          case 66:
            if (instance.CloseCustomizeMatchField == null)
              instance.CloseCustomizeMatchField = MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
            continue;
          case 74:
            if (instance.SuccessMatchmakingField == null)
              instance.SuccessMatchmakingField = MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited(stream, instance.SuccessMatchmakingField);
            continue;
          case 82:
            if (instance.AiBattleRecommendField == null)
              instance.AiBattleRecommendField = MatchmakingProtocol.Response.AiBattleRecommend.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.AiBattleRecommend.DeserializeLengthDelimited(stream, instance.AiBattleRecommendField);
            continue;
          default:
            // Any key not matched above, including field 5 and keys longer than one byte, is
            // decoded and then skipped, unless its field number is 0.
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

    public static MatchmakingProtocol.Response DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response instance)
    {
      instance.PacketType = MatchmakingProtocol.PacketType.latency;
      // The prefix is consumed before Position is read, so limit is the end of this Response.
      // Every nested payload must finish at or before it.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Running out of data inside a prefixed Response is an error, unlike in the unbounded
        // reader, where it ends the loop.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.PacketType = (MatchmakingProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            if (instance.LatencyField == null)
              instance.LatencyField = MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
            continue;
          case 26:
            if (instance.JoinField == null)
              instance.JoinField = MatchmakingProtocol.Response.Join.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
            continue;
          case 34:
            if (instance.RequestOfficialMatchField == null)
              instance.RequestOfficialMatchField = MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
            continue;
          case 50:
            if (instance.OpenCustomizeMatchField == null)
              instance.OpenCustomizeMatchField = MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
            continue;
          case 58:
            if (instance.AttendCustomizeMatchField == null)
              instance.AttendCustomizeMatchField = MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
            continue;
          case 66:
            if (instance.CloseCustomizeMatchField == null)
              instance.CloseCustomizeMatchField = MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
            continue;
          case 74:
            if (instance.SuccessMatchmakingField == null)
              instance.SuccessMatchmakingField = MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited(stream, instance.SuccessMatchmakingField);
            continue;
          case 82:
            if (instance.AiBattleRecommendField == null)
              instance.AiBattleRecommendField = MatchmakingProtocol.Response.AiBattleRecommend.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.AiBattleRecommend.DeserializeLengthDelimited(stream, instance.AiBattleRecommendField);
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

      // Throws when the last payload read crossed the Response's length. Example: limit 20 and a
      // payload at 18 whose length byte says 4 ends at 23.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static MatchmakingProtocol.Response DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Response instance)
    {
      // Same reset as the other readers, so a missing field 1 reads as latency. Here the bound
      // comes from the caller's length.
      instance.PacketType = MatchmakingProtocol.PacketType.latency;
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.PacketType = (MatchmakingProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            if (instance.LatencyField == null)
              instance.LatencyField = MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
            continue;
          case 26:
            if (instance.JoinField == null)
              instance.JoinField = MatchmakingProtocol.Response.Join.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
            continue;
          case 34:
            if (instance.RequestOfficialMatchField == null)
              instance.RequestOfficialMatchField = MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
            continue;
          case 50:
            if (instance.OpenCustomizeMatchField == null)
              instance.OpenCustomizeMatchField = MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
            continue;
          case 58:
            if (instance.AttendCustomizeMatchField == null)
              instance.AttendCustomizeMatchField = MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
            continue;
          case 66:
            if (instance.CloseCustomizeMatchField == null)
              instance.CloseCustomizeMatchField = MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
            continue;
          case 74:
            if (instance.SuccessMatchmakingField == null)
              instance.SuccessMatchmakingField = MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited(stream, instance.SuccessMatchmakingField);
            continue;
          case 82:
            if (instance.AiBattleRecommendField == null)
              instance.AiBattleRecommendField = MatchmakingProtocol.Response.AiBattleRecommend.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Response.AiBattleRecommend.DeserializeLengthDelimited(stream, instance.AiBattleRecommendField);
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

      // Throws when the final field overran the caller's length.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    /// <summary>
    /// Writes PacketType, then each non-null payload in field order: 2, 3, 4, 6, 7, 8, 9, 10. Each
    /// payload is written into the borrowed buffer, then emitted as its tag byte, a varint length
    /// and the buffer's first length bytes.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Response instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // Always written, as the unsigned 64-bit form of the enum's number. Even a Response with no
      // payloads is therefore at least two bytes.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
      if (instance.LatencyField != null)
      {
        stream.WriteByte(18);
        // The one borrowed buffer is cleared before each payload. Each payload's bytes are copied
        // out to stream before the next payload clears it.
        msField.SetLength(0);
        MatchmakingProtocol.Response.Latency.Serialize(msField, instance.LatencyField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.JoinField != null)
      {
        stream.WriteByte(26);
        msField.SetLength(0);
        // Join.Serialize pops its own buffer while this one is still held. For each record it
        // calls back into Response.Serialize, which pops yet another, and each level pushes its
        // buffer back before returning.
        MatchmakingProtocol.Response.Join.Serialize(msField, instance.JoinField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.RequestOfficialMatchField != null)
      {
        stream.WriteByte(34);
        msField.SetLength(0);
        MatchmakingProtocol.Response.RequestOfficialMatch.Serialize(msField, instance.RequestOfficialMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.OpenCustomizeMatchField != null)
      {
        stream.WriteByte(50);
        msField.SetLength(0);
        MatchmakingProtocol.Response.OpenCustomizeMatch.Serialize(msField, instance.OpenCustomizeMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.AttendCustomizeMatchField != null)
      {
        stream.WriteByte(58);
        msField.SetLength(0);
        MatchmakingProtocol.Response.AttendCustomizeMatch.Serialize(msField, instance.AttendCustomizeMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.CloseCustomizeMatchField != null)
      {
        stream.WriteByte(66);
        msField.SetLength(0);
        MatchmakingProtocol.Response.CloseCustomizeMatch.Serialize(msField, instance.CloseCustomizeMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.SuccessMatchmakingField != null)
      {
        stream.WriteByte(74);
        msField.SetLength(0);
        MatchmakingProtocol.Response.SuccessMatchmaking.Serialize(msField, instance.SuccessMatchmakingField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.AiBattleRecommendField != null)
      {
        stream.WriteByte(82);
        msField.SetLength(0);
        MatchmakingProtocol.Response.AiBattleRecommend.Serialize(msField, instance.AiBattleRecommendField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // Gives back the buffer borrowed at the start, so the stack is left as this call found it.
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Returns the unprefixed Response as a new array, the form the array and stream readers
    /// without a prefix expect.
    /// </summary>
    public static byte[] SerializeToBytes(MatchmakingProtocol.Response instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Writes the varint length and then the body, the layout DeserializeLengthDelimited and Join's
    /// record reader expect. Example: a Response with only PacketType 0 has body 0x08 0x00, so the
    /// output is 0x02 0x08 0x00.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Response instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
