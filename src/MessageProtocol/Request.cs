/*
 * Encodes and decodes the chat request envelope: a PacketType varint plus up to three optional
 * length-delimited sub-messages, Latency, Join and Chatting. The outer readers set PacketType to
 * latency, then dispatch on key bytes. Each sub-message goes to that class's
 * DeserializeLengthDelimited, which builds a new object or fills the one already present. Join and
 * Chatting embed GroupInfo and User in the same way. On output, each sub-message is serialized
 * into a scratch MemoryStream from ProtocolParser.Stack so that its length can precede its bytes.
 * PacketType is read and written on its own, separately from whichever sub-messages are set.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MessageProtocol
{
	/// <summary>
	/// Chat client request: PacketType (latency, join or chatting) and the matching *Field,
	/// numbered as in Response.
	/// </summary>
	[global::System.Serializable]
	public class Request
	{
		public Request() {}

		/// <summary>
		/// Field 1, tag 8, a varint.
		/// </summary>
		public MessageProtocol.PacketType PacketType { get; set; }
		/// <summary>
		/// Field 2, tag 18 = 2 &lt;&lt; 3 | 2. Like the other two sub-message fields, it is written
		/// only when non-null.
		/// </summary>
		public MessageProtocol.Request.Latency LatencyField { get; set; }
		/// <summary>
		/// Field 3, tag 26 = 3 &lt;&lt; 3 | 2.
		/// </summary>
		public MessageProtocol.Request.Join JoinField { get; set; }
		/// <summary>
		/// Field 4, tag 34 = 4 &lt;&lt; 3 | 2.
		/// </summary>
		public MessageProtocol.Request.Chatting ChattingField { get; set; }

		/// <summary>
		/// The join request body: a nested GroupInfo as field 1 and a bool as field 2.
		/// </summary>
		[global::System.Serializable]
		public class Join
		{
			public Join() {}

			/// <summary>
			/// Tag 10 = 1 &lt;&lt; 3 | 2. The GroupInfo is length-delimited and omitted when null.
			/// </summary>
			public MessageProtocol.GroupInfo JoinGroup { get; set; }
			/// <summary>
			/// Tag 16, a varint bool that is written on every serialization.
			/// </summary>
			public bool ChannelAutoAssign { get; set; }

			public static MessageProtocol.Request.Join Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Request.Join();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Request.Join DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Request.Join();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Request.Join DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Request.Join();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			/// <summary>
			/// The buffer must hold exactly one Join without a length prefix, since it is read to
			/// the end.
			/// </summary>
			public static MessageProtocol.Request.Join Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Request.Join();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Request.Join Deserialize(byte[] buffer, MessageProtocol.Request.Join instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads until end of stream. Fields missing from the input keep the values the
			/// instance already holds.
			/// </summary>
			public static MessageProtocol.Request.Join Deserialize(global::System.IO.Stream stream, MessageProtocol.Request.Join instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 10:  //instance.JoinGroup
							// When JoinGroup already exists, GroupInfo's reader fills it in place
							// instead of replacing it. A second tag-10 entry therefore resets that
							// object's Target and overwrites its No if present.
							if (instance.JoinGroup == null)
								instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
							continue;
						case 16:  //instance.ChannelAutoAssign
							instance.ChannelAutoAssign = ProtocolParser.ReadBool(stream);
							continue;
						default:
							// Any other byte begins a key that ReadKey completes. Field 0 aborts
							// with an exception, and other unknown fields are skipped so that
							// newer senders stay readable.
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

			public static MessageProtocol.Request.Join DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request.Join instance)
			{
				// Reading the prefix first makes the limit start after it. For example, prefix 6
				// read at position 0 gives Position 1 and limit 7.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					// A truncated body, which ends before the promised length, is an error here.
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 10:  //instance.JoinGroup
							if (instance.JoinGroup == null)
								instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
							continue;
						case 16:  //instance.ChannelAutoAssign
							instance.ChannelAutoAssign = ProtocolParser.ReadBool(stream);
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

				// Set off when the nested GroupInfo or a skipped field runs past the Join's own
				// boundary.
				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Request.Join DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Request.Join instance)
			{
				// The caller gives the length and nothing is read as a prefix. The bounds checks
				// are the same as the delimited reader.
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 10:  //instance.JoinGroup
							if (instance.JoinGroup == null)
								instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
							continue;
						case 16:  //instance.ChannelAutoAssign
							instance.ChannelAutoAssign = ProtocolParser.ReadBool(stream);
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

			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Request.Join instance)
			{
				// The scratch stream holds the GroupInfo bytes until their length is known. It is
				// pushed back to ProtocolParser.Stack at the end.
				var msField = ProtocolParser.Stack.Pop();
				//instance.JoinGroup
				if (instance.JoinGroup != null)
				{
					stream.WriteByte(10);
					// The scratch stream may still hold bytes from its last user, so it is emptied
					// before use.
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.JoinGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					// Only the first length bytes of the internal buffer belong to this GroupInfo.
					// For example, a 4-byte group writes 10, 4 and then the 4 bytes.
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.ChannelAutoAssign
				stream.WriteByte(16);
				// The bool is written even when false, so a Join with a null JoinGroup still
				// produces a tag-16 field.
				ProtocolParser.WriteBool(stream, instance.ChannelAutoAssign);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Request.Join instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					// ToArray returns just the written bytes.
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request.Join instance)
			{
				// The body is encoded completely first, because the varint length must come before
				// it.
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// The chat message body. Its tags point to fields 2, 6 and 7: ReceiveGroup uses tag 18,
		/// Sender uses 50 = 6 &lt;&lt; 3 | 2, and Message uses 58 = 7 &lt;&lt; 3 | 2.
		/// </summary>
		[global::System.Serializable]
		public class Chatting
		{
			public Chatting() {}

			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			/// <summary>
			/// Read with User.DeserializeLengthDelimited and written with User.Serialize, as a
			/// length-delimited nested message.
			/// </summary>
			public MessageProtocol.User Sender { get; set; }
			/// <summary>
			/// A UTF-8 string, left out of the output when null.
			/// </summary>
			public string Message { get; set; }

			public static MessageProtocol.Request.Chatting Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Request.Chatting();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Request.Chatting DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Request.Chatting();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Request.Chatting DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Request.Chatting();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Request.Chatting Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Request.Chatting();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Request.Chatting Deserialize(byte[] buffer, MessageProtocol.Request.Chatting instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads to end of stream. Missing fields keep their prior values on a reused instance.
			/// </summary>
			public static MessageProtocol.Request.Chatting Deserialize(global::System.IO.Stream stream, MessageProtocol.Request.Chatting instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							// An existing ReceiveGroup is refilled in place rather than replaced,
							// which resets its Target as part of GroupInfo's reader.
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 50:  //instance.Sender
							// The same merge rule applies to Sender: a present User object is
							// filled by User's reader instead of being swapped out.
							if (instance.Sender == null)
								instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
							continue;
						case 58:  //instance.Message
							// Strings are not merged: a later tag-58 entry replaces the earlier
							// message text.
							instance.Message = ProtocolParser.ReadString(stream);
							continue;
						default:
							// Unmatched bytes begin a longer key. Field 0 raises an exception, and
							// other fields are skipped by wire type.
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

			public static MessageProtocol.Request.Chatting DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request.Chatting instance)
			{
				// The limit counts from just after the prefix because ReadUInt32 runs before
				// Position is read.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					// The stream ended inside the promised length, so the input is incomplete.
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 50:  //instance.Sender
							if (instance.Sender == null)
								instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
							continue;
						case 58:  //instance.Message
							instance.Message = ProtocolParser.ReadString(stream);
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

				// The nested group, the user or the text overran the declared length.
				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Request.Chatting DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Request.Chatting instance)
			{
				// The length is supplied by the caller, with no prefix. Truncation and overrun are
				// handled as in the delimited reader.
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 50:  //instance.Sender
							if (instance.Sender == null)
								instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
							continue;
						case 58:  //instance.Message
							instance.Message = ProtocolParser.ReadString(stream);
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

			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Request.Chatting instance)
			{
				// One scratch stream carries both nested messages in turn. It is returned to
				// ProtocolParser.Stack after the text is written.
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup != null)
				{
					stream.WriteByte(18);
					// Cleared before ReceiveGroup is encoded into it.
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					// The internal buffer can be longer than the content, so only length bytes are
					// copied. A 5-byte group gives 18, 5 and the 5 bytes.
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.Sender
				if (instance.Sender != null)
				{
					stream.WriteByte(50);
					// Cleared again so the Sender length does not include the ReceiveGroup bytes
					// written just before.
					msField.SetLength(0);
					MessageProtocol.User.Serialize(msField, instance.Sender);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					// Sender's bytes follow tag 50 and their own varint length.
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.Message
				if (instance.Message != null)
				{
					stream.WriteByte(58);
					// WriteBytes writes the UTF-8 byte count and then the bytes. A two-byte text
					// gives 58, 2 and the two bytes.
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
				}
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Request.Chatting instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					// Only the written bytes are copied out.
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request.Chatting instance)
			{
				// The length prefix is written first, then the encoded body.
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// The latency probe body, with one varint field, SendTime (field 1, tag 8).
		/// </summary>
		[global::System.Serializable]
		public class Latency
		{
			public Latency() {}

			/// <summary>
			/// A long written through a (ulong) cast and read back through a (long) cast, so
			/// negative values survive as ten-byte varints.
			/// </summary>
			public long SendTime { get; set; }

			public static MessageProtocol.Request.Latency Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Request.Latency();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Request.Latency DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Request.Latency();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Request.Latency DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Request.Latency();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Request.Latency Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Request.Latency();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Request.Latency Deserialize(byte[] buffer, MessageProtocol.Request.Latency instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads to end of stream. If tag 8 is absent, SendTime keeps its earlier value.
			/// </summary>
			public static MessageProtocol.Request.Latency Deserialize(global::System.IO.Stream stream, MessageProtocol.Request.Latency instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:  //instance.SendTime
							// An unchecked cast, so any 64-bit pattern maps back to the same long.
							instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							// Other bytes start a full key. Field 0 throws, and the rest are
							// skipped.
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

			public static MessageProtocol.Request.Latency DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request.Latency instance)
			{
				// The prefix is consumed before Position is sampled, so the limit points just past
				// the body.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:  //instance.SendTime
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

				// The one field, or a skipped one, ran beyond the declared length.
				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Request.Latency DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Request.Latency instance)
			{
				// The caller sets the length and no prefix is read.
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:  //instance.SendTime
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

			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Request.Latency instance)
			{
				// SendTime is always written. SendTime = 0 encodes as 8, 0.
				var msField = ProtocolParser.Stack.Pop();
				//instance.SendTime
				stream.WriteByte(8);
				// A negative time produces a ten-byte varint after the ulong cast.
				ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Request.Latency instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					// Copies out just the written bytes.
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request.Latency instance)
			{
				// The body is built first so that its length can lead it.
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		public static MessageProtocol.Request Deserialize(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.Request();
			Deserialize(stream, instance);
			return instance;
		}

		public static MessageProtocol.Request DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.Request();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static MessageProtocol.Request DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new MessageProtocol.Request();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static MessageProtocol.Request Deserialize(byte[] buffer)
		{
			var instance = new MessageProtocol.Request();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static MessageProtocol.Request Deserialize(byte[] buffer, MessageProtocol.Request instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// The main reader consumes the stream to its end, so the stream should carry one
		/// unprefixed Request.
		/// </summary>
		public static MessageProtocol.Request Deserialize(global::System.IO.Stream stream, MessageProtocol.Request instance)
		{
			// Reset first so a request without field 1 reads as latency. The three sub-message
			// fields are not cleared, so on a reused instance they keep earlier objects unless the
			// input supplies them.
			instance.PacketType = MessageProtocol.PacketType.latency;
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					case 8:  //instance.PacketType
						// The enum cast accepts any number, so values outside the named members
						// are stored unchanged.
						instance.PacketType = (MessageProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.LatencyField
						// A present LatencyField is filled in place by Latency's reader instead of
						// being replaced by a new object.
						if (instance.LatencyField == null)
							instance.LatencyField = MessageProtocol.Request.Latency.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
						continue;
					case 26:  //instance.JoinField
						// Same merge rule for JoinField: an existing Join is updated, and its
						// nested GroupInfo is merged in turn.
						if (instance.JoinField == null)
							instance.JoinField = MessageProtocol.Request.Join.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
						continue;
					case 34:  //instance.ChattingField
						// An existing Chatting is updated in place, including its ReceiveGroup and
						// Sender objects.
						if (instance.ChattingField == null)
							instance.ChattingField = MessageProtocol.Request.Chatting.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
						continue;
					default:
						// Any unmatched byte begins a multi-byte key. Field 0 throws, and other
						// fields are skipped by wire type.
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

		public static MessageProtocol.Request DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request instance)
		{
			instance.PacketType = MessageProtocol.PacketType.latency;
			// ReadUInt32 consumes the prefix before Position is read, so the limit is the end of
			// the body. For example, prefix 12 at position 0 gives limit 13. The stream must
			// report Position.
			long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Ending before the limit means the body was cut short.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:  //instance.PacketType
						instance.PacketType = (MessageProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.LatencyField
						if (instance.LatencyField == null)
							instance.LatencyField = MessageProtocol.Request.Latency.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
						continue;
					case 26:  //instance.JoinField
						if (instance.JoinField == null)
							instance.JoinField = MessageProtocol.Request.Join.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
						continue;
					case 34:  //instance.ChattingField
						if (instance.ChattingField == null)
							instance.ChattingField = MessageProtocol.Request.Chatting.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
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

			// A sub-message or skipped field that overran the body length is reported here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			return instance;
		}

		public static MessageProtocol.Request DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Request instance)
		{
			instance.PacketType = MessageProtocol.PacketType.latency;
			// The length comes from the caller and nothing is read as a prefix. Truncation and
			// overrun are treated as in the delimited reader.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:  //instance.PacketType
						instance.PacketType = (MessageProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.LatencyField
						if (instance.LatencyField == null)
							instance.LatencyField = MessageProtocol.Request.Latency.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
						continue;
					case 26:  //instance.JoinField
						if (instance.JoinField == null)
							instance.JoinField = MessageProtocol.Request.Join.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
						continue;
					case 34:  //instance.ChattingField
						if (instance.ChattingField == null)
							instance.ChattingField = MessageProtocol.Request.Chatting.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Request.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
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

		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Request instance)
		{
			// One scratch stream is reused for all three sub-messages and pushed back to
			// ProtocolParser.Stack after the last.
			var msField = ProtocolParser.Stack.Pop();
			//instance.PacketType
			stream.WriteByte(8);
			// PacketType is always written, so even a bare latency request encodes as bytes 8, 0.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
			//instance.LatencyField
			if (instance.LatencyField != null)
			{
				stream.WriteByte(18);
				// Emptied so the Latency length covers only its own bytes.
				msField.SetLength(0);
				MessageProtocol.Request.Latency.Serialize(msField, instance.LatencyField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// Only the first length bytes of the internal buffer are valid. A Latency with
				// SendTime 1 is 2 bytes, giving 18, 2, 8, 1.
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.JoinField
			if (instance.JoinField != null)
			{
				stream.WriteByte(26);
				// Emptied again before Join is encoded, since Latency may have left bytes in it.
				msField.SetLength(0);
				MessageProtocol.Request.Join.Serialize(msField, instance.JoinField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// Join's bytes follow tag 26 and their own length.
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.ChattingField
			if (instance.ChattingField != null)
			{
				stream.WriteByte(34);
				// Cleared before Chatting so that earlier sub-message bytes are not counted.
				msField.SetLength(0);
				MessageProtocol.Request.Chatting.Serialize(msField, instance.ChattingField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// Chatting's bytes follow tag 34 and their varint length.
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(MessageProtocol.Request instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray trims the result to the bytes actually written.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Request instance)
		{
			// Encodes the whole request first so that its varint length can be written ahead of
			// it, which is the form DeserializeLengthDelimited reads back.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}
#pragma warning restore 1591, 0612, 3021
