/*
 * Converts the chat server's Response envelope and its payload classes to and from protocol buffer
 * wire bytes, using the ProtocolParser helpers from SilentOrbit.ProtocolBuffers. Decoding reads
 * one key at a time. Keys that fit in one byte are matched as raw byte values, longer keys go
 * through ProtocolParser.ReadKey, unknown fields are skipped by wire type, and field 0 throws.
 * Each Deserialize variant merges into an instance: repeated scalars overwrite, nested messages
 * merge and lists append. Encoding writes fields in ascending field order and stages each nested
 * message in a scratch stream popped from ProtocolParser.Stack, so that its length can be written
 * before its body; the stream is pushed back afterwards. Join holds whole Response envelopes, so
 * envelope encoding and decoding recurse through it.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MessageProtocol
{
	/// <summary>
	/// Chat server message: PacketType and the *Field for that packet kind (field number = PacketType
	/// value + 2). NoticeField is repeated. Join carries earlier messages as nested Responses.
	/// The other halves of KingdomLeave and KingdomMasterDelegation, and KingdomBanish and
	/// KingdomMemberPromote, are in Response.cs.
	/// </summary>
	[global::System.Serializable]
	public partial class Response
	{
		public Response() {}

		/// <summary>
		/// Field 1, varint, key byte 8. Each envelope Deserialize overload sets this to
		/// PacketType.latency before reading. A message without field 1 therefore decodes as
		/// latency, even into an instance that held another type. Serialize writes it
		/// unconditionally, the default value included.
		/// </summary>
		public MessageProtocol.PacketType PacketType { get; set; }
		/// <summary>
		/// Fields 2 to 15, from LatencyField through KingdomBanishField, each have a
		/// length-delimited key of one byte, computed as field &lt;&lt; 3 | 2: field 2 gives 18 and
		/// field 15 gives 122. Encoding and decoding handle each of these properties on its own.
		/// More than one can be set at once, and none is checked against PacketType.
		/// </summary>
		public MessageProtocol.Response.Latency LatencyField { get; set; }
		/// <summary>
		/// Field 3, key 26. A Join holds lists of whole Response envelopes, so decoding an envelope
		/// that carries a Join goes back into the envelope decoder once for every record in it.
		/// </summary>
		public MessageProtocol.Response.Join JoinField { get; set; }
		public MessageProtocol.Response.Chatting ChattingField { get; set; }
		public MessageProtocol.Response.IndividualDonationUpdate IndividualDonationUpdateField { get; set; }
		public MessageProtocol.Response.Login LoginField { get; set; }
		public MessageProtocol.Response.Logout LogoutField { get; set; }
		public MessageProtocol.Response.KingdomJoin KingdomJoinField { get; set; }
		public MessageProtocol.Response.KingdomLeave KingdomLeaveField { get; set; }
		public MessageProtocol.Response.KingdomMemberPromote KingdomMemberPromoteField { get; set; }
		public MessageProtocol.Response.KingdomMemberDemote KingdomMemberDemoteField { get; set; }
		public MessageProtocol.Response.KingdomJoinAccept KingdomJoinAcceptField { get; set; }
		public MessageProtocol.Response.KingdomJoinReject KingdomJoinRejectField { get; set; }
		public MessageProtocol.Response.KingdomMasterDelegation KingdomMasterDelegationField { get; set; }
		public MessageProtocol.Response.KingdomBanish KingdomBanishField { get; set; }
		/// <summary>
		/// Field 16, repeated. Its key, 16 &lt;&lt; 3 | 2 = 130, no longer fits in seven bits, so
		/// it travels as the two bytes 130, 1 and is decoded through ReadKey. Every envelope
		/// Deserialize overload creates the list when it is null and then appends. Decoding into an
		/// instance that already has notices keeps the old entries ahead of the new ones.
		/// </summary>
		public global::System.Collections.Generic.List<MessageProtocol.Response.Notice> NoticeField { get; set; }
		/// <summary>
		/// Field 17, key bytes 138, 1. Unlike NoticeField this is a single message, so a second
		/// occurrence in the same envelope merges into the first rather than adding another.
		/// </summary>
		public MessageProtocol.Response.ChangeNickname ChangeNicknameField { get; set; }
		/// <summary>
		/// Field 18, key bytes 146, 1. This is the highest field number the envelope decoder knows;
		/// any higher number lands in its skip branch.
		/// </summary>
		public MessageProtocol.Response.NewKingdomReplay NewKingdomReplayField { get; set; }

		[global::System.Serializable]
		public partial class KingdomLeave
		{
			/// <summary>
			/// The decoders below read ReceiveGroup as field 2, Sequence as 5, UserNo as 11, Nick
			/// as 12 and TimeStamp as 99. The first four use the one-byte keys 18, 40, 88 and 98;
			/// TimeStamp needs a two-byte key.
			/// </summary>
			public KingdomLeave() {}

			/// <summary>
			/// Creates an instance and fills it from the current position to the end of the stream.
			/// The whole remainder is taken as one message, so nothing else may follow it in the
			/// stream.
			/// </summary>
			public static MessageProtocol.Response.KingdomLeave Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomLeave();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// For a message preceded by a varint byte count, as SerializeLengthDelimited writes
			/// it. Reading stops at the end of that count, leaving the stream on the first byte
			/// after the message.
			/// </summary>
			public static MessageProtocol.Response.KingdomLeave DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomLeave();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			/// <summary>
			/// For a body whose length the caller already knows and whose prefix, if there is one,
			/// has already been consumed. Exactly length bytes from the current position are
			/// parsed.
			/// </summary>
			public static MessageProtocol.Response.KingdomLeave DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.KingdomLeave();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			/// <summary>
			/// Treats the entire array as one message without a length prefix. The temporary
			/// MemoryStream is disposed as soon as decoding returns.
			/// </summary>
			public static MessageProtocol.Response.KingdomLeave Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.KingdomLeave();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Decodes into the caller's instance instead of a new one. Fields present in the
			/// buffer replace scalar values and the nested ReceiveGroup is merged in place. Fields
			/// absent from the buffer keep whatever the instance already held.
			/// </summary>
			public static MessageProtocol.Response.KingdomLeave Deserialize(byte[] buffer, MessageProtocol.Response.KingdomLeave instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomLeave Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomLeave instance)
			{
				// Reaching end of stream between two fields is the normal way out of this loop;
				// this overload has no length to check against.
				while (true)
				{
					// ReadByte returns the next byte as 0 to 255, or -1 at end of stream, which is
					// why keyByte is an int. The cast to byte further down happens only after -1
					// has been ruled out.
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					// Single-byte keys are compared as whole bytes, which fixes both field number
					// and wire type: 18 is field 2 length-delimited, 40 is field 5 varint, 88 is
					// field 11 varint and 98 is field 12 length-delimited. A known field sent with
					// another wire type produces a different byte and ends up in the default
					// branch.
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							// A second ReceiveGroup in the same message merges into the object
							// decoded from the first one rather than replacing it, as protocol
							// buffers require for embedded messages.
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:  //instance.Sequence
							// Scalar fields keep their last occurrence: if field 5 appears twice,
							// the second value wins.
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.Nick
							instance.Nick = ProtocolParser.ReadString(stream);
							continue;
						default:
							// ReadKey receives the byte already consumed and reads the rest of the
							// key varint. TimeStamp is field 99 with wire type 0, so its key is
							// 792. Since 792 = 24 + 6 * 128, it arrives as 152 (24 with the
							// continuation bit set) followed by 6.
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								// No field may be numbered 0, so a key byte from 0 to 7 lands
								// here. This typically means decoding has lost its place in the
								// stream, and the message is rejected rather than read any
								// further.
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									// A field 99 that arrives with an unexpected wire type goes to
									// the inner default and is skipped, instead of being misread
									// as a varint.
									if (key.WireType != Wire.Varint)
										goto default;
									// The value is read unsigned and then cast, matching the
									// (ulong) cast on write. A TimeStamp of -1 is encoded as
									// 0xFFFFFFFFFFFFFFFF and casts back to -1.
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									// Unrecognised fields are skipped according to their wire
									// type, so a sender that writes more fields than this class
									// knows does not break decoding.
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			/// <summary>
			/// Fills instance from a length-prefixed body. The same merge rules apply as in
			/// Deserialize, but reading stops at the declared end instead of at end of stream.
			/// </summary>
			public static MessageProtocol.Response.KingdomLeave DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomLeave instance)
			{
				// C# evaluates the left operand first, so the length prefix is consumed before
				// Position is read and the limit counts from the first body byte. For example, a
				// prefix of 7 read with Position then at 3 gives a limit of 10. Reading Position
				// requires a stream that supports it, such as a MemoryStream.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				// The loop is bounded by the limit rather than by end of stream, so any data after
				// this message stays in the stream for the caller.
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					// Running out of data before the declared length means the message was
					// truncated. End of stream is therefore an error here, unlike in Deserialize.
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.Nick
							instance.Nick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				// If the last field read ends beyond the limit, the loop exits with Position past
				// it. This check then rejects the message instead of letting it absorb bytes
				// belonging to whatever follows.
				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}
		}

		/// <summary>
		/// Same layout as KingdomBanish; the constructor and the wrapper overloads are in Response.cs.
		/// </summary>
		public partial class KingdomMasterDelegation
		{
			/// <summary>
			/// Field numbers, taken from the keys used below: ReceiveGroup 2, Sequence 5,
			/// KingUserNo 11, KingUserNick 12, TargetUserNo 13, TargetUserNick 14, KingdomNo 16,
			/// TimeStamp 99.
			/// </summary>
			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			public ulong KingUserNo { get; set; }
			public string KingUserNick { get; set; }
			public ulong TargetUserNo { get; set; }
			public string TargetUserNick { get; set; }
			/// <summary>
			/// Field 16 is the first field number whose varint key needs two bytes (128, 1), so it
			/// is decoded in the ReadKey branch with an explicit wire-type check.
			/// </summary>
			public ulong KingdomNo { get; set; }
			public long TimeStamp { get; set; }

			/// <summary>
			/// Merges the rest of the stream into instance. The one-byte cases cover fields 2 to
			/// 14, and the ReadKey branch covers fields 16 and 99.
			/// </summary>
			public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						// 104 is field 13 as a varint. The next case, 114, is field 14 as a
						// length-delimited UTF-8 string.
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								// Byte 128 on its own is only a continuation byte and can never
								// equal a whole key, so KingdomNo always reaches this case through
								// ReadKey.
								case 16:  //instance.KingdomNo
									if (key.WireType != Wire.Varint)
										goto default;
									instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
									continue;
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			/// <summary>
			/// The envelope decoder uses this overload for its field 14. Reading stops at the end
			/// declared by the prefix, so the envelope's remaining fields stay unread.
			/// </summary>
			public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				// The prefix is read first and Position second, so the limit marks the byte just
				// after the body.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 16:  //instance.KingdomNo
									if (key.WireType != Wire.Varint)
										goto default;
									instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
									continue;
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				// After the loop, Position is at or beyond the limit, so any inequality here means
				// a field straddled the end of the body.
				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// No prefix is read; the limit is Position plus length. A length of 0 returns the
			/// instance untouched, because Position already equals the limit. A negative length
			/// skips the loop and then fails the final check with ProtocolBufferException.
			/// </summary>
			public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				// The caller's length is added to Position before any byte is read.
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 16:  //instance.KingdomNo
									if (key.WireType != Wire.Varint)
										goto default;
									instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
									continue;
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				// A short read cannot reach this point, because the loop exits only once Position
				// has reached the limit. Inequality here therefore always means an overrun.
				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Writes all eight fields in ascending field order. ReceiveGroup, KingUserNick and
			/// TargetUserNick must be non-null or an ArgumentNullException is thrown. A null nick
			/// is detected only after the earlier fields have already gone to the stream. The other
			/// Serialize methods in this file leave out null strings and messages instead of
			/// throwing.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				// Borrows a reusable scratch stream from ProtocolParser.Stack. The Push at the end
				// returns it, so each call makes one Pop and one Push.
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				// An embedded message needs its byte length written before its body. So the key
				// goes out first, GroupInfo is serialized into the scratch stream, and then the
				// length varint and the bytes are copied across.
				stream.WriteByte(18);
				// Clears anything an earlier use of the scratch stream left behind, so the
				// measured length covers this field only.
				msField.SetLength(0);
				MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
				uint length_instance_ReceiveGroup = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length_instance_ReceiveGroup);
				// GetBuffer exposes the whole backing array, which can be longer than the data, so
				// only the first length bytes are copied.
				stream.Write(msField.GetBuffer(), 0, (int)length_instance_ReceiveGroup);
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.KingUserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
				//instance.KingUserNick
				if (instance.KingUserNick == null)
					throw new global::System.ArgumentNullException("KingUserNick", "Required by proto specification.");
				stream.WriteByte(98);
				// A string goes out as a varint byte count followed by its UTF-8 bytes. The count
				// is in bytes, not characters: a three-character nick containing one two-byte
				// character gets a prefix of 4.
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
				//instance.TargetUserNo
				stream.WriteByte(104);
				ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
				//instance.TargetUserNick
				if (instance.TargetUserNick == null)
					throw new global::System.ArgumentNullException("TargetUserNick", "Required by proto specification.");
				stream.WriteByte(114);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
				//instance.KingdomNo
				stream.WriteByte(128);
				// Second byte of the field 16 varint key. 16 << 3 = 128 splits into a low group of
				// 0, written as 128 with the continuation bit, and a high group of 1.
				stream.WriteByte(1);
				ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
				//instance.TimeStamp
				stream.WriteByte(152);
				// Second byte of the field 99 varint key 152, 6. TimeStamp is cast to ulong so
				// that a negative value keeps its bit pattern and comes back through the (long)
				// cast on read; such a value takes the full ten varint bytes.
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				// Returns the scratch stream to the shared stack for later Serialize calls.
				ProtocolParser.Stack.Push(msField);
			}

			/// <summary>
			/// Writes into a fresh MemoryStream and returns ToArray, a copy cut to the written
			/// length. The result is the bare message with no length prefix.
			/// </summary>
			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// The message is buffered in full because its byte count must be written before it.
			/// The output uses the framing that DeserializeLengthDelimited reads back.
			/// </summary>
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Holds only SendTime, as field 1 with key byte 8. With no nested messages, lists or
		/// two-byte keys, its decoders need just one case plus the skip path.
		/// </summary>
		[global::System.Serializable]
		public class Latency
		{
			public Latency() {}

			/// <summary>
			/// Signed in C# but carried as an unsigned varint; the casts in Deserialize and
			/// Serialize are what let negative values survive the round trip.
			/// </summary>
			public long SendTime { get; set; }

			/// <summary>
			/// Parses the remainder of the stream into a new Latency. Any bytes after the message
			/// would be read as further fields.
			/// </summary>
			public static MessageProtocol.Response.Latency Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Latency();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Latency DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Latency();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Latency DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.Latency();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Latency Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.Latency();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Latency Deserialize(byte[] buffer, MessageProtocol.Response.Latency instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// With only key 8 known, the default branch needs no inner switch. It rejects field 0
			/// and skips everything else, including field 1 sent with a non-varint wire type.
			/// </summary>
			public static MessageProtocol.Response.Latency Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.Latency instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:  //instance.SendTime
							// ReadUInt64 followed by a cast to long: a SendTime written as -5
							// travels as the varint of 18446744073709551611 and comes back as -5.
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

			public static MessageProtocol.Response.Latency DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Latency instance)
			{
				// The limit excludes the prefix itself. For a two-byte body (key 8 plus a one-byte
				// varint), the limit is two bytes past the end of the prefix.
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

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Counts only the body. An empty body of length 0 leaves SendTime at its current
			/// value.
			/// </summary>
			public static MessageProtocol.Response.Latency DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.Latency instance)
			{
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

			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.Latency instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.SendTime
				stream.WriteByte(8);
				// SendTime is always written, so even a value of 0 costs two bytes: key 8 and a
				// varint 0.
				ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.Latency instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// The length prefix here is always a single byte, because the body is at most 11
			/// bytes: the key plus a ten-byte varint.
			/// </summary>
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Latency instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Field numbers, from the keys below: JoinGroup 1 (key 10), OnUserNoList 3 (key 24, one
		/// per value), DonationRecordList 6 (50), ServerMessageRecordList 7 (58) and ChatRecordList
		/// 8 (66).
		/// </summary>
		[global::System.Serializable]
		public class Join
		{
			public Join() {}

			public MessageProtocol.GroupInfo JoinGroup { get; set; }
			/// <summary>
			/// Repeated varints. The decoder adds one entry per key 24, and duplicates are kept in
			/// the order they arrive.
			/// </summary>
			public global::System.Collections.Generic.List<ulong> OnUserNoList { get; set; }
			/// <summary>
			/// Each record is a complete envelope with its own PacketType and payload. Records are
			/// decoded through Response.DeserializeLengthDelimited and encoded through
			/// Response.Serialize.
			/// </summary>
			public global::System.Collections.Generic.List<MessageProtocol.Response> DonationRecordList { get; set; }
			public global::System.Collections.Generic.List<MessageProtocol.Response> ServerMessageRecordList { get; set; }
			public global::System.Collections.Generic.List<MessageProtocol.Response> ChatRecordList { get; set; }

			public static MessageProtocol.Response.Join Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Join();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Join DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Join();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Join DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.Join();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Join Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.Join();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Join Deserialize(byte[] buffer, MessageProtocol.Response.Join instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// All four lists are made non-null before reading, so callers can iterate them after
			/// any decode, even when the message carried no entries. Lists that already exist are
			/// appended to and never cleared.
			/// </summary>
			public static MessageProtocol.Response.Join Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.Join instance)
			{
				if (instance.OnUserNoList == null)
					instance.OnUserNoList = new global::System.Collections.Generic.List<ulong>();
				if (instance.DonationRecordList == null)
					instance.DonationRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				if (instance.ServerMessageRecordList == null)
					instance.ServerMessageRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				if (instance.ChatRecordList == null)
					instance.ChatRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 10:  //instance.JoinGroup
							if (instance.JoinGroup == null)
								instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
							continue;
						case 24:  //instance.OnUserNoList
							// Only the unpacked form is read here, with a key 24 before each
							// value. A packed list would arrive as key 26 (field 3,
							// length-delimited), match no case, and be skipped whole in the
							// default branch.
							instance.OnUserNoList.Add(ProtocolParser.ReadUInt64(stream));
							continue;
						case 50:  //instance.DonationRecordList
							// Decoding a record re-enters the envelope decoder, which resets that
							// record's own PacketType first. A record that holds another Join
							// recurses again, and each level is bounded by its own length prefix.
							instance.DonationRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
						case 58:  //instance.ServerMessageRecordList
							instance.ServerMessageRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
						case 66:  //instance.ChatRecordList
							instance.ChatRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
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
			/// The lists are set up before the prefix is read, so they are non-null even if reading
			/// the prefix throws.
			/// </summary>
			public static MessageProtocol.Response.Join DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Join instance)
			{
				if (instance.OnUserNoList == null)
					instance.OnUserNoList = new global::System.Collections.Generic.List<ulong>();
				if (instance.DonationRecordList == null)
					instance.DonationRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				if (instance.ServerMessageRecordList == null)
					instance.ServerMessageRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				if (instance.ChatRecordList == null)
					instance.ChatRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 24:  //instance.OnUserNoList
							instance.OnUserNoList.Add(ProtocolParser.ReadUInt64(stream));
							continue;
						case 50:  //instance.DonationRecordList
							instance.DonationRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
						case 58:  //instance.ServerMessageRecordList
							instance.ServerMessageRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
						case 66:  //instance.ChatRecordList
							instance.ChatRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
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
			/// Same as DeserializeLengthDelimited, except that the caller supplies the body length
			/// and the stream must already be positioned past any prefix.
			/// </summary>
			public static MessageProtocol.Response.Join DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.Join instance)
			{
				if (instance.OnUserNoList == null)
					instance.OnUserNoList = new global::System.Collections.Generic.List<ulong>();
				if (instance.DonationRecordList == null)
					instance.DonationRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				if (instance.ServerMessageRecordList == null)
					instance.ServerMessageRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
				if (instance.ChatRecordList == null)
					instance.ChatRecordList = new global::System.Collections.Generic.List<MessageProtocol.Response>();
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
						case 24:  //instance.OnUserNoList
							instance.OnUserNoList.Add(ProtocolParser.ReadUInt64(stream));
							continue;
						case 50:  //instance.DonationRecordList
							instance.DonationRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
						case 58:  //instance.ServerMessageRecordList
							instance.ServerMessageRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
						case 66:  //instance.ChatRecordList
							instance.ChatRecordList.Add(MessageProtocol.Response.DeserializeLengthDelimited(stream));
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

			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.Join instance)
			{
				// One scratch stream serves all nested fields in turn; each field is cleared,
				// filled and copied out before the next one starts.
				var msField = ProtocolParser.Stack.Pop();
				//instance.JoinGroup
				if (instance.JoinGroup != null)
				{
					// JoinGroup is written only when set. A null group writes nothing and decodes
					// back as null on a new instance.
					stream.WriteByte(10);
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.JoinGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.OnUserNoList
				if (instance.OnUserNoList != null)
				{
					// Each value gets its own key 24, the unpacked form the decoder reads. A null
					// or empty list writes nothing.
					foreach (var i in instance.OnUserNoList)
					{
						stream.WriteByte(24);
						ProtocolParser.WriteUInt64(stream, i);
					}
				}
				//instance.DonationRecordList
				if (instance.DonationRecordList != null)
				{
					foreach (var i in instance.DonationRecordList)
					{
						stream.WriteByte(50);
						msField.SetLength(0);
						// Response.Serialize pops its own scratch stream from ProtocolParser.Stack
						// for the record's nested fields. Writing the record into this level's
						// msField therefore does not clash with the buffer the record uses
						// internally.
						MessageProtocol.Response.Serialize(msField, i);
						// The length is taken after the record has been fully written, so it
						// includes the bytes of the record's own nested payload.
						uint length = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, length);
						stream.Write(msField.GetBuffer(), 0, (int)length);
					}
				}
				//instance.ServerMessageRecordList
				if (instance.ServerMessageRecordList != null)
				{
					foreach (var i in instance.ServerMessageRecordList)
					{
						stream.WriteByte(58);
						msField.SetLength(0);
						MessageProtocol.Response.Serialize(msField, i);
						uint length = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, length);
						stream.Write(msField.GetBuffer(), 0, (int)length);
					}
				}
				//instance.ChatRecordList
				if (instance.ChatRecordList != null)
				{
					foreach (var i in instance.ChatRecordList)
					{
						stream.WriteByte(66);
						msField.SetLength(0);
						MessageProtocol.Response.Serialize(msField, i);
						uint length = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, length);
						stream.Write(msField.GetBuffer(), 0, (int)length);
					}
				}
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.Join instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Join instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Fields: ReceiveGroup 2 (key 18), Sequence 5 (40), Sender 6 (50), Message 7 (58), and
		/// TimeStamp 99 (two-byte key 152, 6).
		/// </summary>
		[global::System.Serializable]
		public class Chatting
		{
			public Chatting() {}

			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			public MessageProtocol.User Sender { get; set; }
			public string Message { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.Chatting Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Chatting();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Chatting DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Chatting();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Chatting DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.Chatting();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Chatting Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.Chatting();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Chatting Deserialize(byte[] buffer, MessageProtocol.Response.Chatting instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Like the other payload decoders, this merges: Sender and ReceiveGroup merge into
			/// existing objects, while Sequence, Message and TimeStamp overwrite.
			/// </summary>
			public static MessageProtocol.Response.Chatting Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.Chatting instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						// When the instance already has a Sender, the incoming bytes update that
						// User object in place. Any other code holding a reference to the same
						// User sees the change.
						case 50:  //instance.Sender
							if (instance.Sender == null)
								instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
							continue;
						case 58:  //instance.Message
							// ReadString decodes a length-prefixed UTF-8 string, the inverse of
							// the Encoding.UTF8.GetBytes call in Serialize.
							instance.Message = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			public static MessageProtocol.Response.Chatting DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Chatting instance)
			{
				// The body length is read as a 32-bit varint, so a single message body is limited
				// to what a uint can count.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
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
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Used when the body length comes from elsewhere; this method reads no prefix of its
			/// own.
			/// </summary>
			public static MessageProtocol.Response.Chatting DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.Chatting instance)
			{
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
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
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Sequence and TimeStamp are written every time, zero included. ReceiveGroup, Sender
			/// and Message are left out when null, so a decoder filling a new instance sees null
			/// for them.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.Chatting instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup != null)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.Sender
				if (instance.Sender != null)
				{
					// Sender is staged the same way as ReceiveGroup: the scratch stream is
					// cleared, the User is serialized into it, and then the length and bytes are
					// written after key 50.
					stream.WriteByte(50);
					msField.SetLength(0);
					MessageProtocol.User.Serialize(msField, instance.Sender);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.Message
				if (instance.Message != null)
				{
					// An empty string is still written, as key 58 followed by length 0; only null
					// is left out.
					stream.WriteByte(58);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
				}
				//instance.TimeStamp
				stream.WriteByte(152);
				// Second byte of the field 99 varint key. TimeStamp goes last because fields are
				// written in ascending field order.
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.Chatting instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Chatting instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Carries fields 2 and 5 to 12 under one-byte keys, and fields 17 to 20 and 99 under
		/// two-byte keys. The two-byte fields are decoded only through ReadKey, each with a
		/// wire-type check.
		/// </summary>
		[global::System.Serializable]
		public class IndividualDonationUpdate
		{
			public IndividualDonationUpdate() {}

			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			/// <summary>
			/// Fields 6 to 11 are plain varints with keys 48, 56, 64, 72, 80 and 88, one step of 8
			/// for each field number.
			/// </summary>
			public ulong ReceiverCardNo { get; set; }
			public ulong ReceiverCardQuantity { get; set; }
			public ulong DonationCardTableNo { get; set; }
			public ulong DonationCardQuantity { get; set; }
			public ulong DonationCardLimitQuantity { get; set; }
			public ulong DonationRegisterUserNo { get; set; }
			public string DonationRegisterUserNick { get; set; }
			public string DonationRegisterUserId { get; set; }
			public string ChattingMessage { get; set; }
			/// <summary>
			/// Field 19, varint. Its key starts with the same byte, 152, as the TimeStamp key,
			/// which is why neither can be matched as a single byte.
			/// </summary>
			public long EndTime { get; set; }
			/// <summary>
			/// Field 20, a repeated embedded message with key 162, 1. Decoding appends one entry
			/// for each occurrence.
			/// </summary>
			public global::System.Collections.Generic.List<MessageProtocol.DonationProgress> DonationProgressList { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.IndividualDonationUpdate();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.IndividualDonationUpdate();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.IndividualDonationUpdate();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.IndividualDonationUpdate();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(byte[] buffer, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// DonationProgressList is created before the loop when it is null, so it is non-null
			/// afterwards even when the message had no entries.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				if (instance.DonationProgressList == null)
					instance.DonationProgressList = new global::System.Collections.Generic.List<MessageProtocol.DonationProgress>();
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.ReceiverCardNo
							instance.ReceiverCardNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.ReceiverCardQuantity
							instance.ReceiverCardQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:  //instance.DonationCardTableNo
							instance.DonationCardTableNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 72:  //instance.DonationCardQuantity
							instance.DonationCardQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 80:  //instance.DonationCardLimitQuantity
							instance.DonationCardLimitQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.DonationRegisterUserNo
							instance.DonationRegisterUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.DonationRegisterUserNick
							instance.DonationRegisterUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								// Field 17, length-delimited. Its two key bytes, 138 and 1, are
								// decoded by ReadKey before this case is reached.
								case 17:  //instance.DonationRegisterUserId
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.DonationRegisterUserId = ProtocolParser.ReadString(stream);
									continue;
								case 18:  //instance.ChattingMessage
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.ChattingMessage = ProtocolParser.ReadString(stream);
									continue;
								// EndTime (152, 1) and TimeStamp (152, 6) share a first byte, so
								// only the full field number from ReadKey tells them apart.
								case 19:  //instance.EndTime
									if (key.WireType != Wire.Varint)
										goto default;
									instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								// Each occurrence adds one DonationProgress; nothing merges into
								// existing entries.
								case 20:  //instance.DonationProgressList
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.DonationProgressList.Add(MessageProtocol.DonationProgress.DeserializeLengthDelimited(stream));
									continue;
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			/// <summary>
			/// Length-bounded variant. Every field, including the two-byte ones, must end within
			/// the declared body.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				if (instance.DonationProgressList == null)
					instance.DonationProgressList = new global::System.Collections.Generic.List<MessageProtocol.DonationProgress>();
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.ReceiverCardNo
							instance.ReceiverCardNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.ReceiverCardQuantity
							instance.ReceiverCardQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:  //instance.DonationCardTableNo
							instance.DonationCardTableNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 72:  //instance.DonationCardQuantity
							instance.DonationCardQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 80:  //instance.DonationCardLimitQuantity
							instance.DonationCardLimitQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.DonationRegisterUserNo
							instance.DonationRegisterUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.DonationRegisterUserNick
							instance.DonationRegisterUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 17:  //instance.DonationRegisterUserId
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.DonationRegisterUserId = ProtocolParser.ReadString(stream);
									continue;
								case 18:  //instance.ChattingMessage
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.ChattingMessage = ProtocolParser.ReadString(stream);
									continue;
								case 19:  //instance.EndTime
									if (key.WireType != Wire.Varint)
										goto default;
									instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								case 20:  //instance.DonationProgressList
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.DonationProgressList.Add(MessageProtocol.DonationProgress.DeserializeLengthDelimited(stream));
									continue;
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Fixed-length variant. If the given length cuts a field in half, that field's read
			/// runs past the limit and, when the stream continues beyond it, the final check
			/// throws.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				if (instance.DonationProgressList == null)
					instance.DonationProgressList = new global::System.Collections.Generic.List<MessageProtocol.DonationProgress>();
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.ReceiverCardNo
							instance.ReceiverCardNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.ReceiverCardQuantity
							instance.ReceiverCardQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:  //instance.DonationCardTableNo
							instance.DonationCardTableNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 72:  //instance.DonationCardQuantity
							instance.DonationCardQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 80:  //instance.DonationCardLimitQuantity
							instance.DonationCardLimitQuantity = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.DonationRegisterUserNo
							instance.DonationRegisterUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.DonationRegisterUserNick
							instance.DonationRegisterUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 17:  //instance.DonationRegisterUserId
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.DonationRegisterUserId = ProtocolParser.ReadString(stream);
									continue;
								case 18:  //instance.ChattingMessage
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.ChattingMessage = ProtocolParser.ReadString(stream);
									continue;
								case 19:  //instance.EndTime
									if (key.WireType != Wire.Varint)
										goto default;
									instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								case 20:  //instance.DonationProgressList
									if (key.WireType != Wire.LengthDelimited)
										goto default;
									instance.DonationProgressList.Add(MessageProtocol.DonationProgress.DeserializeLengthDelimited(stream));
									continue;
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Writes the varint fields every time and leaves out ReceiveGroup, the three strings
			/// and the list when they are null. Field order is 2, then 5 to 12, then 17 to 20, then
			/// 99.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup != null)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.ReceiverCardNo
				stream.WriteByte(48);
				ProtocolParser.WriteUInt64(stream, instance.ReceiverCardNo);
				//instance.ReceiverCardQuantity
				stream.WriteByte(56);
				ProtocolParser.WriteUInt64(stream, instance.ReceiverCardQuantity);
				//instance.DonationCardTableNo
				stream.WriteByte(64);
				ProtocolParser.WriteUInt64(stream, instance.DonationCardTableNo);
				//instance.DonationCardQuantity
				stream.WriteByte(72);
				ProtocolParser.WriteUInt64(stream, instance.DonationCardQuantity);
				//instance.DonationCardLimitQuantity
				stream.WriteByte(80);
				ProtocolParser.WriteUInt64(stream, instance.DonationCardLimitQuantity);
				//instance.DonationRegisterUserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.DonationRegisterUserNo);
				//instance.DonationRegisterUserNick
				if (instance.DonationRegisterUserNick != null)
				{
					stream.WriteByte(98);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.DonationRegisterUserNick));
				}
				//instance.DonationRegisterUserId
				if (instance.DonationRegisterUserId != null)
				{
					// Field 17, length-delimited: 17 << 3 | 2 = 138 is too big for one byte, so it
					// is split into a low group of 10 plus the continuation bit (138) and a high
					// group of 1.
					stream.WriteByte(138);
					stream.WriteByte(1);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.DonationRegisterUserId));
				}
				//instance.ChattingMessage
				if (instance.ChattingMessage != null)
				{
					// Field 18, length-delimited, written as 146 then 1 by the same split.
					stream.WriteByte(146);
					stream.WriteByte(1);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ChattingMessage));
				}
				//instance.EndTime
				stream.WriteByte(152);
				// Second byte of the EndTime key 152, 1 (field 19 varint, 19 << 3 = 152). EndTime
				// is written even when it is 0.
				stream.WriteByte(1);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
				//instance.DonationProgressList
				if (instance.DonationProgressList != null)
				{
					foreach (var i in instance.DonationProgressList)
					{
						// Each entry gets key 162, 1 (field 20, length-delimited) and its own
						// length prefix, and the scratch stream is cleared before each one.
						stream.WriteByte(162);
						stream.WriteByte(1);
						msField.SetLength(0);
						MessageProtocol.DonationProgress.Serialize(msField, i);
						uint length = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, length);
						stream.Write(msField.GetBuffer(), 0, (int)length);
					}
				}
				//instance.TimeStamp
				stream.WriteByte(152);
				// Second byte of the TimeStamp key 152, 6, written after field 20 to keep
				// ascending field order.
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Carries ReceiveGroup (field 2, key 18) and UserNo (field 11, key 88). With no field
		/// above 15, its decoders need only the one-level switch plus the skip path.
		/// </summary>
		[global::System.Serializable]
		public class Login
		{
			public Login() {}

			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong UserNo { get; set; }

			public static MessageProtocol.Response.Login Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Login();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Login DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Login();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Login DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.Login();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Login Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.Login();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Login Deserialize(byte[] buffer, MessageProtocol.Response.Login instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads to end of stream. A ReceiveGroup already present on instance is merged into,
			/// not replaced.
			/// </summary>
			public static MessageProtocol.Response.Login Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.Login instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 88:  //instance.UserNo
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

			public static MessageProtocol.Response.Login DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Login instance)
			{
				// The loop re-reads Position on every pass, so Position must track everything that
				// ReadByte and the field readers consume.
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 88:  //instance.UserNo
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

			public static MessageProtocol.Response.Login DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.Login instance)
			{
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
						case 88:  //instance.UserNo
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
			/// UserNo is always written. ReceiveGroup is written only when set, and is staged in
			/// the scratch stream so its length can go first.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.Login instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup != null)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.UserNo
				stream.WriteByte(88);
				// Field 11 varint: key 88 followed by the value, so a UserNo of 300 becomes the
				// bytes 88, 172, 2.
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.Login instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Login instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Same wire layout as Login, with ReceiveGroup under key 18 and UserNo under key 88, so
		/// the bytes of one decode as the other.
		/// </summary>
		[global::System.Serializable]
		public class Logout
		{
			public Logout() {}

			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong UserNo { get; set; }

			public static MessageProtocol.Response.Logout Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Logout();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Logout DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Logout();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Logout DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.Logout();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Logout Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.Logout();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Logout Deserialize(byte[] buffer, MessageProtocol.Response.Logout instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Only keys 18 and 88 are matched. Field 0 throws and every other field is skipped.
			/// </summary>
			public static MessageProtocol.Response.Logout Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.Logout instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 88:  //instance.UserNo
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

			public static MessageProtocol.Response.Logout DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Logout instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 88:  //instance.UserNo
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
			/// For a prefix-free body of known length. A length of 0 returns the instance
			/// unchanged.
			/// </summary>
			public static MessageProtocol.Response.Logout DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.Logout instance)
			{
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
						case 88:  //instance.UserNo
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
			/// Writes ReceiveGroup if set, then UserNo. The result carries no length prefix of its
			/// own; the envelope adds one around it.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.Logout instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup != null)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.UserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.Logout instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Logout instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Fields: Sequence 5 (key 40), UserNo 11 (88), Nick 12 (98) and TimeStamp 99 (152, 6).
		/// Unlike KingdomLeave, it has no ReceiveGroup.
		/// </summary>
		[global::System.Serializable]
		public class KingdomJoin
		{
			public KingdomJoin() {}

			public ulong Sequence { get; set; }
			public ulong UserNo { get; set; }
			public string Nick { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.KingdomJoin Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomJoin();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomJoin();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.KingdomJoin();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.KingdomJoin();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin Deserialize(byte[] buffer, MessageProtocol.Response.KingdomJoin instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// A ReceiveGroup sent as field 2 is skipped here, because key 18 has no case.
			/// </summary>
			public static MessageProtocol.Response.KingdomJoin Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoin instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.Nick
							instance.Nick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									// A TimeStamp sent as a length-delimited field 99 fails the
									// wire-type check and is skipped, leaving the previous value
									// in place.
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoin instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.Nick
							instance.Nick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomJoin instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.Nick
							instance.Nick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Nick is omitted when null, while the varints are always written. An empty nick still
			/// costs key 98 and a zero length byte.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoin instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.UserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				//instance.Nick
				if (instance.Nick != null)
				{
					stream.WriteByte(98);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
				}
				//instance.TimeStamp
				stream.WriteByte(152);
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomJoin instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoin instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Fields: Sequence 5, KingUserNo 11, KingUserNick 12, TargetUserNo 13, TargetUserNick 14,
		/// DemotedMemberType 15 and TimeStamp 99.
		/// </summary>
		[global::System.Serializable]
		public class KingdomMemberDemote
		{
			public KingdomMemberDemote() {}

			public ulong Sequence { get; set; }
			public ulong KingUserNo { get; set; }
			public string KingUserNick { get; set; }
			public ulong TargetUserNo { get; set; }
			public string TargetUserNick { get; set; }
			/// <summary>
			/// Carried as an unsigned varint. Its value is whatever the sender writes; no range is
			/// checked here.
			/// </summary>
			public ulong DemotedMemberType { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.KingdomMemberDemote Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomMemberDemote();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberDemote DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomMemberDemote();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberDemote DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.KingdomMemberDemote();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberDemote Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.KingdomMemberDemote();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberDemote Deserialize(byte[] buffer, MessageProtocol.Response.KingdomMemberDemote instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberDemote Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						// 120 = 15 << 3, which is field 15 as a varint. 15 is the largest field
						// number whose key still fits in one byte.
						case 120:  //instance.DemotedMemberType
							instance.DemotedMemberType = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			/// <summary>
			/// The length prefix is read first, then the limit is set. The single-byte cases span
			/// fields 5 to 15, and only TimeStamp needs ReadKey.
			/// </summary>
			public static MessageProtocol.Response.KingdomMemberDemote DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 120:  //instance.DemotedMemberType
							instance.DemotedMemberType = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberDemote DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomMemberDemote instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 120:  //instance.DemotedMemberType
							instance.DemotedMemberType = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Sequence, KingUserNo, TargetUserNo, DemotedMemberType and TimeStamp are always
			/// written; the two nicks only when they are non-null.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.KingUserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
				//instance.KingUserNick
				if (instance.KingUserNick != null)
				{
					stream.WriteByte(98);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
				}
				//instance.TargetUserNo
				stream.WriteByte(104);
				ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
				//instance.TargetUserNick
				if (instance.TargetUserNick != null)
				{
					stream.WriteByte(114);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
				}
				//instance.DemotedMemberType
				stream.WriteByte(120);
				// DemotedMemberType is written as it is, zero included, just before TimeStamp.
				ProtocolParser.WriteUInt64(stream, instance.DemotedMemberType);
				//instance.TimeStamp
				stream.WriteByte(152);
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomMemberDemote instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Same keys as KingdomMemberDemote without field 15: Sequence 5, KingUserNo 11,
		/// KingUserNick 12, TargetUserNo 13, TargetUserNick 14 and TimeStamp 99.
		/// </summary>
		[global::System.Serializable]
		public class KingdomJoinAccept
		{
			public KingdomJoinAccept() {}

			public ulong Sequence { get; set; }
			public ulong KingUserNo { get; set; }
			public string KingUserNick { get; set; }
			public ulong TargetUserNo { get; set; }
			public string TargetUserNick { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.KingdomJoinAccept Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomJoinAccept();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinAccept DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomJoinAccept();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinAccept DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.KingdomJoinAccept();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinAccept Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.KingdomJoinAccept();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinAccept Deserialize(byte[] buffer, MessageProtocol.Response.KingdomJoinAccept instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// A DemotedMemberType field 15 in the input (key 120) has no case here and is skipped.
			/// </summary>
			public static MessageProtocol.Response.KingdomJoinAccept Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinAccept DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinAccept DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomJoinAccept instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Both strings are optional on the wire. A null KingUserNick or TargetUserNick writes
			/// nothing and decodes as null into a new instance.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.KingUserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
				//instance.KingUserNick
				if (instance.KingUserNick != null)
				{
					stream.WriteByte(98);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
				}
				//instance.TargetUserNo
				stream.WriteByte(104);
				ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
				//instance.TargetUserNick
				if (instance.TargetUserNick != null)
				{
					stream.WriteByte(114);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
				}
				//instance.TimeStamp
				stream.WriteByte(152);
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomJoinAccept instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Byte for byte the same layout as KingdomJoinAccept. Only the envelope field that holds
		/// it tells the two apart: field 13 (key 106) here, versus field 12 (key 98) for accept.
		/// </summary>
		[global::System.Serializable]
		public class KingdomJoinReject
		{
			public KingdomJoinReject() {}

			public ulong Sequence { get; set; }
			public ulong KingUserNo { get; set; }
			public string KingUserNick { get; set; }
			public ulong TargetUserNo { get; set; }
			public string TargetUserNick { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.KingdomJoinReject Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomJoinReject();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinReject DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.KingdomJoinReject();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinReject DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.KingdomJoinReject();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinReject Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.KingdomJoinReject();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinReject Deserialize(byte[] buffer, MessageProtocol.Response.KingdomJoinReject instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Merges into instance until end of stream. Keys 40, 88, 98, 104 and 114 map to fields
			/// 5, 11, 12, 13 and 14.
			/// </summary>
			public static MessageProtocol.Response.KingdomJoinReject Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinReject instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinReject DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinReject instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Response.KingdomJoinReject DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomJoinReject instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.KingUserNo
							instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.KingUserNick
							instance.KingUserNick = ProtocolParser.ReadString(stream);
							continue;
						case 104:  //instance.TargetUserNo
							instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:  //instance.TargetUserNick
							instance.TargetUserNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Writes the fields in the order 5, 11, 12, 13, 14, 99, with the two nick strings only
			/// when they are set.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinReject instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.KingUserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
				//instance.KingUserNick
				if (instance.KingUserNick != null)
				{
					stream.WriteByte(98);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
				}
				//instance.TargetUserNo
				stream.WriteByte(104);
				ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
				//instance.TargetUserNick
				if (instance.TargetUserNick != null)
				{
					stream.WriteByte(114);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
				}
				//instance.TimeStamp
				stream.WriteByte(152);
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomJoinReject instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomJoinReject instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Fields: Sequence 5 (key 40), StartTime 6 (48), EndTime 7 (56), ShowCount 8 (64) and
		/// Message 9 (74). There is no TimeStamp and no field above 15, so the decoders have no
		/// ReadKey cases.
		/// </summary>
		[global::System.Serializable]
		public class Notice
		{
			public Notice() {}

			public ulong Sequence { get; set; }
			public long StartTime { get; set; }
			public long EndTime { get; set; }
			/// <summary>
			/// Stored as an int but carried as a 64-bit varint; the cast on decode decides how
			/// values outside the int range end up.
			/// </summary>
			public int ShowCount { get; set; }
			public string Message { get; set; }

			public static MessageProtocol.Response.Notice Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Notice();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Notice DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.Notice();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.Notice DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.Notice();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Notice Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.Notice();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Notice Deserialize(byte[] buffer, MessageProtocol.Response.Notice instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// The envelope appends one Notice for each field 16 occurrence and decodes each
			/// through the length-delimited overload.
			/// </summary>
			public static MessageProtocol.Response.Notice Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.Notice instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.StartTime
							// StartTime and EndTime use the same read-unsigned-then-cast path as
							// TimeStamp elsewhere, so negative values round-trip.
							instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.EndTime
							instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:  //instance.ShowCount
							// The cast keeps the low 32 bits. A ShowCount of -1 is written
							// sign-extended as 0xFFFFFFFFFFFFFFFF and reads back as -1, while an
							// incoming 4294967296 would become 0.
							instance.ShowCount = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 74:  //instance.Message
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

				return instance;
			}

			public static MessageProtocol.Response.Notice DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Notice instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.StartTime
							instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.EndTime
							instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:  //instance.ShowCount
							instance.ShowCount = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 74:  //instance.Message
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

			public static MessageProtocol.Response.Notice DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.Notice instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.StartTime
							instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.EndTime
							instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:  //instance.ShowCount
							instance.ShowCount = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 74:  //instance.Message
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

			/// <summary>
			/// All four numbers are always written; Message is written only when it is non-null.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.Notice instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.StartTime
				stream.WriteByte(48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.StartTime);
				//instance.EndTime
				stream.WriteByte(56);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
				//instance.ShowCount
				stream.WriteByte(64);
				// The int is widened to ulong with sign extension, so a negative ShowCount takes
				// ten varint bytes on the wire.
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ShowCount);
				//instance.Message
				if (instance.Message != null)
				{
					stream.WriteByte(74);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
				}
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.Notice instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.Notice instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Fields: Sequence 5, UserNo 11, BeforeNick 12 (key 98), AfterNick 13 (key 106,
		/// length-delimited) and TimeStamp 99.
		/// </summary>
		[global::System.Serializable]
		public class ChangeNickname
		{
			public ChangeNickname() {}

			public ulong Sequence { get; set; }
			public ulong UserNo { get; set; }
			public string BeforeNick { get; set; }
			public string AfterNick { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.ChangeNickname Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.ChangeNickname();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.ChangeNickname();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.ChangeNickname();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.ChangeNickname();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname Deserialize(byte[] buffer, MessageProtocol.Response.ChangeNickname instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.ChangeNickname instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.BeforeNick
							instance.BeforeNick = ProtocolParser.ReadString(stream);
							continue;
						// 106 = 13 << 3 | 2, which is field 13 as a length-delimited string.
						case 106:  //instance.AfterNick
							instance.AfterNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.ChangeNickname instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.BeforeNick
							instance.BeforeNick = ProtocolParser.ReadString(stream);
							continue;
						case 106:  //instance.AfterNick
							instance.AfterNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Response.ChangeNickname DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.ChangeNickname instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:  //instance.BeforeNick
							instance.BeforeNick = ProtocolParser.ReadString(stream);
							continue;
						case 106:  //instance.AfterNick
							instance.AfterNick = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Either nick may be null and is then left out. When decoding, a missing nick leaves
			/// the corresponding property untouched.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.ChangeNickname instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.UserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				//instance.BeforeNick
				if (instance.BeforeNick != null)
				{
					stream.WriteByte(98);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.BeforeNick));
				}
				//instance.AfterNick
				if (instance.AfterNick != null)
				{
					stream.WriteByte(106);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AfterNick));
				}
				//instance.TimeStamp
				stream.WriteByte(152);
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.ChangeNickname instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.ChangeNickname instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Holds two ints: CastleScore as field 1 (key 8) and Score as field 2 (key 16).
		/// NewKingdomReplay carries a list of these under its field 9.
		/// </summary>
		[global::System.Serializable]
		public class TeamScore
		{
			public TeamScore() {}

			public int CastleScore { get; set; }
			public int Score { get; set; }

			public static MessageProtocol.Response.TeamScore Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.TeamScore();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.TeamScore DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.TeamScore();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.TeamScore DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.TeamScore();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.TeamScore Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.TeamScore();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.TeamScore Deserialize(byte[] buffer, MessageProtocol.Response.TeamScore instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.TeamScore Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.TeamScore instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:  //instance.CastleScore
							// Keeps the low 32 bits of the varint. Negative scores round-trip
							// because Serialize sign-extends them to 64 bits.
							instance.CastleScore = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:  //instance.Score
							instance.Score = (int)ProtocolParser.ReadUInt64(stream);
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

			public static MessageProtocol.Response.TeamScore DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.TeamScore instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:  //instance.CastleScore
							instance.CastleScore = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:  //instance.Score
							instance.Score = (int)ProtocolParser.ReadUInt64(stream);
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

			public static MessageProtocol.Response.TeamScore DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.TeamScore instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:  //instance.CastleScore
							instance.CastleScore = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:  //instance.Score
							instance.Score = (int)ProtocolParser.ReadUInt64(stream);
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
			/// Both scores are always written, so the shortest possible encoding is four bytes: 8,
			/// 0, 16, 0.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.TeamScore instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.CastleScore
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.CastleScore);
				//instance.Score
				stream.WriteByte(16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.Score);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.TeamScore instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.TeamScore instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Fields: ReceiveGroup 2, Sequence 5, GameResult 6 (key 48), WinnerTeamColor 7 (56), Users
		/// 8 (66), Scores 9 (74), Comment 10 (82), UserNo 11 (88) and TimeStamp 99.
		/// </summary>
		[global::System.Serializable]
		public class NewKingdomReplay
		{
			public NewKingdomReplay() {}

			public MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			public int GameResult { get; set; }
			public int WinnerTeamColor { get; set; }
			/// <summary>
			/// Repeated embedded messages. Entries keep their wire order, and decoding into an
			/// existing instance appends after any entries already present.
			/// </summary>
			public global::System.Collections.Generic.List<MessageProtocol.ReplayUserInfo> Users { get; set; }
			public global::System.Collections.Generic.List<MessageProtocol.Response.TeamScore> Scores { get; set; }
			public string Comment { get; set; }
			public ulong UserNo { get; set; }
			public long TimeStamp { get; set; }

			public static MessageProtocol.Response.NewKingdomReplay Deserialize(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.NewKingdomReplay();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.NewKingdomReplay DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				var instance = new MessageProtocol.Response.NewKingdomReplay();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.NewKingdomReplay DeserializeLength(global::System.IO.Stream stream, int length)
			{
				var instance = new MessageProtocol.Response.NewKingdomReplay();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.NewKingdomReplay Deserialize(byte[] buffer)
			{
				var instance = new MessageProtocol.Response.NewKingdomReplay();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.NewKingdomReplay Deserialize(byte[] buffer, MessageProtocol.Response.NewKingdomReplay instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Both lists are created before the loop when they are null. ReceiveGroup merges, the
			/// lists append, and the other fields overwrite.
			/// </summary>
			public static MessageProtocol.Response.NewKingdomReplay Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.NewKingdomReplay instance)
			{
				if (instance.Users == null)
					instance.Users = new global::System.Collections.Generic.List<MessageProtocol.ReplayUserInfo>();
				if (instance.Scores == null)
					instance.Scores = new global::System.Collections.Generic.List<MessageProtocol.Response.TeamScore>();
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 18:  //instance.ReceiveGroup
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.GameResult
							instance.GameResult = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.WinnerTeamColor
							instance.WinnerTeamColor = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 66:  //instance.Users
							instance.Users.Add(MessageProtocol.ReplayUserInfo.DeserializeLengthDelimited(stream));
							continue;
						case 74:  //instance.Scores
							// Each TeamScore is read through its own length-delimited decoder,
							// which checks that it stayed inside its prefix.
							instance.Scores.Add(MessageProtocol.Response.TeamScore.DeserializeLengthDelimited(stream));
							continue;
						case 82:  //instance.Comment
							instance.Comment = ProtocolParser.ReadString(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				return instance;
			}

			public static MessageProtocol.Response.NewKingdomReplay DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.NewKingdomReplay instance)
			{
				if (instance.Users == null)
					instance.Users = new global::System.Collections.Generic.List<MessageProtocol.ReplayUserInfo>();
				if (instance.Scores == null)
					instance.Scores = new global::System.Collections.Generic.List<MessageProtocol.Response.TeamScore>();
				long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.GameResult
							instance.GameResult = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.WinnerTeamColor
							instance.WinnerTeamColor = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 66:  //instance.Users
							instance.Users.Add(MessageProtocol.ReplayUserInfo.DeserializeLengthDelimited(stream));
							continue;
						case 74:  //instance.Scores
							instance.Scores.Add(MessageProtocol.Response.TeamScore.DeserializeLengthDelimited(stream));
							continue;
						case 82:  //instance.Comment
							instance.Comment = ProtocolParser.ReadString(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			public static MessageProtocol.Response.NewKingdomReplay DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.NewKingdomReplay instance)
			{
				if (instance.Users == null)
					instance.Users = new global::System.Collections.Generic.List<MessageProtocol.ReplayUserInfo>();
				if (instance.Scores == null)
					instance.Scores = new global::System.Collections.Generic.List<MessageProtocol.Response.TeamScore>();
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
						case 40:  //instance.Sequence
							instance.Sequence = ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:  //instance.GameResult
							instance.GameResult = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:  //instance.WinnerTeamColor
							instance.WinnerTeamColor = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 66:  //instance.Users
							instance.Users.Add(MessageProtocol.ReplayUserInfo.DeserializeLengthDelimited(stream));
							continue;
						case 74:  //instance.Scores
							instance.Scores.Add(MessageProtocol.Response.TeamScore.DeserializeLengthDelimited(stream));
							continue;
						case 82:  //instance.Comment
							instance.Comment = ProtocolParser.ReadString(stream);
							continue;
						case 88:  //instance.UserNo
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
								case 0:
									throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
								case 99:  //instance.TimeStamp
									if (key.WireType != Wire.Varint)
										goto default;
									instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
									continue;
								default:
									ProtocolParser.SkipKey(stream, key);
									continue;
							}
					}
				}

				if (stream.Position != limit)
					throw new ProtocolBufferException("Read past max limit");

				return instance;
			}

			/// <summary>
			/// Writes in field order 2, 5, 6, 7, 8, 9, 10, 11, 99. GameResult and WinnerTeamColor
			/// are sign-extended ints, and the lists are written unpacked, one message per key.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.NewKingdomReplay instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				//instance.ReceiveGroup
				if (instance.ReceiveGroup != null)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
				//instance.Sequence
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				//instance.GameResult
				stream.WriteByte(48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.GameResult);
				//instance.WinnerTeamColor
				stream.WriteByte(56);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.WinnerTeamColor);
				//instance.Users
				if (instance.Users != null)
				{
					foreach (var i in instance.Users)
					{
						stream.WriteByte(66);
						msField.SetLength(0);
						MessageProtocol.ReplayUserInfo.Serialize(msField, i);
						uint length = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, length);
						stream.Write(msField.GetBuffer(), 0, (int)length);
					}
				}
				//instance.Scores
				if (instance.Scores != null)
				{
					foreach (var i in instance.Scores)
					{
						// Key 74 for each score, followed by its length and the bytes staged in
						// the scratch stream.
						stream.WriteByte(74);
						msField.SetLength(0);
						MessageProtocol.Response.TeamScore.Serialize(msField, i);
						uint length = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, length);
						stream.Write(msField.GetBuffer(), 0, (int)length);
					}
				}
				//instance.Comment
				if (instance.Comment != null)
				{
					stream.WriteByte(82);
					ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Comment));
				}
				//instance.UserNo
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				//instance.TimeStamp
				stream.WriteByte(152);
				stream.WriteByte(6);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MessageProtocol.Response.NewKingdomReplay instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.NewKingdomReplay instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Entry point for a bare envelope that fills the rest of the stream. Each nested payload
		/// inside it is still bounded by its own length prefix.
		/// </summary>
		public static MessageProtocol.Response Deserialize(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.Response();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads one length-prefixed envelope, the framing written by SerializeLengthDelimited and
		/// used for Join's record lists.
		/// </summary>
		public static MessageProtocol.Response DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.Response();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static MessageProtocol.Response DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new MessageProtocol.Response();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// The whole array is taken as one envelope without a prefix; this is the counterpart of
		/// SerializeToBytes.
		/// </summary>
		public static MessageProtocol.Response Deserialize(byte[] buffer)
		{
			var instance = new MessageProtocol.Response();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Decodes the array into an existing envelope, with the same merge behaviour and
		/// PacketType reset as the stream overload.
		/// </summary>
		public static MessageProtocol.Response Deserialize(byte[] buffer, MessageProtocol.Response instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Decodes an envelope into instance. PacketType is reset to latency first. Each payload
		/// field present is decoded into its property, merging into an existing payload object if
		/// there is one, and payloads absent from the message keep the instance's previous values.
		/// </summary>
		public static MessageProtocol.Response Deserialize(global::System.IO.Stream stream, MessageProtocol.Response instance)
		{
			if (instance.NoticeField == null)
				instance.NoticeField = new global::System.Collections.Generic.List<MessageProtocol.Response.Notice>();
			// The reset applies only to PacketType. Payload properties left by an earlier decode
			// into the same instance are not cleared.
			instance.PacketType = MessageProtocol.PacketType.latency;
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// The enum cast does not check that the number is a defined PacketType member,
					// so an unknown type arrives as its raw number.
					case 8:  //instance.PacketType
						instance.PacketType = (MessageProtocol.PacketType)ProtocolParser.ReadUInt64(stream);
						continue;
					// Payload fields 2 to 15 share one pattern: a new object when the property is
					// null, otherwise an in-place merge through the instance overload.
					case 18:  //instance.LatencyField
						if (instance.LatencyField == null)
							instance.LatencyField = MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
						continue;
					case 26:  //instance.JoinField
						if (instance.JoinField == null)
							instance.JoinField = MessageProtocol.Response.Join.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
						continue;
					case 34:  //instance.ChattingField
						if (instance.ChattingField == null)
							instance.ChattingField = MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
						continue;
					case 42:  //instance.IndividualDonationUpdateField
						if (instance.IndividualDonationUpdateField == null)
							instance.IndividualDonationUpdateField = MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance.IndividualDonationUpdateField);
						continue;
					case 50:  //instance.LoginField
						if (instance.LoginField == null)
							instance.LoginField = MessageProtocol.Response.Login.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Login.DeserializeLengthDelimited(stream, instance.LoginField);
						continue;
					case 58:  //instance.LogoutField
						if (instance.LogoutField == null)
							instance.LogoutField = MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream, instance.LogoutField);
						continue;
					case 66:  //instance.KingdomJoinField
						if (instance.KingdomJoinField == null)
							instance.KingdomJoinField = MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream, instance.KingdomJoinField);
						continue;
					case 74:  //instance.KingdomLeaveField
						if (instance.KingdomLeaveField == null)
							instance.KingdomLeaveField = MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream, instance.KingdomLeaveField);
						continue;
					case 82:  //instance.KingdomMemberPromoteField
						if (instance.KingdomMemberPromoteField == null)
							instance.KingdomMemberPromoteField = MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance.KingdomMemberPromoteField);
						continue;
					case 90:  //instance.KingdomMemberDemoteField
						if (instance.KingdomMemberDemoteField == null)
							instance.KingdomMemberDemoteField = MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream, instance.KingdomMemberDemoteField);
						continue;
					case 98:  //instance.KingdomJoinAcceptField
						if (instance.KingdomJoinAcceptField == null)
							instance.KingdomJoinAcceptField = MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream, instance.KingdomJoinAcceptField);
						continue;
					case 106:  //instance.KingdomJoinRejectField
						if (instance.KingdomJoinRejectField == null)
							instance.KingdomJoinRejectField = MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream, instance.KingdomJoinRejectField);
						continue;
					case 114:  //instance.KingdomMasterDelegationField
						if (instance.KingdomMasterDelegationField == null)
							instance.KingdomMasterDelegationField = MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance.KingdomMasterDelegationField);
						continue;
					case 122:  //instance.KingdomBanishField
						if (instance.KingdomBanishField == null)
							instance.KingdomBanishField = MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance.KingdomBanishField);
						continue;
					default:
						// Fields 16 to 18 need two-byte keys, so they are reached only here, each
						// guarded by a length-delimited wire-type check.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							// Field 16 is repeated, so every occurrence adds a Notice, whereas
							// fields 17 and 18 each merge into a single object.
							case 16:  //instance.NoticeField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								instance.NoticeField.Add(MessageProtocol.Response.Notice.DeserializeLengthDelimited(stream));
								continue;
							case 17:  //instance.ChangeNicknameField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								if (instance.ChangeNicknameField == null)
									instance.ChangeNicknameField = MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream);
								else
									MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance.ChangeNicknameField);
								continue;
							case 18:  //instance.NewKingdomReplayField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								if (instance.NewKingdomReplayField == null)
									instance.NewKingdomReplayField = MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream);
								else
									MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance.NewKingdomReplayField);
								continue;
							default:
								// Field numbers above 18, and known numbers that arrive with the
								// wrong wire type, are skipped here.
								ProtocolParser.SkipKey(stream, key);
								continue;
						}
				}
			}

			return instance;
		}

		public static MessageProtocol.Response DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response instance)
		{
			if (instance.NoticeField == null)
				instance.NoticeField = new global::System.Collections.Generic.List<MessageProtocol.Response.Notice>();
			// The reset happens before the prefix is read, so PacketType is latency even if
			// reading the prefix fails.
			instance.PacketType = MessageProtocol.PacketType.latency;
			// Left-to-right evaluation means ReadUInt32 consumes the prefix before Position is
			// sampled. Starting at Position 0 with a one-byte prefix holding 20, the limit is 21.
			long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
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
							instance.LatencyField = MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
						continue;
					case 26:  //instance.JoinField
						if (instance.JoinField == null)
							instance.JoinField = MessageProtocol.Response.Join.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
						continue;
					case 34:  //instance.ChattingField
						if (instance.ChattingField == null)
							instance.ChattingField = MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
						continue;
					case 42:  //instance.IndividualDonationUpdateField
						if (instance.IndividualDonationUpdateField == null)
							instance.IndividualDonationUpdateField = MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance.IndividualDonationUpdateField);
						continue;
					case 50:  //instance.LoginField
						if (instance.LoginField == null)
							instance.LoginField = MessageProtocol.Response.Login.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Login.DeserializeLengthDelimited(stream, instance.LoginField);
						continue;
					case 58:  //instance.LogoutField
						if (instance.LogoutField == null)
							instance.LogoutField = MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream, instance.LogoutField);
						continue;
					case 66:  //instance.KingdomJoinField
						if (instance.KingdomJoinField == null)
							instance.KingdomJoinField = MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream, instance.KingdomJoinField);
						continue;
					case 74:  //instance.KingdomLeaveField
						if (instance.KingdomLeaveField == null)
							instance.KingdomLeaveField = MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream, instance.KingdomLeaveField);
						continue;
					case 82:  //instance.KingdomMemberPromoteField
						if (instance.KingdomMemberPromoteField == null)
							instance.KingdomMemberPromoteField = MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance.KingdomMemberPromoteField);
						continue;
					case 90:  //instance.KingdomMemberDemoteField
						if (instance.KingdomMemberDemoteField == null)
							instance.KingdomMemberDemoteField = MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream, instance.KingdomMemberDemoteField);
						continue;
					case 98:  //instance.KingdomJoinAcceptField
						if (instance.KingdomJoinAcceptField == null)
							instance.KingdomJoinAcceptField = MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream, instance.KingdomJoinAcceptField);
						continue;
					case 106:  //instance.KingdomJoinRejectField
						if (instance.KingdomJoinRejectField == null)
							instance.KingdomJoinRejectField = MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream, instance.KingdomJoinRejectField);
						continue;
					case 114:  //instance.KingdomMasterDelegationField
						if (instance.KingdomMasterDelegationField == null)
							instance.KingdomMasterDelegationField = MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance.KingdomMasterDelegationField);
						continue;
					case 122:  //instance.KingdomBanishField
						if (instance.KingdomBanishField == null)
							instance.KingdomBanishField = MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance.KingdomBanishField);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							case 16:  //instance.NoticeField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								instance.NoticeField.Add(MessageProtocol.Response.Notice.DeserializeLengthDelimited(stream));
								continue;
							case 17:  //instance.ChangeNicknameField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								if (instance.ChangeNicknameField == null)
									instance.ChangeNicknameField = MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream);
								else
									MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance.ChangeNicknameField);
								continue;
							case 18:  //instance.NewKingdomReplayField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								if (instance.NewKingdomReplayField == null)
									instance.NewKingdomReplayField = MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream);
								else
									MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance.NewKingdomReplayField);
								continue;
							default:
								ProtocolParser.SkipKey(stream, key);
								continue;
						}
				}
			}

			// Payloads decoded by the length-delimited readers in this file also check their own
			// limits, so a field overrunning a payload throws there before this outer check is
			// reached.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			return instance;
		}

		/// <summary>
		/// Prefix-free variant with a body length given by the caller. PacketType is still reset to
		/// latency first.
		/// </summary>
		public static MessageProtocol.Response DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response instance)
		{
			if (instance.NoticeField == null)
				instance.NoticeField = new global::System.Collections.Generic.List<MessageProtocol.Response.Notice>();
			instance.PacketType = MessageProtocol.PacketType.latency;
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
							instance.LatencyField = MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
						continue;
					case 26:  //instance.JoinField
						if (instance.JoinField == null)
							instance.JoinField = MessageProtocol.Response.Join.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
						continue;
					case 34:  //instance.ChattingField
						if (instance.ChattingField == null)
							instance.ChattingField = MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
						continue;
					case 42:  //instance.IndividualDonationUpdateField
						if (instance.IndividualDonationUpdateField == null)
							instance.IndividualDonationUpdateField = MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance.IndividualDonationUpdateField);
						continue;
					case 50:  //instance.LoginField
						if (instance.LoginField == null)
							instance.LoginField = MessageProtocol.Response.Login.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Login.DeserializeLengthDelimited(stream, instance.LoginField);
						continue;
					case 58:  //instance.LogoutField
						if (instance.LogoutField == null)
							instance.LogoutField = MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream, instance.LogoutField);
						continue;
					case 66:  //instance.KingdomJoinField
						if (instance.KingdomJoinField == null)
							instance.KingdomJoinField = MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream, instance.KingdomJoinField);
						continue;
					case 74:  //instance.KingdomLeaveField
						if (instance.KingdomLeaveField == null)
							instance.KingdomLeaveField = MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream, instance.KingdomLeaveField);
						continue;
					case 82:  //instance.KingdomMemberPromoteField
						if (instance.KingdomMemberPromoteField == null)
							instance.KingdomMemberPromoteField = MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance.KingdomMemberPromoteField);
						continue;
					case 90:  //instance.KingdomMemberDemoteField
						if (instance.KingdomMemberDemoteField == null)
							instance.KingdomMemberDemoteField = MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream, instance.KingdomMemberDemoteField);
						continue;
					case 98:  //instance.KingdomJoinAcceptField
						if (instance.KingdomJoinAcceptField == null)
							instance.KingdomJoinAcceptField = MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream, instance.KingdomJoinAcceptField);
						continue;
					case 106:  //instance.KingdomJoinRejectField
						if (instance.KingdomJoinRejectField == null)
							instance.KingdomJoinRejectField = MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream, instance.KingdomJoinRejectField);
						continue;
					case 114:  //instance.KingdomMasterDelegationField
						if (instance.KingdomMasterDelegationField == null)
							instance.KingdomMasterDelegationField = MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance.KingdomMasterDelegationField);
						continue;
					case 122:  //instance.KingdomBanishField
						if (instance.KingdomBanishField == null)
							instance.KingdomBanishField = MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance.KingdomBanishField);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							case 16:  //instance.NoticeField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								instance.NoticeField.Add(MessageProtocol.Response.Notice.DeserializeLengthDelimited(stream));
								continue;
							case 17:  //instance.ChangeNicknameField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								if (instance.ChangeNicknameField == null)
									instance.ChangeNicknameField = MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream);
								else
									MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance.ChangeNicknameField);
								continue;
							case 18:  //instance.NewKingdomReplayField
								if (key.WireType != Wire.LengthDelimited)
									goto default;
								if (instance.NewKingdomReplayField == null)
									instance.NewKingdomReplayField = MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream);
								else
									MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance.NewKingdomReplayField);
								continue;
							default:
								ProtocolParser.SkipKey(stream, key);
								continue;
						}
				}
			}

			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			return instance;
		}

		/// <summary>
		/// Writes PacketType, then each non-null payload in field order 2 to 18, each framed as
		/// key, length and body. Nothing ties the payloads to PacketType, so every payload that is
		/// set gets written.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			//instance.PacketType
			stream.WriteByte(8);
			// The enum value goes out as its underlying number through a ulong cast.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
			//instance.LatencyField
			if (instance.LatencyField != null)
			{
				stream.WriteByte(18);
				msField.SetLength(0);
				MessageProtocol.Response.Latency.Serialize(msField, instance.LatencyField);
				// Measured after Latency.Serialize has finished writing into the scratch stream,
				// so the prefix equals the body size.
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.JoinField
			if (instance.JoinField != null)
			{
				stream.WriteByte(26);
				msField.SetLength(0);
				// Join.Serialize pops its own scratch stream, so it can stage its records while
				// this level's stream is holding the Join body.
				MessageProtocol.Response.Join.Serialize(msField, instance.JoinField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.ChattingField
			if (instance.ChattingField != null)
			{
				stream.WriteByte(34);
				msField.SetLength(0);
				MessageProtocol.Response.Chatting.Serialize(msField, instance.ChattingField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.IndividualDonationUpdateField
			if (instance.IndividualDonationUpdateField != null)
			{
				stream.WriteByte(42);
				msField.SetLength(0);
				MessageProtocol.Response.IndividualDonationUpdate.Serialize(msField, instance.IndividualDonationUpdateField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.LoginField
			if (instance.LoginField != null)
			{
				stream.WriteByte(50);
				msField.SetLength(0);
				MessageProtocol.Response.Login.Serialize(msField, instance.LoginField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.LogoutField
			if (instance.LogoutField != null)
			{
				stream.WriteByte(58);
				msField.SetLength(0);
				MessageProtocol.Response.Logout.Serialize(msField, instance.LogoutField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomJoinField
			if (instance.KingdomJoinField != null)
			{
				stream.WriteByte(66);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomJoin.Serialize(msField, instance.KingdomJoinField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomLeaveField
			if (instance.KingdomLeaveField != null)
			{
				stream.WriteByte(74);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomLeave.Serialize(msField, instance.KingdomLeaveField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomMemberPromoteField
			if (instance.KingdomMemberPromoteField != null)
			{
				stream.WriteByte(82);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomMemberPromote.Serialize(msField, instance.KingdomMemberPromoteField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomMemberDemoteField
			if (instance.KingdomMemberDemoteField != null)
			{
				stream.WriteByte(90);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomMemberDemote.Serialize(msField, instance.KingdomMemberDemoteField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomJoinAcceptField
			if (instance.KingdomJoinAcceptField != null)
			{
				stream.WriteByte(98);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomJoinAccept.Serialize(msField, instance.KingdomJoinAcceptField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomJoinRejectField
			if (instance.KingdomJoinRejectField != null)
			{
				stream.WriteByte(106);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomJoinReject.Serialize(msField, instance.KingdomJoinRejectField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomMasterDelegationField
			if (instance.KingdomMasterDelegationField != null)
			{
				stream.WriteByte(114);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomMasterDelegation.Serialize(msField, instance.KingdomMasterDelegationField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.KingdomBanishField
			if (instance.KingdomBanishField != null)
			{
				stream.WriteByte(122);
				msField.SetLength(0);
				MessageProtocol.Response.KingdomBanish.Serialize(msField, instance.KingdomBanishField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.NoticeField
			if (instance.NoticeField != null)
			{
				foreach (var i in instance.NoticeField)
				{
					// Key 130, 1 for each notice: 16 << 3 | 2 = 130, split into a low group of 2
					// plus the continuation bit, then 1.
					stream.WriteByte(130);
					stream.WriteByte(1);
					msField.SetLength(0);
					MessageProtocol.Response.Notice.Serialize(msField, i);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
			}
			//instance.ChangeNicknameField
			if (instance.ChangeNicknameField != null)
			{
				// Field 17, key 138, 1, written once because ChangeNicknameField is a single
				// message.
				stream.WriteByte(138);
				stream.WriteByte(1);
				msField.SetLength(0);
				MessageProtocol.Response.ChangeNickname.Serialize(msField, instance.ChangeNicknameField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			//instance.NewKingdomReplayField
			if (instance.NewKingdomReplayField != null)
			{
				// Field 18, key 146, 1, written last among the payloads to keep ascending order.
				stream.WriteByte(146);
				stream.WriteByte(1);
				msField.SetLength(0);
				MessageProtocol.Response.NewKingdomReplay.Serialize(msField, instance.NewKingdomReplayField);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			// Pushed back only after the last payload, because the same scratch stream served
			// every nested field above.
			ProtocolParser.Stack.Push(msField);
		}

		/// <summary>
		/// Returns a fresh array holding just the envelope bytes without a length prefix, suitable
		/// for Deserialize(byte[]).
		/// </summary>
		public static byte[] SerializeToBytes(MessageProtocol.Response instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes the byte count and then the envelope, the framing that DeserializeLengthDelimited
		/// and Join's record lists expect.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}
#pragma warning restore 1591, 0612, 3021
