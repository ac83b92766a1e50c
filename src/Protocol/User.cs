/*
 * Reads and writes User messages in protocol buffers wire format: twelve fields covering two ids,
 * a nick, numeric stats, repeated Card and Unit messages, and two enums. The three stream readers
 * share one field switch and differ only in how they find the end: the end of the stream, a varint
 * length prefix, or a length the caller supplies. The convenience overloads create the instance or
 * wrap a byte array and delegate to those readers. Readers merge into the instance they are given
 * and append to its lists. Serialize writes fields in ascending field-number order and uses a
 * pooled scratch stream to length-prefix each nested Card and Unit.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  [global::System.Serializable]
  public class User
  {
    public User() {}

    public ulong UserNo { get; set; }
    public string Nick { get; set; }
    public int Level { get; set; }
    public int Tier { get; set; }
    public int LadderPoint { get; set; }
    /// <summary>
    /// Cards is field 6 and PlacementUnits is field 9, both repeated; every reader creates them
    /// when they are null, so after any deserialize they are non-null even if the message carried
    /// no entries.
    /// </summary>
    public global::System.Collections.Generic.List<global::Protocol.Card> Cards { get; set; }

    public int Location { get; set; }
    public int Emoticon { get; set; }
    public global::System.Collections.Generic.List<global::Protocol.Unit> PlacementUnits { get; set; }

    public ulong KingdomNo { get; set; }
    public UserType UserType { get; set; }
    public TeamDirection Team { get; set; }

    public static global::Protocol.User Deserialize(global::System.IO.Stream stream)
    {
      var instance = new global::Protocol.User();
      Deserialize(stream, instance);
      return instance;
    }

    public static global::Protocol.User DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new global::Protocol.User();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static global::Protocol.User DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new global::Protocol.User();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static global::Protocol.User Deserialize(byte[] buffer)
    {
      var instance = new global::Protocol.User();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// The given instance is not cleared: scalar fields absent from the buffer keep their earlier
    /// values, and Cards and PlacementUnits gain entries on top of any existing ones.
    /// </summary>
    public static global::Protocol.User Deserialize(byte[] buffer, global::Protocol.User instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
 
    public static global::Protocol.User Deserialize(global::System.IO.Stream stream, global::Protocol.User instance)
    {
      // Lists are created only when missing; existing lists are kept and appended to, so reusing
      // an instance without clearing them accumulates entries from each message read.
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<global::Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<global::Protocol.Unit>();
      // Only the two enum fields are reset to their NONE values; the other scalars are left
      // untouched when the message omits them.
      instance.UserType = global::Protocol.UserType.NONE_UT;
      instance.Team = global::Protocol.TeamDirection.NONE_TD;
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        // Each case label is a single-byte key, field number << 3 | wire type. Wire type 0
        // (varint) covers 8, 24, 32, 40, 56, 64, 80, 88 and 96, which are fields 1, 3–5, 7, 8 and
        // 10–12. Wire type 2 (length-delimited) covers 18, 50 and 74, which are fields 2, 6 and 9.
        switch (keyByte)
        {
          case 8:
            instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            // The int fields travel as 64-bit varints, and the cast back to int keeps the low 32
            // bits, so a negative value survives the round trip. For example, -1 is written as
            // (ulong)-1, a ten-byte varint, and this cast turns it back into -1.
            instance.Level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Tier = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.LadderPoint = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            // Each occurrence of key 50 is one Card with its own length prefix, and the list keeps
            // the order in which Cards appear in the stream.
            instance.Cards.Add(global::Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 56:
            instance.Location = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.Emoticon = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 74:
            instance.PlacementUnits.Add(global::Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 80:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.UserType = (global::Protocol.UserType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.Team = (global::Protocol.TeamDirection)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Unknown keys, including multi-byte keys for field numbers above 15, are decoded by
          // ReadKey and skipped according to their wire type; field 0 is rejected as a sign of a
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

    public static global::Protocol.User DeserializeLengthDelimited(global::System.IO.Stream stream, global::Protocol.User instance)
    {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<global::Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<global::Protocol.Unit>();
      instance.UserType = global::Protocol.UserType.NONE_UT;
      instance.Team = global::Protocol.TeamDirection.NONE_TD;
      // The limit is absolute: the varint length plus the Position after reading it. The loop
      // stops there, which leaves the next message in a shared stream unread.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream) + stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Reaching the end of the stream before the limit means the message is truncated, which
        // raises an error.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Tier = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.LadderPoint = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.Cards.Add(global::Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 56:
            instance.Location = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.Emoticon = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 74:
            instance.PlacementUnits.Add(global::Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 80:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.UserType = (global::Protocol.UserType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.Team = (global::Protocol.TeamDirection)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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

      // A Position past the limit means the last field overran the declared length.
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }

    public static global::Protocol.User DeserializeLength(global::System.IO.Stream stream, int length, global::Protocol.User instance)
    {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<global::Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<global::Protocol.Unit>();
      instance.UserType = global::Protocol.UserType.NONE_UT;
      instance.Team = global::Protocol.TeamDirection.NONE_TD;
      // The caller supplies the length, so no prefix is read; otherwise this matches the
      // length-delimited reader, including its end-of-stream and overrun checks.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Tier = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.LadderPoint = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.Cards.Add(global::Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 56:
            instance.Location = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.Emoticon = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 74:
            instance.PlacementUnits.Add(global::Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 80:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.UserType = (global::Protocol.UserType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.Team = (global::Protocol.TeamDirection)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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

    public static void Serialize(global::System.IO.Stream stream, global::Protocol.User instance)
    {
      // One pooled scratch stream serves both repeated fields; each element clears it before use,
      // and it goes back to ProtocolParser.Stack at the end.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // UserNo and every other numeric field are written even when zero; only Nick, Cards and
      // PlacementUnits are skipped, and only when they are null.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.UserNo);
      if(instance.Nick != null)
      {
        stream.WriteByte(18);
        // Nick is encoded as UTF-8 and written by WriteBytes, the counterpart of ReadString on the
        // read side. A null Nick writes nothing, so a reader leaves the target's Nick as it was.
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
      }
      stream.WriteByte(24);
      // Casting an int to ulong sign-extends negative values, which the int casts in the readers
      // undo.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
      stream.WriteByte(32);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Tier);
      stream.WriteByte(40);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.LadderPoint);
      if(instance.Cards != null)
      {
        foreach(var i in instance.Cards)
        {
          // Each Card is serialized into the scratch stream first so that its byte length can be
          // written as a varint ahead of it. GetBuffer may be longer than the data, so only length
          // bytes are copied.
          stream.WriteByte(50);
          msField.SetLength(0);
          global::Protocol.Card.Serialize(msField, i);
          uint length = (uint)msField.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
      }
      stream.WriteByte(56);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Location);
      stream.WriteByte(64);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Emoticon);
      if(instance.PlacementUnits != null)
      {
        foreach(var i in instance.PlacementUnits)
        {
          // Same framing as Cards, under key 74 (field 9).
          stream.WriteByte(74);
          msField.SetLength(0);
          global::Protocol.Unit.Serialize(msField, i);
          uint length = (uint)msField.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
      }
      stream.WriteByte(80);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomNo);
      stream.WriteByte(88);
      // Enums are written as their numeric value, and the readers cast the varint straight back,
      // so values with no named member still round-trip.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.UserType);
      stream.WriteByte(96);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Team);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Serializes into a fresh MemoryStream and returns a copy of exactly the bytes written.
    /// </summary>
    public static byte[] SerializeToBytes(global::Protocol.User instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Protocol.User instance)
    {
      // The whole message is built into an array first so that its length can be written as the
      // varint prefix that DeserializeLengthDelimited reads back.
      byte[] buffer = global::Protocol.User.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }

}
#pragma warning restore 1591, 0612, 3021
