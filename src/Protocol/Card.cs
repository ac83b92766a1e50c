/*
 * Reads and writes one deck card in protobuf wire format with SilentOrbit's ProtocolParser, using
 * fields 1 to 5. Reading runs through three loops that differ only in where they stop: the end of
 * the stream, a varint length prefix read first, or a byte count from the caller. The convenience
 * overloads create a Card or wrap a byte array and then call those loops. Serialize writes all
 * five fields unconditionally, and SerializeLengthDelimited puts the output's length in front of
 * it, which is the framing DeserializeLengthDelimited reads back.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// One card of a player's deck; all five fields are varints.
  /// </summary>
  [global::System.Serializable]
  public class Card
  {
    public Card() {}

    /// <summary>
    /// CardNo is the only unsigned 64-bit field. The four int properties travel as 64-bit varints
    /// and are cast back to int when read.
    /// </summary>
    public ulong CardNo { get; set; }
    public int TableNo { get; set; }
    public int BaseTableNo { get; set; }
    public int Level { get; set; }
    public int Qty { get; set; }

    public static Protocol.Card Deserialize(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Card();
      Deserialize(stream, instance);
      return instance;
    }

    public static Protocol.Card DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new Protocol.Card();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static Protocol.Card DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new Protocol.Card();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// The buffer is wrapped in a MemoryStream and read to its end, so it must hold exactly one
    /// card.
    /// </summary>
    public static Protocol.Card Deserialize(byte[] buffer)
    {
      var instance = new Protocol.Card();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static Protocol.Card Deserialize(byte[] buffer, Protocol.Card instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Stops only at the end of the stream, so any further data after this card would be read into
    /// the same instance. A later occurrence of a field overwrites an earlier one, and absent
    /// fields keep the instance's current values.
    /// </summary>
    public static Protocol.Card Deserialize(global::System.IO.Stream stream, Protocol.Card instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          // Keys are (field << 3) | 0: 8, 16, 24, 32 and 40 are fields 1 to 5 with the varint wire
          // type.
          case 8:
            instance.CardNo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            // The cast keeps the low 32 bits. A negative value sent as a ten-byte varint, such as
            // -1 as 0xFFFFFFFFFFFFFFFF, comes back as -1, while a value beyond int range wraps
            // around instead of failing.
            instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Level = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.Qty = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // An unhandled key byte is read as a full key. Field number 0 is rejected as corrupt,
            // and any other field is passed to SkipKey.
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

    public static Protocol.Card DeserializeLengthDelimited(global::System.IO.Stream stream, Protocol.Card instance)
    {
      // The prefix is read before Position is taken, so the limit counts from the first byte after
      // it. A ten-byte card behind a one-byte prefix at offset 0 gives a limit of 11.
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
            instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Level = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.Qty = (int)ProtocolParser.ReadUInt64(stream);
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

      // A value that runs past the limit leaves Position beyond it, and this turns the overlap
      // into an error.
      if (stream.Position != limit)
        throw new ProtocolBufferException("Read past max limit");

      return instance;
    }

    public static Protocol.Card DeserializeLength(global::System.IO.Stream stream, int length, Protocol.Card instance)
    {
      // Same loop as the length-delimited form, but the caller supplies the byte count and no
      // prefix is read.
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
            instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Level = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.Qty = (int)ProtocolParser.ReadUInt64(stream);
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

    public static void Serialize(global::System.IO.Stream stream, Protocol.Card instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      // Every field is written even when it is zero, so a default Card encodes to ten bytes: each
      // of the five keys followed by a single 0 byte.
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, instance.CardNo);
      stream.WriteByte(16);
      // Casting an int to ulong sign-extends, so a negative value becomes a ten-byte varint that
      // the (int) cast on reading turns back into the same number.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
      stream.WriteByte(24);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.BaseTableNo);
      stream.WriteByte(32);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
      stream.WriteByte(40);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Qty);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(Protocol.Card instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, Protocol.Card instance)
    {
      // Buffers first because the prefix needs the length. A default Card writes the prefix 10 and
      // then its ten bytes, eleven bytes in all.
      byte[] buffer = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
#pragma warning restore 1591, 0612, 3021
