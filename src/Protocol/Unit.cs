/*
 * Reads and writes a Unit as a protocol buffer message of five varint fields, numbered 1 to 5 in
 * the order the properties are declared. Each Deserialize overload that makes a new Unit builds an
 * empty instance and passes it to the overload that fills a given one, and the byte-array
 * overloads wrap the buffer in a MemoryStream. The three filling loops differ only in where they
 * stop: at the end of the stream, at a varint length prefix read first, or at a length the caller
 * gives. Serialize writes every field, and the byte-array and length-delimited writers build on
 * it.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// One unit on the field; SummonType carries a QUADABEX.UnitSummonType value.
  /// </summary>
  [global::System.Serializable]
  public class Unit
  {
    public Unit() {}

    /// <summary>
    /// Field 1 on the wire; the four int properties that follow are fields 2 to 5, each sent as a
    /// varint.
    /// </summary>
    public ulong UnitSeq { get; set; }
    public int TableNo { get; set; }
    public int Level { get; set; }
    public int SummonType { get; set; }
    public int UnitLinkStat { get; set; }

    public static Protocol.Unit Deserialize(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Unit();
      Deserialize(stream, instance);
      return instance;
    }

    public static Protocol.Unit DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Unit();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static Protocol.Unit DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new Protocol.Unit();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static Protocol.Unit Deserialize(byte[] buffer)
    {
      var instance = new Protocol.Unit();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static Protocol.Unit Deserialize(byte[] buffer, Protocol.Unit instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Fills the given instance from the current position to the end of the stream, so the stream
    /// must hold this one message and nothing after it. Fields read overwrite what the instance
    /// held, fields absent keep their values, and a field that appears twice keeps the last value
    /// read.
    /// </summary>
    public static Protocol.Unit Deserialize(global::System.IO.Stream stream, Protocol.Unit instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        // Each known key is one byte: the field number shifted left by three, with wire type 0
        // (varint) in the low bits. For example, 24 is field 3, Level. Any other byte goes to
        // default.
        switch (keyByte)
        {
          case 8:
            instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            // The varint is read as 64 bits and cast to int, which keeps the low 32 bits, so a
            // negative int that Serialize wrote as a ten-byte varint, such as -1, comes back as
            // the same value.
            instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Level = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.UnitLinkStat = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // Unknown fields, or known fields with another wire type, are parsed as a full key and
            // skipped, so a message with extra fields still reads. Field number 0 is not valid in
            // protocol buffers.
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
    /// The prefix is read before Position is taken, since C# evaluates the operands left to right.
    /// For example, prefix 10 read from position 0 leaves Position at 1, so limit is 11. The stream
    /// must support Position.
    /// </summary>
    public static Protocol.Unit DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Unit instance)
    {
      long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Running out of data inside the limit is an error here, whereas the unbounded read simply
        // ends.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Level = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.UnitLinkStat = (int)ProtocolParser.ReadUInt64(stream);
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

      // A value or skipped field that runs over the end leaves Position beyond limit, and this
      // catches it once the loop exits.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    /// <summary>
    /// Works like the length-delimited read, but the caller supplies the length, so no prefix is
    /// consumed and limit counts from the current position.
    /// </summary>
    public static Protocol.Unit DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Unit instance)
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
            instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Level = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.UnitLinkStat = (int)ProtocolParser.ReadUInt64(stream);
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
    /// Writes all five fields every time, zeros included, each as its one-byte key and a varint.
    /// The ints are widened to ulong, so a negative value sign-extends and takes ten bytes.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, Protocol.Unit instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, instance.UnitSeq);
      stream.WriteByte(16);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
      stream.WriteByte(24);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
      stream.WriteByte(32);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.SummonType);
      stream.WriteByte(40);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.UnitLinkStat);
      ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Serializes into a fresh MemoryStream and returns its contents.
    /// </summary>
    public static byte[] SerializeToBytes(Protocol.Unit instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// The message is built in memory first because its length must be written before it. Example:
    /// UnitSeq 1 with the other fields 0 gives 10 bytes (five keys and five one-byte values), so
    /// the single byte 10 is written, then those 10 bytes.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Unit instance)
    {
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
