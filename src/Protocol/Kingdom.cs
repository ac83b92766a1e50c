/*
 * Encodes and decodes a kingdom record as a protocol-buffers message with nine scalar fields
 * numbered 1 to 9. The Deserialize methods read in one of three ways: to the end of the stream, to
 * a varint length prefix, or to a length the caller gives. Each one switches on the one-byte key
 * (field << 3 | wire type) and skips fields it does not know. The static factories create a fresh
 * instance and pass it to the matching instance overload. Serialize writes the fields in field
 * order and leaves out only a null KingdomName. SerializeLengthDelimited builds the body in memory
 * first so its byte count can be written in front of it.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// A kingdom (guild): its number, name, mark parts, level and round score.
  /// </summary>
  [global::System.Serializable]
  public class Kingdom
  {
    public Kingdom() {}

    /// <summary>
    /// Field 1, an unsigned varint; it is the only numeric field stored without an int cast.
    /// </summary>
    public ulong KingdomNo { get; set; }
    /// <summary>
    /// Field 2, the only length-delimited field; all the others are varints.
    /// </summary>
    public string KingdomName { get; set; }
    public int KingdomMarkPattern { get; set; }
    public int KingdomMarkPatternColor { get; set; }
    public int KingdomMarkSymbol { get; set; }
    public int KingdomMarkSymbolColor { get; set; }
    public int KingdomMarkBorder { get; set; }
    public int KingdomLevel { get; set; }
    public int RoundScore { get; set; }

    /// <summary>
    /// Reads until ReadByte returns -1, so the stream must hold exactly one Kingdom; any bytes
    /// after it would be parsed as more fields.
    /// </summary>
    public static Protocol.Kingdom Deserialize(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Kingdom();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Expects a varint byte count before the body and stops after that many bytes, leaving any
    /// later data in the stream unread.
    /// </summary>
    public static Protocol.Kingdom DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Kingdom();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// Reads exactly length bytes from the current position, with no prefix in the stream.
    /// </summary>
    public static Protocol.Kingdom DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new Protocol.Kingdom();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Protocol.Kingdom Deserialize(byte[] buffer)
    {
      var instance = new Protocol.Kingdom();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Decodes into a caller-supplied instance, so fields absent from the buffer keep the values
    /// the instance already had.
    /// </summary>
    public static Protocol.Kingdom Deserialize(byte[] buffer, Protocol.Kingdom instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// No property is reset before reading, so decoding into a reused instance merges: a stream
    /// carrying only KingdomLevel leaves KingdomNo, KingdomName and the rest as they were.
    /// </summary>
    public static Protocol.Kingdom Deserialize(global::System.IO.Stream stream, Protocol.Kingdom instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        // Each case is a complete key byte: 8 is field 1 as a varint (1<<3|0), 18 is field 2
        // length-delimited (2<<3|2), and 24 to 72 in steps of 8 are fields 3 to 9 as varints.
        switch (keyByte)
        {
          case 8:
            instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.KingdomName = ProtocolParser.ReadString(stream);
            continue;
          case 24:
            // The varint is read as 64 bits and cast to int, keeping the low 32 bits under default
            // unchecked arithmetic; a -1 written by Serialize as 0xFFFFFFFFFFFFFFFF comes back as
            // -1.
            instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 56:
            instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingdomLevel = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.RoundScore = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          // Any key not matched above, such as a known field sent with another wire type or a key
          // longer than one byte, is decoded in full and its value is skipped according to its
          // wire type.
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // Field number 0 is never valid in protocol buffers, so decoding stops here with an
            // exception instead of skipping.
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      return instance;
    }

    public static Protocol.Kingdom DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Kingdom instance)
    {
      // The limit is an absolute position. If the prefix is 20 and Position is 100 once the prefix
      // has been read, the limit is 120. Reading Position requires a stream that supports it, such
      // as a MemoryStream.
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Unlike the unbounded reader, running out of data before the limit is an error here, not
        // the normal end.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.KingdomName = ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 56:
            instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingdomLevel = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.RoundScore = (int)ProtocolParser.ReadUInt64(stream);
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

      // The loop stops once Position reaches or passes the limit. Passing it means the last value
      // ran over the declared length, for example a varint that starts at byte 119 of a 120 limit
      // and takes two bytes.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static Protocol.Kingdom DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Kingdom instance)
    {
      // Works like the length-delimited reader, but the byte count comes from the caller instead
      // of from a prefix.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.KingdomName = ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 56:
            instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingdomLevel = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.RoundScore = (int)ProtocolParser.ReadUInt64(stream);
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

    public static void Serialize(global::System.IO.Stream stream, Protocol.Kingdom instance)
    {
      // Borrows a scratch stream from ProtocolParser.Stack and pushes it back at the end; Kingdom
      // has no nested message, so the stream is never written here.
      var msField = ProtocolParser.Stack.Pop();
      // Scalar fields are written even when zero, so a default Kingdom with a null name still
      // encodes to 16 bytes: eight keys, each followed by a one-byte zero varint.
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
      // A null name writes nothing, and the reader then leaves KingdomName untouched; an empty
      // string still writes key 18 and a zero length.
      if (instance.KingdomName != null)
      {
        stream.WriteByte(18);
        ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingdomName));
      }
      stream.WriteByte(24);
      // Casting a negative int to ulong sign-extends it, so -1 takes ten varint bytes, while
      // values from 0 to 127 take one.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPattern);
      stream.WriteByte(32);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPatternColor);
      stream.WriteByte(40);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbol);
      stream.WriteByte(48);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbolColor);
      stream.WriteByte(56);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkBorder);
      stream.WriteByte(64);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomLevel);
      stream.WriteByte(72);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.RoundScore);
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// ToArray copies only the written bytes into a new array, not the MemoryStream's larger
    /// internal buffer.
    /// </summary>
    public static byte[] SerializeToBytes(Protocol.Kingdom instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// The body is encoded first because its length must be written ahead of it; the result is the
    /// layout DeserializeLengthDelimited reads back.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Kingdom instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
