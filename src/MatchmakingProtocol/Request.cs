/*
 * Serializes and parses the matchmaking client request in protocol buffer wire format through the
 * SilentOrbit ProtocolParser helpers. Request is the outer message: a PacketType varint plus up to
 * seven optional embedded messages. Each nested class encodes its own fields and is written into
 * Request behind a length prefix. Every class offers the same readers: Deserialize reads to the
 * end of the stream, DeserializeLengthDelimited first reads a varint byte count, DeserializeLength
 * takes the count from the caller, and the instance overloads merge into an existing object.
 * Serialize borrows a scratch MemoryStream from ProtocolParser.Stack to measure nested messages
 * and then hands it back.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MatchmakingProtocol
{
  /// <summary>
  /// Matchmaking client request: PacketType and the matching *Field (field number = PacketType
  /// value + 2). BattleModeType carries a QUADABEX.BattleModeType value.
  /// </summary>
  [global::System.Serializable]
  public class Request
  {
    /// <summary>
    /// A new Request has PacketType 0 (latency) and all seven nested fields null, so Serialize on
    /// it writes just the two bytes 08 00: key byte 8 for field 1 as a varint, then the value 0.
    /// </summary>
    public Request() {}

    /// <summary>
    /// Field 1, varint. Serialize writes it on every call, even at 0. Each Request reader sets it
    /// to latency before parsing, so input with no field 1 decodes as latency rather than keeping
    /// an earlier value.
    /// </summary>
    public MatchmakingProtocol.PacketType PacketType { get; set; }
    /// <summary>
    /// Field 2, key byte 18 (2 &lt;&lt; 3 | 2, an embedded message). Null means absent: nothing is
    /// written and the readers leave it null. The code does not tie these fields to PacketType, so
    /// any number of the seven may be set, and Serialize writes every non-null one.
    /// </summary>
    public MatchmakingProtocol.Request.Latency LatencyField { get; set; }
    /// <summary>
    /// Field 3, key byte 26; the remaining fields follow the same pattern, each key being the field
    /// number times 8 plus 2.
    /// </summary>
    public MatchmakingProtocol.Request.Join JoinField { get; set; }
    public MatchmakingProtocol.Request.RequestOfficialMatch RequestOfficialMatchField { get; set; }
    public MatchmakingProtocol.Request.CancelOfficialMatch CancelOfficialMatchField { get; set; }
    public MatchmakingProtocol.Request.OpenCustomizeMatch OpenCustomizeMatchField { get; set; }
    public MatchmakingProtocol.Request.AttendCustomizeMatch AttendCustomizeMatchField { get; set; }
    /// <summary>
    /// Field 8, key byte 66. This is the highest field number here and is below 16, so every key
    /// fits in the single byte that the switch statements compare against.
    /// </summary>
    public MatchmakingProtocol.Request.CloseCustomizeMatch CloseCustomizeMatchField { get; set; }

    /// <summary>
    /// Embedded message with one field: JoinGroup as field 1, key byte 10 (1 &lt;&lt; 3 | 2). A
    /// Join with JoinGroup null serializes to zero bytes, and parsing zero bytes gives back a Join
    /// with JoinGroup null.
    /// </summary>
    [global::System.Serializable]
    public class Join
    {
      public Join() {}

      /// <summary>
      /// Null is the absent state; the readers only create a GroupInfo when key byte 10 appears in
      /// the input.
      /// </summary>
      public MatchmakingProtocol.GroupInfo JoinGroup { get; set; }

      /// <summary>
      /// Creates a new Join and reads until the stream reports its end, so the stream must hold
      /// this message and nothing after it; trailing bytes would be parsed as more Join fields.
      /// </summary>
      public static MatchmakingProtocol.Request.Join Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.Join();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Creates a new Join and reads a varint byte count first, then exactly that many bytes; this
      /// is the form Request uses for field 3.
      /// </summary>
      public static MatchmakingProtocol.Request.Join DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.Join();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Creates a new Join from the next length bytes, with the count coming from the caller
      /// instead of from a prefix in the stream.
      /// </summary>
      public static MatchmakingProtocol.Request.Join DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.Join();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// Wraps the whole array in a MemoryStream and parses it with the read-to-end overload, so
      /// the array must contain exactly one Join.
      /// </summary>
      public static MatchmakingProtocol.Request.Join Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.Join();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Parses into the given instance instead of a new one. Fields present in the buffer
      /// overwrite or merge; fields absent from it keep their earlier values.
      /// </summary>
      public static MatchmakingProtocol.Request.Join Deserialize(byte[] buffer, MatchmakingProtocol.Request.Join instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Reads keys until ReadByte returns -1. Each known field is matched on its raw first key
      /// byte, which is the whole varint key for field numbers below 16. Any other byte goes to the
      /// default branch, which decodes the full key and skips the value.
      /// </summary>
      public static MatchmakingProtocol.Request.Join Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.Join instance)
      {
        while (true)
        {
          // -1 means end of stream; in this unbounded variant that is the normal way out of the
          // loop, not an error.
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // 10 = field 1 with wire type 2, the length-prefixed JoinGroup message.
            case 10:
              // A second JoinGroup in the same input merges into the first GroupInfo rather than
              // replacing it, which is the protocol buffer rule for repeated embedded messages.
              if (instance.JoinGroup == null)
                instance.JoinGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
              continue;
            default:
              // Unknown fields and known fields with an unexpected wire type both land here. For
              // example, key byte 13 (field 1, wire type 5) passes the field check and is skipped,
              // not read as JoinGroup. A key byte of 128 or more is the first byte of a multi-byte
              // varint key, which ReadKey completes.
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              uint field = key.Field;
              // Key bytes 0 to 7 decode to field 0, which the format never uses, so the stream is
              // treated as corrupt rather than skipped.
              if (field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              // SkipKey moves past the value according to its wire type, which keeps the parser
              // aligned on the next key.
              ProtocolParser.SkipKey(stream, key);
              continue;
          }
        }

        return instance;
      }

      public static MatchmakingProtocol.Request.Join DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.Join instance)
      {
        // C# evaluates the left operand first, so Position is read after the length prefix has
        // been consumed. Example: at Position 10 with prefix byte 0x05, ReadUInt32 returns 5,
        // Position becomes 11, and limit is 16.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        // Bounded loop: parsing stops at limit, which lets other data follow this message in the
        // same stream.
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          // Running out of bytes before limit is an error here, unlike in the unbounded overload,
          // because the prefix promised more data.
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
            default:
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              uint field = key.Field;
              if (field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              ProtocolParser.SkipKey(stream, key);
              continue;
          }
        }

        // Position passes limit when a field's value runs beyond the declared length, for example
        // a prefix of 3 before a nested GroupInfo whose own length is 5. The nested read
        // completes, but the result is rejected here.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.Join DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.Join instance)
      {
        // The caller's length replaces a prefix. A length of 0 reads nothing and returns the
        // instance unchanged.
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
            default:
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              uint field = key.Field;
              if (field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              ProtocolParser.SkipKey(stream, key);
              continue;
          }
        }

        // Same overrun check as in the length-prefixed reader: the last value must end exactly at
        // limit.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      /// <summary>
      /// Writes JoinGroup as key byte 10, a varint length, then the bytes. The GroupInfo must be
      /// serialized before its length is known, so it goes into a scratch stream first and is then
      /// copied out.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.Join instance)
      {
        // Borrows a scratch MemoryStream from the shared ProtocolParser.Stack; it is handed back
        // at the end of the method.
        var msField = ProtocolParser.Stack.Pop();
        if (instance.JoinGroup != null)
        {
          stream.WriteByte(10);
          // Clears whatever an earlier use of the pooled stream left behind, so Length counts only
          // this GroupInfo.
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.JoinGroup);
          // The prefix is the byte count of the serialized GroupInfo, measured after it was
          // written.
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          // GetBuffer exposes the stream's internal array, which can be longer than the data, so
          // exactly length bytes are copied.
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        // Returning the stream lets later Serialize calls reuse it instead of allocating a new
        // one.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Serializes into a fresh MemoryStream. ToArray returns a copy that holds exactly the
      /// written bytes, without a length prefix.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.Join instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Builds the full message as an array first, because its varint byte count has to come
      /// before it; the count is written, then the bytes. This is the counterpart of
      /// DeserializeLengthDelimited.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.Join instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Embedded message with one field: SendTime, as field 1 varint (key byte 8).
    /// </summary>
    [global::System.Serializable]
    public class Latency
    {
      public Latency() {}

      /// <summary>
      /// Sent as its 64-bit two's complement. A negative SendTime becomes a large unsigned varint
      /// of 10 bytes, and the reader's cast back to long restores it.
      /// </summary>
      public long SendTime { get; set; }

      /// <summary>
      /// Reads to the end of the stream, so the stream must hold one Latency and nothing else.
      /// </summary>
      public static MatchmakingProtocol.Request.Latency Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.Latency();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Used by Request for field 2, where Latency appears behind a length prefix.
      /// </summary>
      public static MatchmakingProtocol.Request.Latency DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.Latency();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads exactly length bytes as one Latency; the stream must report Position.
      /// </summary>
      public static MatchmakingProtocol.Request.Latency DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.Latency();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// The whole array is parsed as one Latency.
      /// </summary>
      public static MatchmakingProtocol.Request.Latency Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.Latency();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merges into the given instance; SendTime keeps its value when the buffer has no key byte
      /// 8.
      /// </summary>
      public static MatchmakingProtocol.Request.Latency Deserialize(byte[] buffer, MatchmakingProtocol.Request.Latency instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Unbounded parse. Every key byte 8 sets SendTime, so when the key repeats the last value
      /// wins; other fields are skipped.
      /// </summary>
      public static MatchmakingProtocol.Request.Latency Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.Latency instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // The unsigned varint is cast back to long. Example: SendTime -1 is written as ulong
              // 18446744073709551615 and read back here as -1.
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

      public static MatchmakingProtocol.Request.Latency DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.Latency instance)
      {
        // Same limit rule as in Join: read the length prefix first, then add the Position that
        // follows it.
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

        // Rejects a last field that ran past the declared length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.Latency DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.Latency instance)
      {
        // The limit comes from the length the caller supplies rather than from a prefix.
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
      /// Always writes SendTime, even when 0, so the smallest Latency message is the two bytes 08
      /// 00. Example: SendTime 300 gives 08 AC 02, since 300 needs two varint bytes.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.Latency instance)
      {
        // The scratch stream is popped and pushed back without use, because Latency has no nested
        // message.
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Returns the bare field bytes; Request adds the key and length itself when it embeds
      /// Latency.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.Latency instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Example: SendTime 300 is written as the prefix 03 followed by 08 AC 02.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.Latency instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Embedded message with two varint fields: BattleModeType as field 1 (key byte 8) and
    /// CurrentLatency as field 2 (key byte 16).
    /// </summary>
    [global::System.Serializable]
    public class RequestOfficialMatch
    {
      public RequestOfficialMatch() {}

      public uint BattleModeType { get; set; }
      /// <summary>
      /// Unsigned 32-bit. Only the varint bytes the value needs are written, so values below 128
      /// take one byte.
      /// </summary>
      public uint CurrentLatency { get; set; }

      /// <summary>
      /// Reads to the end of the stream; use only when the stream holds this message alone.
      /// </summary>
      public static MatchmakingProtocol.Request.RequestOfficialMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.RequestOfficialMatch();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads a varint byte count, then that many bytes; this is the form Request uses for field
      /// 4.
      /// </summary>
      public static MatchmakingProtocol.Request.RequestOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.RequestOfficialMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the next length bytes, with the count supplied by the caller.
      /// </summary>
      public static MatchmakingProtocol.Request.RequestOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.RequestOfficialMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// The whole array is parsed as one RequestOfficialMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.RequestOfficialMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.RequestOfficialMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merges into the given instance; fields missing from the buffer keep their values.
      /// </summary>
      public static MatchmakingProtocol.Request.RequestOfficialMatch Deserialize(byte[] buffer, MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Reads keys until the end of the stream. When an instance is passed in, a field missing
      /// from the input keeps its earlier value, since nothing is reset first.
      /// </summary>
      public static MatchmakingProtocol.Request.RequestOfficialMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // Key byte 8: field 1, varint.
            case 8:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            // Key byte 16: field 2, varint.
            case 16:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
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

      public static MatchmakingProtocol.Request.RequestOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        // limit marks the end of the prefixed payload.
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
            case 16:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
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

        // Fails when the last value ended beyond the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.RequestOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        // The limit comes from the caller's length; a length of 0 returns the instance unchanged.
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
            case 16:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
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
      /// Writes both fields in field order, each even when 0. Example: BattleModeType 1 and
      /// CurrentLatency 30 give the four bytes 08 01 10 1E.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        // Popped and returned without use; there is no nested message here.
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt32(stream, instance.CurrentLatency);
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Returns the bare message bytes with no prefix.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Example: the four-byte message above is written as 04 08 01 10 1E.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.RequestOfficialMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Embedded message with one varint field: BattleModeType, as field 1 (key byte 8).
    /// </summary>
    [global::System.Serializable]
    public class CancelOfficialMatch
    {
      public CancelOfficialMatch() {}

      public uint BattleModeType { get; set; }

      /// <summary>
      /// Reads to the end of the stream as one CancelOfficialMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.CancelOfficialMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.CancelOfficialMatch();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the varint byte count, then that many bytes; this is how Request reads field 5.
      /// </summary>
      public static MatchmakingProtocol.Request.CancelOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.CancelOfficialMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the next length bytes given by the caller.
      /// </summary>
      public static MatchmakingProtocol.Request.CancelOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.CancelOfficialMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// The whole array is parsed as one CancelOfficialMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.CancelOfficialMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.CancelOfficialMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merges into the given instance; BattleModeType stays as it was when the buffer lacks key
      /// byte 8.
      /// </summary>
      public static MatchmakingProtocol.Request.CancelOfficialMatch Deserialize(byte[] buffer, MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// A key byte 16 here is not CurrentLatency: this class has no field 2, so the default branch
      /// skips it.
      /// </summary>
      public static MatchmakingProtocol.Request.CancelOfficialMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              // When the key repeats, the last occurrence wins.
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

      public static MatchmakingProtocol.Request.CancelOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        // Limit equals the Position after the prefix plus the prefixed count.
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
            default:
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              uint field = key.Field;
              if (field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              ProtocolParser.SkipKey(stream, key);
              continue;
          }
        }

        // Rejects a value that ran past the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.CancelOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        // A length that ends inside a varint value makes the read pass limit, and the check below
        // then throws.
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
      /// Always writes key byte 8 and the value: BattleModeType 0 gives 08 00 and 5 gives 08 05.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        ProtocolParser.Stack.Push(msField);
      }

      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.CancelOfficialMatch instance)
      {
        // The array is at most six bytes: the key byte plus a varint of up to five bytes for a
        // uint.
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Embedded message with five fields: BattleModeType (1, key 8), CurrentLatency (2, key 16),
    /// ReceiveGroup (3, key 26, embedded), Message (4, key 34, string) and Tier (5, key 40).
    /// </summary>
    [global::System.Serializable]
    public class OpenCustomizeMatch
    {
      public OpenCustomizeMatch() {}

      public uint BattleModeType { get; set; }
      public uint CurrentLatency { get; set; }
      /// <summary>
      /// Null means absent, and nothing is written for it.
      /// </summary>
      public MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
      /// <summary>
      /// Written as UTF-8 bytes behind a varint length. Null writes nothing and decodes back as
      /// null; an empty string writes 22 00 and decodes as an empty string, so the two stay
      /// distinct.
      /// </summary>
      public string Message { get; set; }
      /// <summary>
      /// Varint field 5, written on every Serialize even at 0.
      /// </summary>
      public uint Tier { get; set; }

      /// <summary>
      /// Reads to the end of the stream as one OpenCustomizeMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.OpenCustomizeMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.OpenCustomizeMatch();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the varint byte count first; this is how Request reads field 6.
      /// </summary>
      public static MatchmakingProtocol.Request.OpenCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.OpenCustomizeMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the next length bytes, counted by the caller.
      /// </summary>
      public static MatchmakingProtocol.Request.OpenCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.OpenCustomizeMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// The whole array is parsed as one OpenCustomizeMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.OpenCustomizeMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.OpenCustomizeMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merges into the given instance: an existing ReceiveGroup is merged, and the other fields
      /// are overwritten only when present.
      /// </summary>
      public static MatchmakingProtocol.Request.OpenCustomizeMatch Deserialize(byte[] buffer, MatchmakingProtocol.Request.OpenCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Unbounded reader. Fields may arrive in any order, and each known key byte is handled on
      /// its own.
      /// </summary>
      public static MatchmakingProtocol.Request.OpenCustomizeMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.OpenCustomizeMatch instance)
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
            case 16:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
              continue;
            // 26 = field 3 with wire type 2. A repeat merges into the existing ReceiveGroup.
            case 26:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            // 34 = field 4 with wire type 2. ReadString takes the varint length and then the UTF-8
            // bytes that follow.
            case 34:
              instance.Message = ProtocolParser.ReadString(stream);
              continue;
            // 40 = field 5, varint.
            case 40:
              instance.Tier = ProtocolParser.ReadUInt32(stream);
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

      public static MatchmakingProtocol.Request.OpenCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.OpenCustomizeMatch instance)
      {
        // Limit is set after the prefix has been consumed.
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
            case 16:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
              continue;
            case 26:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 34:
              instance.Message = ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.Tier = ProtocolParser.ReadUInt32(stream);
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

        // Rejects a value that crossed the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.OpenCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.OpenCustomizeMatch instance)
      {
        // The limit comes from the caller's count.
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
            case 16:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
              continue;
            case 26:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
              continue;
            case 34:
              instance.Message = ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.Tier = ProtocolParser.ReadUInt32(stream);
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
      /// Writes the fields in ascending order: the two varints always, ReceiveGroup and Message
      /// only when non-null, and Tier always last.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.OpenCustomizeMatch instance)
      {
        // Scratch stream for measuring ReceiveGroup, returned at the end.
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt32(stream, instance.CurrentLatency);
        // ReceiveGroup is staged in the scratch stream to learn its length before the prefix is
        // written.
        if (instance.ReceiveGroup != null)
        {
          stream.WriteByte(26);
          // Reset so that leftovers from earlier use are not counted.
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          // Only the first length bytes of the internal buffer belong to this GroupInfo.
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        // A null Message writes nothing; otherwise WriteBytes puts the UTF-8 byte count before the
        // bytes. Example: "hi" gives 22 02 68 69.
        if (instance.Message != null)
        {
          stream.WriteByte(34);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
        }
        // Tier comes after the optional fields, keeping field-number order.
        stream.WriteByte(40);
        ProtocolParser.WriteUInt32(stream, instance.Tier);
        // Hands the scratch stream back whether or not ReceiveGroup used it.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Returns the bare message bytes, without a prefix.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.OpenCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixes the bytes with their count, the framing Request expects for field 6.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.OpenCustomizeMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Embedded message with five fields: Sequence (1, key 8), BattleModeType (2, key 16),
    /// CurrentLatency (3, key 24), MatchmakingToken (4, key 34, string) and ReceiveGroup (5, key
    /// 42, embedded). Field 3 means something different in OpenCustomizeMatch, where it is
    /// ReceiveGroup.
    /// </summary>
    [global::System.Serializable]
    public class AttendCustomizeMatch
    {
      public AttendCustomizeMatch() {}

      /// <summary>
      /// Unsigned 64-bit, so its varint takes up to 10 bytes.
      /// </summary>
      public ulong Sequence { get; set; }
      public uint BattleModeType { get; set; }
      public uint CurrentLatency { get; set; }
      /// <summary>
      /// Null is not written and decodes back as null; an empty string is written as a zero-length
      /// value.
      /// </summary>
      public string MatchmakingToken { get; set; }
      public MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }

      /// <summary>
      /// Reads to the end of the stream as one AttendCustomizeMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.AttendCustomizeMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.AttendCustomizeMatch();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the varint byte count first; this is how Request reads field 7.
      /// </summary>
      public static MatchmakingProtocol.Request.AttendCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.AttendCustomizeMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the next length bytes, as counted by the caller.
      /// </summary>
      public static MatchmakingProtocol.Request.AttendCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.AttendCustomizeMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// The whole array is parsed as one AttendCustomizeMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.AttendCustomizeMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.AttendCustomizeMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merges into the given instance; absent fields keep their values.
      /// </summary>
      public static MatchmakingProtocol.Request.AttendCustomizeMatch Deserialize(byte[] buffer, MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Unbounded reader; the last occurrence of a scalar key wins, and ReceiveGroup repeats
      /// merge.
      /// </summary>
      public static MatchmakingProtocol.Request.AttendCustomizeMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            // 8 = field 1, read as a 64-bit varint, unlike the 32-bit reads used for the other
            // varints.
            case 8:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            // 24 = field 3, varint. In this class key byte 26 would be field 3 with a
            // length-delimited wire type, and the default branch skips it.
            case 24:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
              continue;
            // 34 = field 4, the token string.
            case 34:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            // 42 = field 5, the embedded ReceiveGroup; repeats merge.
            case 42:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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

      public static MatchmakingProtocol.Request.AttendCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        // Limit marks the end of the prefixed payload.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 24:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
              continue;
            case 34:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 42:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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

        // Rejects a value that ran beyond the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.AttendCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        // The limit comes from the caller's count.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 24:
              instance.CurrentLatency = ProtocolParser.ReadUInt32(stream);
              continue;
            case 34:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 42:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
      /// Writes the three varints always, and the token and ReceiveGroup only when non-null.
      /// Example with Sequence 1, BattleModeType 2, CurrentLatency 3 and both others null: 08 01 10
      /// 02 18 03.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        // Scratch stream for ReceiveGroup.
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.Sequence);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        stream.WriteByte(24);
        ProtocolParser.WriteUInt32(stream, instance.CurrentLatency);
        // The token is written as UTF-8 behind its byte count.
        if (instance.MatchmakingToken != null)
        {
          stream.WriteByte(34);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
        }
        if (instance.ReceiveGroup != null)
        {
          stream.WriteByte(42);
          // Cleared so that Length counts only this ReceiveGroup.
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        // Returned to the Stack for later Serialize calls.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Bare message bytes with no prefix.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixes the bytes with their count, as Request field 7 needs.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.AttendCustomizeMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Embedded message with four fields: Sequence (1, key 8), BattleModeType (2, key 16),
    /// MatchmakingToken (3, key 26) and ReceiveGroup (4, key 34). It has no CurrentLatency, so the
    /// token and group sit one field number lower than in AttendCustomizeMatch.
    /// </summary>
    [global::System.Serializable]
    public class CloseCustomizeMatch
    {
      public CloseCustomizeMatch() {}

      public ulong Sequence { get; set; }
      public uint BattleModeType { get; set; }
      public string MatchmakingToken { get; set; }
      public MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }

      /// <summary>
      /// Reads to the end of the stream as one CloseCustomizeMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.CloseCustomizeMatch Deserialize(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.CloseCustomizeMatch();
        Deserialize(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the varint byte count first; this is how Request reads field 8.
      /// </summary>
      public static MatchmakingProtocol.Request.CloseCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
      {
        var instance = new MatchmakingProtocol.Request.CloseCustomizeMatch();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }

      /// <summary>
      /// Reads the next length bytes, as counted by the caller.
      /// </summary>
      public static MatchmakingProtocol.Request.CloseCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
      {
        var instance = new MatchmakingProtocol.Request.CloseCustomizeMatch();
        DeserializeLength(stream, length, instance);
        return instance;
      }

      /// <summary>
      /// The whole array is parsed as one CloseCustomizeMatch.
      /// </summary>
      public static MatchmakingProtocol.Request.CloseCustomizeMatch Deserialize(byte[] buffer)
      {
        var instance = new MatchmakingProtocol.Request.CloseCustomizeMatch();
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Merges into the given instance; absent fields keep their values.
      /// </summary>
      public static MatchmakingProtocol.Request.CloseCustomizeMatch Deserialize(byte[] buffer, MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream(buffer))
          Deserialize(ms, instance);
        return instance;
      }

      /// <summary>
      /// Unbounded reader with the same key handling as the other nested classes.
      /// </summary>
      public static MatchmakingProtocol.Request.CloseCustomizeMatch Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          switch (keyByte)
          {
            case 8:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            // 26 = field 3, the token string; in AttendCustomizeMatch the same byte is skipped.
            case 26:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            // 34 = field 4, the embedded ReceiveGroup; repeats merge.
            case 34:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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

      public static MatchmakingProtocol.Request.CloseCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        // Limit is set after the prefix has been consumed.
        long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 26:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 34:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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

        // Rejects a value that crossed the prefixed length.
        if (stream.Position != limit)
          throw new ProtocolBufferException("Read past max limit");

        return instance;
      }

      public static MatchmakingProtocol.Request.CloseCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        // The limit comes from the caller's count.
        long limit = stream.Position + length;
        while (stream.Position < limit)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new global::System.IO.EndOfStreamException();
          switch (keyByte)
          {
            case 8:
              instance.Sequence = ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.BattleModeType = ProtocolParser.ReadUInt32(stream);
              continue;
            case 26:
              instance.MatchmakingToken = ProtocolParser.ReadString(stream);
              continue;
            case 34:
              if (instance.ReceiveGroup == null)
                instance.ReceiveGroup = MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
              else
                MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
      /// Example with Sequence 7, BattleModeType 1, token "ab" and no ReceiveGroup: 08 07 10 01 1A
      /// 02 61 62.
      /// </summary>
      public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        var msField = ProtocolParser.Stack.Pop();
        stream.WriteByte(8);
        ProtocolParser.WriteUInt64(stream, instance.Sequence);
        stream.WriteByte(16);
        ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
        // Omitted when null, so the reader leaves MatchmakingToken null.
        if (instance.MatchmakingToken != null)
        {
          stream.WriteByte(26);
          ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
        }
        // Staged in the scratch stream so its length can be written first.
        if (instance.ReceiveGroup != null)
        {
          stream.WriteByte(34);
          msField.SetLength(0);
          MatchmakingProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
          uint length = (uint)msField.Length;
          ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
        // Hands the scratch stream back.
        ProtocolParser.Stack.Push(msField);
      }

      /// <summary>
      /// Bare message bytes without a prefix.
      /// </summary>
      public static byte[] SerializeToBytes(MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        using (var ms = new global::System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }

      /// <summary>
      /// Prefixes the bytes with their count for Request field 8.
      /// </summary>
      public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request.CloseCustomizeMatch instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
    }

    /// <summary>
    /// Parses a whole stream as one Request, reading until the end of the stream.
    /// </summary>
    public static MatchmakingProtocol.Request Deserialize(global::System.IO.Stream stream)
    {
      var instance = new MatchmakingProtocol.Request();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// For a Request preceded by its varint byte count, such as several Requests written one after
    /// another with SerializeLengthDelimited.
    /// </summary>
    public static MatchmakingProtocol.Request DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new MatchmakingProtocol.Request();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads the next length bytes as one Request, counted by the caller.
    /// </summary>
    public static MatchmakingProtocol.Request DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new MatchmakingProtocol.Request();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// The whole array is parsed as one Request.
    /// </summary>
    public static MatchmakingProtocol.Request Deserialize(byte[] buffer)
    {
      var instance = new MatchmakingProtocol.Request();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Merges into an existing Request. PacketType is reset to latency before reading, but nested
    /// fields that are already set stay and are merged with any that appear in the buffer.
    /// </summary>
    public static MatchmakingProtocol.Request Deserialize(byte[] buffer, MatchmakingProtocol.Request instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Top-level reader. It dispatches each nested field to that class's length-prefixed reader,
    /// which consumes exactly the prefixed bytes and returns control to this loop.
    /// </summary>
    public static MatchmakingProtocol.Request Deserialize(global::System.IO.Stream stream, MatchmakingProtocol.Request instance)
    {
      // Reset before the loop so an input without field 1 gives latency instead of the PacketType
      // of a reused instance. Nested fields get no such reset.
      instance.PacketType = MatchmakingProtocol.PacketType.latency;
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            // Any varint is cast to PacketType without a range check, so a value such as 20 yields
            // an enum value with no named member.
            instance.PacketType = (MatchmakingProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
            continue;
          // 18 = field 2, Latency. Each nested field is read with its length-prefixed reader and
          // merged into any existing value.
          case 18:
            if (instance.LatencyField == null)
              instance.LatencyField = MatchmakingProtocol.Request.Latency.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
            continue;
          // 26 = field 3, Join.
          case 26:
            if (instance.JoinField == null)
              instance.JoinField = MatchmakingProtocol.Request.Join.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
            continue;
          // 34 = field 4, RequestOfficialMatch.
          case 34:
            if (instance.RequestOfficialMatchField == null)
              instance.RequestOfficialMatchField = MatchmakingProtocol.Request.RequestOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
            continue;
          // 42 = field 5, CancelOfficialMatch.
          case 42:
            if (instance.CancelOfficialMatchField == null)
              instance.CancelOfficialMatchField = MatchmakingProtocol.Request.CancelOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.CancelOfficialMatch.DeserializeLengthDelimited(stream, instance.CancelOfficialMatchField);
            continue;
          // 50 = field 6, OpenCustomizeMatch.
          case 50:
            if (instance.OpenCustomizeMatchField == null)
              instance.OpenCustomizeMatchField = MatchmakingProtocol.Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
            continue;
          // 58 = field 7, AttendCustomizeMatch.
          case 58:
            if (instance.AttendCustomizeMatchField == null)
              instance.AttendCustomizeMatchField = MatchmakingProtocol.Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
            continue;
          // 66 = field 8, CloseCustomizeMatch.
          case 66:
            if (instance.CloseCustomizeMatchField == null)
              instance.CloseCustomizeMatchField = MatchmakingProtocol.Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
            continue;
          // Keys for other fields are skipped, so extra fields in the input do not stop the parse;
          // field 0 still throws.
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
    /// Bounded variant of the top-level reader, for a Request framed by its own length prefix.
    /// </summary>
    public static MatchmakingProtocol.Request DeserializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request instance)
    {
      // The reset happens before the prefix is read, so it applies even when the prefix read
      // fails.
      instance.PacketType = MatchmakingProtocol.PacketType.latency;
      // Example: a Request of 8 bytes behind the prefix 08, starting at Position 0, gives limit 9.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
              instance.LatencyField = MatchmakingProtocol.Request.Latency.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
            continue;
          case 26:
            if (instance.JoinField == null)
              instance.JoinField = MatchmakingProtocol.Request.Join.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
            continue;
          case 34:
            if (instance.RequestOfficialMatchField == null)
              instance.RequestOfficialMatchField = MatchmakingProtocol.Request.RequestOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
            continue;
          case 42:
            if (instance.CancelOfficialMatchField == null)
              instance.CancelOfficialMatchField = MatchmakingProtocol.Request.CancelOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.CancelOfficialMatch.DeserializeLengthDelimited(stream, instance.CancelOfficialMatchField);
            continue;
          case 50:
            if (instance.OpenCustomizeMatchField == null)
              instance.OpenCustomizeMatchField = MatchmakingProtocol.Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
            continue;
          case 58:
            if (instance.AttendCustomizeMatchField == null)
              instance.AttendCustomizeMatchField = MatchmakingProtocol.Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
            continue;
          case 66:
            if (instance.CloseCustomizeMatchField == null)
              instance.CloseCustomizeMatchField = MatchmakingProtocol.Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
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

      // Throws when a nested message or value ran past the Request's prefixed length.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static MatchmakingProtocol.Request DeserializeLength(global::System.IO.Stream stream, int length, MatchmakingProtocol.Request instance)
    {
      // Same latency reset as in the other Request readers.
      instance.PacketType = MatchmakingProtocol.PacketType.latency;
      // The limit comes from the caller's length rather than from a prefix.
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
              instance.LatencyField = MatchmakingProtocol.Request.Latency.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
            continue;
          case 26:
            if (instance.JoinField == null)
              instance.JoinField = MatchmakingProtocol.Request.Join.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
            continue;
          case 34:
            if (instance.RequestOfficialMatchField == null)
              instance.RequestOfficialMatchField = MatchmakingProtocol.Request.RequestOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
            continue;
          case 42:
            if (instance.CancelOfficialMatchField == null)
              instance.CancelOfficialMatchField = MatchmakingProtocol.Request.CancelOfficialMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.CancelOfficialMatch.DeserializeLengthDelimited(stream, instance.CancelOfficialMatchField);
            continue;
          case 50:
            if (instance.OpenCustomizeMatchField == null)
              instance.OpenCustomizeMatchField = MatchmakingProtocol.Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
            continue;
          case 58:
            if (instance.AttendCustomizeMatchField == null)
              instance.AttendCustomizeMatchField = MatchmakingProtocol.Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
            continue;
          case 66:
            if (instance.CloseCustomizeMatchField == null)
              instance.CloseCustomizeMatchField = MatchmakingProtocol.Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
            else
              MatchmakingProtocol.Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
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

      // Rejects an overrun of the caller-supplied length.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    /// <summary>
    /// Writes PacketType first, then each non-null nested field in field order, each one as key
    /// byte, varint length and message bytes. Example: PacketType requestOfficialMatch with
    /// RequestOfficialMatchField holding 1 and 30 gives 08 02 22 04 08 01 10 1E.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, MatchmakingProtocol.Request instance)
    {
      // One scratch stream is reused for all seven nested fields in turn; the nested Serialize
      // calls take their own scratch stream from the Stack while this one is out.
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // The enum is written through its numeric value: requestOfficialMatch is 2, giving 08 02.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
      if (instance.LatencyField != null)
      {
        stream.WriteByte(18);
        // Cleared before each nested field, since the same stream held the previous one.
        msField.SetLength(0);
        MatchmakingProtocol.Request.Latency.Serialize(msField, instance.LatencyField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        // Copies only length bytes from the internal array.
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.JoinField != null)
      {
        stream.WriteByte(26);
        msField.SetLength(0);
        MatchmakingProtocol.Request.Join.Serialize(msField, instance.JoinField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.RequestOfficialMatchField != null)
      {
        stream.WriteByte(34);
        msField.SetLength(0);
        MatchmakingProtocol.Request.RequestOfficialMatch.Serialize(msField, instance.RequestOfficialMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.CancelOfficialMatchField != null)
      {
        stream.WriteByte(42);
        msField.SetLength(0);
        MatchmakingProtocol.Request.CancelOfficialMatch.Serialize(msField, instance.CancelOfficialMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.OpenCustomizeMatchField != null)
      {
        stream.WriteByte(50);
        msField.SetLength(0);
        MatchmakingProtocol.Request.OpenCustomizeMatch.Serialize(msField, instance.OpenCustomizeMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.AttendCustomizeMatchField != null)
      {
        stream.WriteByte(58);
        msField.SetLength(0);
        MatchmakingProtocol.Request.AttendCustomizeMatch.Serialize(msField, instance.AttendCustomizeMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.CloseCustomizeMatchField != null)
      {
        stream.WriteByte(66);
        msField.SetLength(0);
        MatchmakingProtocol.Request.CloseCustomizeMatch.Serialize(msField, instance.CloseCustomizeMatchField);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // Handed back to the Stack after the last nested field.
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Bare Request bytes, as parsed by Deserialize(byte[]).
    /// </summary>
    public static byte[] SerializeToBytes(MatchmakingProtocol.Request instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Prefixes the message with its byte count, the framing DeserializeLengthDelimited expects;
    /// the example above becomes 08 08 02 22 04 08 01 10 1E.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, MatchmakingProtocol.Request instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
