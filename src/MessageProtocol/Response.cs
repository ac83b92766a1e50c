/*
 * Reads and writes protocol buffer wire format for several partial nested classes of Response,
 * using SilentOrbit's ProtocolParser for varints, strings and keys. Each class keeps its message
 * fields as plain properties. The stream readers differ only in where they stop: at the end of the
 * stream, at a varint length prefix read first, or at a length the caller passes. The public
 * convenience overloads create an instance or wrap a byte array and then call those readers.
 * Serialize writes every field in ascending field-number order with hard-coded key bytes,
 * borrowing a pooled MemoryStream from ProtocolParser.Stack to measure the nested GroupInfo before
 * writing its length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace MessageProtocol
{
public partial class Response
{
	public partial class KingdomLeave
	{
		
		/// <summary>
		/// Merges fields into the given instance from the current position until exactly length
		/// bytes are consumed, then returns that same instance; fields not present keep their
		/// earlier values. For example, position 10 and length 20 give a limit of 30.
		/// </summary>
		public static MessageProtocol.Response.KingdomLeave DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomLeave instance)
		{
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				// Keys for fields 1 to 15 fit in one byte, so they are matched directly on this
				// byte without decoding a full key.
				int keyByte = stream.ReadByte();
				// Inside a bounded read, reaching the end of the stream before the limit is an
				// error, unlike the unbounded Deserialize that stops quietly.
				if(keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch(keyByte)
				{
				// 18 is (2 << 3) | 2, meaning field 2 with a length-delimited wire type. An
				// existing ReceiveGroup is merged into rather than replaced, so a field that
				// appears twice combines both parts.
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
					continue;
				// 40 is (5 << 3) | 0, meaning field 5 as a varint.
				case 40:  //instance.Sequence
					instance.Sequence = ProtocolParser.ReadUInt64(stream);
					continue;
				// 88 is (11 << 3) | 0, meaning field 11 as a varint.
				case 88:  //instance.UserNo
					instance.UserNo = ProtocolParser.ReadUInt64(stream);
					continue;
				// 98 is (12 << 3) | 2, meaning field 12 as a length-prefixed string that pairs
				// with the UTF-8 bytes Serialize writes.
				case 98:  //instance.Nick
					instance.Nick = ProtocolParser.ReadString(stream);
					continue;
				default:
					{
						// Any other first byte is decoded here as a full key, with the byte
						// already read passed in. Fields numbered 16 and above arrive this way
						// because their keys take more than one byte.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				// Field number 0 is not valid in the protocol buffer format, so it means the
				// reader has lost its place in the stream.
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				// Field 99 is accepted only as a varint. Another wire type jumps to the skip
				// branch so that the wrong number of bytes is not read. Casting back to long
				// restores negative values that Serialize wrote as ulong.
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							// Unknown fields are skipped according to their wire type. Extra
							// fields from a sender with a larger schema then do not break parsing.
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					// This break only leaves the switch. The loop then reads the next key.
					break;
				}
			}
			// A field whose bytes cross the limit leaves the position past it. That case throws
			// here instead of returning data that overlaps whatever follows.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		
		/// <summary>
		/// Writes the message body with no length prefix. ReceiveGroup and Nick must be non-null.
		/// If the Nick check fails, the earlier fields have already been written to stream.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomLeave instance)
		{
			// The borrowed buffer only measures the nested message and goes back to the pool at
			// the end of the method.
			var ms = ProtocolParser.Stack.Pop();
			//instance.ReceiveGroup
			if(instance.ReceiveGroup == null)
				throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
			stream.WriteByte(18);
			// Clears whatever a previous user left in the pooled buffer. GroupInfo must be
			// serialized before its bytes, because its byte length has to be written first as the
			// prefix.
			ms.SetLength(0);
			GroupInfo.Serialize(ms, instance.ReceiveGroup);
			uint length_instance_ReceiveGroup = (uint)ms.Length;
			ProtocolParser.WriteUInt32(stream, length_instance_ReceiveGroup);
			// GetBuffer returns the backing array, which can be longer than the data, so exactly
			// the measured length is copied.
			stream.Write(ms.GetBuffer(), 0, (int)length_instance_ReceiveGroup);
			
			//instance.Sequence
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, instance.Sequence);
			
			//instance.UserNo
			stream.WriteByte(88);
			ProtocolParser.WriteUInt64(stream, instance.UserNo);
			
			//instance.Nick
			if(instance.Nick == null)
				throw new global::System.ArgumentNullException("Nick", "Required by proto specification.");
			stream.WriteByte(98);
			// The prefix counts UTF-8 bytes, not characters. For example, "é" is one character but
			// two bytes.
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
			// 152, 6 is the varint of key (99 << 3) | 0 = 792. Since 792 = 6 × 128 + 24, the low
			// group 24 with the continuation bit set gives 152, and 6 follows.
			stream.WriteByte(152);
			stream.WriteByte(6);
			// A negative TimeStamp becomes a large ulong and takes ten varint bytes. The reader
			// casts it back to the same long.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
			ProtocolParser.Stack.Push(ms);
		}
		
		/// <summary>
		/// Serializes into a fresh MemoryStream. ToArray copies only the written bytes, so the
		/// result is exactly the message body.
		/// </summary>
		public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomLeave instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				MessageProtocol.Response.KingdomLeave.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Puts a varint byte count in front of the body so that DeserializeLengthDelimited knows
		/// where to stop. For example, a 300-byte body gets the prefix 172, 2, because 300 = 2 ×
		/// 128 + 44 and 44 with the continuation bit is 172.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomLeave instance)
		{
			byte[] buffer = MessageProtocol.Response.KingdomLeave.SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Field 2. It is null on a fresh instance until it is set or read, and Serialize refuses a
		/// null value.
		/// </summary>
		public GroupInfo ReceiveGroup { get; set; }
		public ulong Sequence { get; set; }
		public ulong UserNo { get; set; }
		public string Nick { get; set; }
		/// <summary>
		/// Field 99. It is stored signed but sent as an unsigned varint.
		/// </summary>
		public long TimeStamp { get; set; }
	}
	
	[global::System.Serializable]
	public partial class KingdomBanish
	{
		
		/// <summary>
		/// Leaves every reference property null, so Serialize throws until ReceiveGroup,
		/// KingUserNick and TargetUserNick are set.
		/// </summary>
		public KingdomBanish(){}
		
		/// <summary>
		/// Reads into a new instance until the stream ends, so the stream must hold nothing after
		/// this message.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish Deserialize(global::System.IO.Stream stream)
		{
			MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
			MessageProtocol.Response.KingdomBanish.Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads a varint byte count first, then reads only that many bytes into a new instance.
		/// This leaves any following data on the stream unread.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
			MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Creates an instance and reads exactly length bytes from the current position.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish DeserializeLength(global::System.IO.Stream stream, int length)
		{
			MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
			MessageProtocol.Response.KingdomBanish.DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Treats the whole array as one message body with no length prefix.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish Deserialize(byte[] buffer)
		{
			MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				MessageProtocol.Response.KingdomBanish.Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges the array's fields into an existing instance. Fields not present in the array
		/// keep their old values.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish Deserialize(byte[] buffer, MessageProtocol.Response.KingdomBanish instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				MessageProtocol.Response.KingdomBanish.Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads until the stream runs out, with no limit. An end of stream between fields finishes
		/// normally, but on a stream carrying further messages this would consume them too.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomBanish instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
				{
					// End of stream is the only way this loop ends, and it returns the fields read
					// so far.
					break;
				}
				switch (keyByte)
				{
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
					continue;
				case 40:  //instance.Sequence
					instance.Sequence = ProtocolParser.ReadUInt64(stream);
					continue;
				// Field 11 as a varint.
				case 88:  //instance.KingUserNo
					instance.KingUserNo = ProtocolParser.ReadUInt64(stream);
					continue;
				case 98:  //instance.KingUserNick
					instance.KingUserNick = ProtocolParser.ReadString(stream);
					continue;
				// 104 is (13 << 3) | 0, meaning field 13 as a varint.
				case 104:  //instance.TargetUserNo
					instance.TargetUserNo = ProtocolParser.ReadUInt64(stream);
					continue;
				// 114 is (14 << 3) | 2, meaning field 14 as a length-prefixed string.
				case 114:  //instance.TargetUserNick
					instance.TargetUserNick = ProtocolParser.ReadString(stream);
					continue;
				default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				// Field 16 has a two-byte key, so it can only be reached through the decoded key
				// and never through the single-byte switch.
				case 16:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
					}					continue;
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					break;
				}
			}
			return instance;
		}
		
		
		/// <summary>
		/// Reads a varint byte count, then parses as DeserializeLength does. The limit is taken
		/// after the prefix is read, so the prefix bytes are not counted. For example, a prefix of
		/// 5 read at position 0 leaves position 1 and a limit of 6.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomBanish instance)
		{
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if(keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch(keyByte)
				{
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				case 16:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
					}					continue;
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					break;
				}
			}
			// Throws when the last field ran past the prefixed length.
			if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		
		/// <summary>
		/// Same field handling as the unbounded reader, but bounded to length bytes, with an error
		/// on early end of stream or overrun.
		/// </summary>
		public static MessageProtocol.Response.KingdomBanish DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomBanish instance)
		{
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if(keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch(keyByte)
				{
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				case 16:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
					}					continue;
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					break;
				}
			}
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		
		/// <summary>
		/// Writes fields 2, 5, 11, 12, 13, 14, 16 and 99 in that order. The three reference fields
		/// are checked just before each is written, so a late null leaves a partly written stream.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomBanish instance)
		{
			// The pooled buffer only measures ReceiveGroup. It is pushed back after the last
			// field.
			var ms = ProtocolParser.Stack.Pop();
			//instance.ReceiveGroup
			if(instance.ReceiveGroup == null)
				throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
			stream.WriteByte(18);
			ms.SetLength(0);
			GroupInfo.Serialize(ms, instance.ReceiveGroup);
			uint length_instance_ReceiveGroup = (uint)ms.Length;
			ProtocolParser.WriteUInt32(stream, length_instance_ReceiveGroup);
			// Only the measured length is copied, because the backing array may be larger.
			stream.Write(ms.GetBuffer(), 0, (int)length_instance_ReceiveGroup);
			
			//instance.Sequence
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, instance.Sequence);
			
			//instance.KingUserNo
			stream.WriteByte(88);
			ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
			
			//instance.KingUserNick
			if(instance.KingUserNick == null)
				throw new global::System.ArgumentNullException("KingUserNick", "Required by proto specification.");
			// Field 12 as a UTF-8 string whose prefix is its byte count.
			stream.WriteByte(98);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
			
			//instance.TargetUserNo
			stream.WriteByte(104);
			ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
			
			//instance.TargetUserNick
			if(instance.TargetUserNick == null)
				throw new global::System.ArgumentNullException("TargetUserNick", "Required by proto specification.");
			// Field 14 as a UTF-8 string.
			stream.WriteByte(114);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
			
			//instance.KingdomNo
			stream.WriteByte(128);
			// 128, 1 is the varint of key (16 << 3) | 0 = 128. The low seven bits are 0 with the
			// continuation bit set, which gives 128, and 1 follows.
			stream.WriteByte(1);
			ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
			// The key for field 99 as a varint, encoded the same way as in KingdomLeave.
			stream.WriteByte(152);
			stream.WriteByte(6);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
			ProtocolParser.Stack.Push(ms);
		}
		
		/// <summary>
		/// Returns only the body bytes, with no length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomBanish instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				MessageProtocol.Response.KingdomBanish.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Adds the varint length prefix that DeserializeLengthDelimited expects.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomBanish instance)
		{
			byte[] buffer = MessageProtocol.Response.KingdomBanish.SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		public GroupInfo ReceiveGroup { get; set; }
		public ulong Sequence { get; set; }
		public ulong KingUserNo { get; set; }
		public string KingUserNick { get; set; }
		public ulong TargetUserNo { get; set; }
		public string TargetUserNick { get; set; }
		/// <summary>
		/// Field 16. It is written with a two-byte key.
		/// </summary>
		public ulong KingdomNo { get; set; }
		/// <summary>
		/// Field 99. Negative values survive the ulong round trip.
		/// </summary>
		public long TimeStamp { get; set; }
	}
	
	[global::System.Serializable]
	public partial class KingdomMemberPromote
	{
		
		/// <summary>
		/// References start null, so ReceiveGroup, KingUserNick and TargetUserNick must be set
		/// before Serialize.
		/// </summary>
		public KingdomMemberPromote(){}
		
		/// <summary>
		/// Reads a new instance up to the end of the stream.
		/// </summary>
		public static MessageProtocol.Response.KingdomMemberPromote Deserialize(global::System.IO.Stream stream)
		{
			MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
			MessageProtocol.Response.KingdomMemberPromote.Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads a varint length, then exactly that many bytes.
		/// </summary>
		public static MessageProtocol.Response.KingdomMemberPromote DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
			MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MessageProtocol.Response.KingdomMemberPromote DeserializeLength(global::System.IO.Stream stream, int length)
		{
			MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
			MessageProtocol.Response.KingdomMemberPromote.DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// The array must hold one whole message body without a prefix.
		/// </summary>
		public static MessageProtocol.Response.KingdomMemberPromote Deserialize(byte[] buffer)
		{
			MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				MessageProtocol.Response.KingdomMemberPromote.Deserialize(ms, instance);
			return instance;
		}
		
		public static MessageProtocol.Response.KingdomMemberPromote Deserialize(byte[] buffer, MessageProtocol.Response.KingdomMemberPromote instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				MessageProtocol.Response.KingdomMemberPromote.Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Same unbounded reading as KingdomBanish, with one more field: PromotedMemberType.
		/// </summary>
		public static MessageProtocol.Response.KingdomMemberPromote Deserialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
				{
					break;
				}
				switch (keyByte)
				{
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
				// 120 is (15 << 3) | 0. Field 15 is the highest field number whose key still fits
				// in one byte.
				case 120:  //instance.PromotedMemberType
					instance.PromotedMemberType = ProtocolParser.ReadUInt64(stream);
					continue;
				default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				// Field 16 is the first field here whose key needs two bytes, so it comes through
				// the decoded key.
				case 16:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
					}					continue;
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					break;
				}
			}
			return instance;
		}
		
		
		/// <summary>
		/// Length-prefixed reader. The limit starts after the prefix, and a field ending beyond it
		/// throws.
		/// </summary>
		public static MessageProtocol.Response.KingdomMemberPromote DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
		{
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if(keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch(keyByte)
				{
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
				case 120:  //instance.PromotedMemberType
					instance.PromotedMemberType = ProtocolParser.ReadUInt64(stream);
					continue;
				default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				case 16:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
					}					continue;
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					break;
				}
			}
			if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		
		/// <summary>
		/// Bounded by the caller's length rather than a prefix in the stream.
		/// </summary>
		public static MessageProtocol.Response.KingdomMemberPromote DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.Response.KingdomMemberPromote instance)
		{
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if(keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch(keyByte)
				{
				case 18:  //instance.ReceiveGroup
					
					if(instance.ReceiveGroup == null)
						instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
					else
						GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
				case 120:  //instance.PromotedMemberType
					instance.PromotedMemberType = ProtocolParser.ReadUInt64(stream);
					continue;
				default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
				case 0:
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				case 16:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
					}					continue;
				case 99:
					{
						if(key.WireType != Wire.Varint)
							goto default;
						instance.TimeStamp = (long)ProtocolParser.ReadUInt64(stream);
					}					continue;
						default:
							ProtocolParser.SkipKey(stream, key);
							break;
						}
					}
					break;
				}
			}
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		
		/// <summary>
		/// Same order as KingdomBanish, with field 15 written between fields 14 and 16. The nested
		/// group is again measured in the pooled buffer first.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			//instance.ReceiveGroup
			if(instance.ReceiveGroup == null)
				throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
			stream.WriteByte(18);
			ms.SetLength(0);
			GroupInfo.Serialize(ms, instance.ReceiveGroup);
			uint length_instance_ReceiveGroup = (uint)ms.Length;
			ProtocolParser.WriteUInt32(stream, length_instance_ReceiveGroup);
			stream.Write(ms.GetBuffer(), 0, (int)length_instance_ReceiveGroup);
			
			//instance.Sequence
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, instance.Sequence);
			
			//instance.KingUserNo
			stream.WriteByte(88);
			ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
			
			//instance.KingUserNick
			if(instance.KingUserNick == null)
				throw new global::System.ArgumentNullException("KingUserNick", "Required by proto specification.");
			stream.WriteByte(98);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
			
			//instance.TargetUserNo
			stream.WriteByte(104);
			ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
			
			//instance.TargetUserNick
			if(instance.TargetUserNick == null)
				throw new global::System.ArgumentNullException("TargetUserNick", "Required by proto specification.");
			stream.WriteByte(114);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
			
			//instance.PromotedMemberType
			stream.WriteByte(120);
			// PromotedMemberType goes out as a varint under single-byte key 120.
			ProtocolParser.WriteUInt64(stream, instance.PromotedMemberType);
			
			//instance.KingdomNo
			stream.WriteByte(128);
			// Second byte of the two-byte key 128, 1 for field 16.
			stream.WriteByte(1);
			ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
			// The key for field 99 is 152, 6.
			stream.WriteByte(152);
			stream.WriteByte(6);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TimeStamp);
			ProtocolParser.Stack.Push(ms);
		}
		
		public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomMemberPromote instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				MessageProtocol.Response.KingdomMemberPromote.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Adds the varint length prefix in front of the serialized body.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
		{
			byte[] buffer = MessageProtocol.Response.KingdomMemberPromote.SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		public GroupInfo ReceiveGroup { get; set; }
		public ulong Sequence { get; set; }
		public ulong KingUserNo { get; set; }
		public string KingUserNick { get; set; }
		public ulong TargetUserNo { get; set; }
		public string TargetUserNick { get; set; }
		/// <summary>
		/// Field 15. It is read and written as an unsigned varint.
		/// </summary>
		public ulong PromotedMemberType { get; set; }
		public ulong KingdomNo { get; set; }
		public long TimeStamp { get; set; }
	}
	
	[global::System.Serializable]
	public partial class KingdomMasterDelegation
	{
		
		/// <summary>
		/// All references start null.
		/// </summary>
		public KingdomMasterDelegation(){}
		
		/// <summary>
		/// Reads until the end of the stream into a new instance.
		/// </summary>
		public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(global::System.IO.Stream stream)
		{
			MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
			MessageProtocol.Response.KingdomMasterDelegation.Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads a length-prefixed message into a new instance.
		/// </summary>
		public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
			MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads exactly length bytes into a new instance.
		/// </summary>
		public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLength(global::System.IO.Stream stream, int length)
		{
			MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
			MessageProtocol.Response.KingdomMasterDelegation.DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Wraps the array in a MemoryStream and reads it to its end as one message.
		/// </summary>
		public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(byte[] buffer)
		{
			MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				MessageProtocol.Response.KingdomMasterDelegation.Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges the array's fields into the given instance and returns that same instance.
		/// </summary>
		public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(byte[] buffer, MessageProtocol.Response.KingdomMasterDelegation instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				MessageProtocol.Response.KingdomMasterDelegation.Deserialize(ms, instance);
			return instance;
		}
	}
	
}
}
