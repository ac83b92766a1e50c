/*
 * Reads and writes ResponseData messages in protocol buffers wire format. Field 1 is a varint
 * packet type and field 2 is a nested Response message. The three stream readers share one field
 * loop and differ only in where they stop: at the end of the stream, at a varint length prefix
 * read from the stream, or at a byte count the caller gives. The byte-array and parameterless
 * overloads create the instance or wrap the buffer in a MemoryStream, then hand off to those
 * readers. Serialize stages the nested message in a pooled scratch stream from
 * ProtocolParser.Stack so that its length can be written before its bytes.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  [global::System.Serializable]
  public class ResponseData
  {
    public ResponseData() {}

    public PacketType Type { get; set; }
    public Response Data { get; set; }

    /// <summary>
    /// Reads until the stream ends, so the stream must hold only this message; when several
    /// messages share one stream, DeserializeLengthDelimited is the reader that stops at the
    /// message boundary.
    /// </summary>
    public static global::Protocol.ResponseData Deserialize(global::System.IO.Stream stream)
    {
      var instance = new global::Protocol.ResponseData();
      Deserialize(stream, instance);
      return instance;
    }

    public static global::Protocol.ResponseData DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new global::Protocol.ResponseData();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static global::Protocol.ResponseData DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new global::Protocol.ResponseData();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static global::Protocol.ResponseData Deserialize(byte[] buffer)
    {
      var instance = new global::Protocol.ResponseData();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Fills a caller-supplied instance, so fields absent from the buffer keep whatever the
    /// instance already held, except Type, which the stream overload resets to None.
    /// </summary>
    public static global::Protocol.ResponseData Deserialize(byte[] buffer, global::Protocol.ResponseData instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
 
    public static global::Protocol.ResponseData Deserialize(global::System.IO.Stream stream, global::Protocol.ResponseData instance)
    {
      // Type is reset so that a message omitting field 1 yields None rather than an earlier value;
      // Data is not reset, so an existing Data object is merged into below.
      instance.Type = PacketType.None;
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          // Key byte 8 is field 1 with wire type 0 (1 << 3 | 0), a varint cast straight to
          // PacketType; if the field appears again, the later value overwrites the earlier one.
          case 8:
            instance.Type = (global::Protocol.PacketType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Key byte 18 is field 2 with wire type 2 (2 << 3 | 2), a length-prefixed Response. An
          // existing Data object is filled in place rather than replaced, so a second occurrence
          // merges into the first.
          case 18:
            if (instance.Data == null)
              instance.Data = global::Protocol.Response.DeserializeLengthDelimited(stream);
            else
              global::Protocol.Response.DeserializeLengthDelimited(stream, instance.Data);
            continue;
          // Any other first byte goes to ReadKey, which may read further bytes for multi-byte
          // keys, and SkipKey then discards the value according to its wire type, so unknown
          // fields do not stop parsing. Field number 0 is not valid in protobuf, so it signals a
          // misaligned stream.
          default:
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      
      return instance;
    }

    public static global::Protocol.ResponseData DeserializeLengthDelimited(global::System.IO.Stream stream, global::Protocol.ResponseData instance)
    {
      instance.Type = PacketType.None;
      // The varint length counts only the bytes after the prefix, so adding Position after the
      // read gives the absolute end. For example, a prefix of 5 that leaves Position at 11 gives a
      // limit of 16. The stream must support Position.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Running out of data inside the declared length is an error here, unlike the plain
        // Deserialize loop, which treats end of stream as the normal end.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.Type = (global::Protocol.PacketType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            if (instance.Data == null)
              instance.Data = global::Protocol.Response.DeserializeLengthDelimited(stream);
            else
              global::Protocol.Response.DeserializeLengthDelimited(stream, instance.Data);
            continue;
          default:
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      // A field whose value crossed the limit leaves Position beyond it; this check turns that
      // into an error instead of silently consuming bytes of the next message.
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }

    public static global::Protocol.ResponseData DeserializeLength(global::System.IO.Stream stream, int length, global::Protocol.ResponseData instance)
    {
      instance.Type = PacketType.None;
      // Same as the length-delimited reader, except that the caller already knows the length, so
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
            instance.Type = (global::Protocol.PacketType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            if (instance.Data == null)
              instance.Data = global::Protocol.Response.DeserializeLengthDelimited(stream);
            else
              global::Protocol.Response.DeserializeLengthDelimited(stream, instance.Data);
            continue;
          default:
            global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }

      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }

    public static void Serialize(global::System.IO.Stream stream, global::Protocol.ResponseData instance)
    {
      // The pooled MemoryStream holds the serialized Response so that its length is known before
      // it is written out; the stream is pushed back onto the stack at the end for reuse.
      var msField_Data = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // Type is always written, even when it is None, whereas Data is written only when it is
      // non-null.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Type);
      if(instance.Data != null)
      {
        stream.WriteByte(18);
        // SetLength(0) clears leftover bytes from an earlier use of the pooled stream. GetBuffer
        // returns the internal array, which can be longer than the data, so only length bytes are
        // copied.
        msField_Data.SetLength(0);
        global::Protocol.Response.Serialize(msField_Data, instance.Data);
        uint length = (uint)msField_Data.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField_Data.GetBuffer(), 0, (int)length);
      }
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_Data);
    }

    public static byte[] SerializeToBytes(global::Protocol.ResponseData instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Protocol.ResponseData instance)
    {
      // The message is serialized into a temporary array first because the varint length prefix
      // must come before the message bytes.
      byte[] buffer = global::Protocol.ResponseData.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }

}
#pragma warning restore 1591, 0612, 3021
