/*
 * Reads and writes the chat sender record in protobuf wire format through SilentOrbit's
 * ProtocolParser. Every reading entry point ends in one of three loops that differ only in where
 * they stop: Deserialize reads to the end of the stream, DeserializeLengthDelimited first reads a
 * varint byte count, and DeserializeLength takes the count from the caller. Serialize writes the
 * fields in field order. SerializeLengthDelimited buffers that output so it can write the length
 * in front, which is the framing DeserializeLengthDelimited reads back.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MessageProtocol
{
	/// <summary>
	/// Sender of a chat message.
	/// </summary>
	[global::System.Serializable]
	public class User
	{
		public User() {}

		/// <summary>
		/// Field 1, a varint, is written even when it is zero, so a zero number still costs two
		/// bytes on the wire.
		/// </summary>
		public ulong UserNo { get; set; }
		/// <summary>
		/// Fields 2 and 3 are UTF-8 strings. A null value is left out when writing and stays null
		/// after reading into a new instance, while an empty string is written with length zero.
		/// </summary>
		public string Nick { get; set; }
		public string Id { get; set; }

		public static MessageProtocol.User Deserialize(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.User();
			Deserialize(stream, instance);
			return instance;
		}

		public static MessageProtocol.User DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.User();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static MessageProtocol.User DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new MessageProtocol.User();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// The byte-array overloads wrap the buffer in a MemoryStream and use the read-to-end loop,
		/// so the array must hold exactly one message. The overload that takes an instance fills an
		/// existing object instead of a new one.
		/// </summary>
		public static MessageProtocol.User Deserialize(byte[] buffer)
		{
			var instance = new MessageProtocol.User();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static MessageProtocol.User Deserialize(byte[] buffer, MessageProtocol.User instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads key bytes until ReadByte returns -1, so it uses up the rest of the stream. Each
		/// value overwrites its property, so a repeated field keeps its last value and a field that
		/// is absent keeps what the instance already held.
		/// </summary>
		public static MessageProtocol.User Deserialize(global::System.IO.Stream stream, MessageProtocol.User instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// Single-byte keys are (field << 3) | wire type: 8 is field 1 as a varint, and
					// 18 and 26 are fields 2 and 3 as length-delimited bytes.
					case 8:  //instance.UserNo
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.Nick
						instance.Nick = ProtocolParser.ReadString(stream);
						continue;
					case 26:  //instance.Id
						instance.Id = ProtocolParser.ReadString(stream);
						continue;
					default:
						// Any other byte begins a key this class does not handle. The full key is
						// read starting from that byte, field number 0 is rejected as corrupt
						// data, and otherwise SkipKey moves the stream past the value.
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

		public static MessageProtocol.User DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.User instance)
		{
			// The prefix is read before Position is taken, so the limit counts from the first byte
			// after it. A prefix of 7 read at offset 20 takes one byte, so Position becomes 21 and
			// the limit 28. The stream must report Position.
			long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Inside a known length, running out of data is an error and not the normal end.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:  //instance.UserNo
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.Nick
						instance.Nick = ProtocolParser.ReadString(stream);
						continue;
					case 26:  //instance.Id
						instance.Id = ProtocolParser.ReadString(stream);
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

			// A value that crosses the limit ends the loop with Position beyond it. This check
			// turns that into an error instead of accepting bytes that belong to whatever follows.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			return instance;
		}

		public static MessageProtocol.User DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.User instance)
		{
			// Same loop as the length-delimited form, but the byte count comes from the caller and
			// no prefix is read.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:  //instance.UserNo
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.Nick
						instance.Nick = ProtocolParser.ReadString(stream);
						continue;
					case 26:  //instance.Id
						instance.Id = ProtocolParser.ReadString(stream);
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

		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.User instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			//instance.UserNo
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, instance.UserNo);
			//instance.Nick
			if (instance.Nick != null)
			{
				stream.WriteByte(18);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
			}
			//instance.Id
			if (instance.Id != null)
			{
				stream.WriteByte(26);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Id));
			}
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(MessageProtocol.User instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.User instance)
		{
			// Serializes into a separate buffer first because the varint length has to come before
			// the bytes. With UserNo 0 and both strings null, the buffer is the two bytes 8, 0 and
			// the stream receives 2, 8, 0.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}
#pragma warning restore 1591, 0612, 3021
