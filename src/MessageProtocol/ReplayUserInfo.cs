/*
 * Converts a ReplayUserInfo, a player record with numbers, two strings, kingdom emblem settings
 * and a list of Card messages, to and from the protocol buffer wire format. The three readers
 * differ only in where they stop: at end of stream, at a varint length prefix, or at a
 * caller-given length. Each reader fills an instance that a wrapper overload creates or receives.
 * Cards are read with Card.DeserializeLengthDelimited and written through a scratch stream from
 * ProtocolParser.Stack, so that each card carries its own length. SerializeLengthDelimited adds an
 * outer prefix for embedding in other messages.
 */
using SilentOrbit.ProtocolBuffers;

#pragma warning disable 1591, 0612, 3021
namespace MessageProtocol
{
	/// <summary>
	/// A player of a kingdom replay, with the kingdom mark and the cards played.
	/// </summary>
	[global::System.Serializable]
	public class ReplayUserInfo
	{
		public ReplayUserInfo() {}

		/// <summary>
		/// Field 1, tag 8, a varint.
		/// </summary>
		public ulong UserNo { get; set; }
		/// <summary>
		/// Field 2, tag 18 = 2 &lt;&lt; 3 | 2, is a length-delimited UTF-8 string. It is left off
		/// the wire when null.
		/// </summary>
		public string Nick { get; set; }
		/// <summary>
		/// Every int field goes out through a (ulong) cast and comes back through an (int) cast. -1
		/// becomes the ten-byte varint of 18446744073709551615 and truncates back to -1, so
		/// negative values survive at the cost of ten bytes.
		/// </summary>
		public int Level { get; set; }
		public int Tier { get; set; }
		public int TeamColor { get; set; }
		public ulong KingdomNo { get; set; }
		/// <summary>
		/// Field 7, tag 58 = 7 &lt;&lt; 3 | 2, a string omitted when null, like Nick.
		/// </summary>
		public string KingdomName { get; set; }
		public int KingdomMarkPattern { get; set; }
		public int KingdomMarkPatternColor { get; set; }
		public int KingdomMarkSymbol { get; set; }
		public int KingdomMarkSymbolColor { get; set; }
		public int KingdomMarkBorder { get; set; }
		/// <summary>
		/// A repeated field 13: tag 106 = 13 &lt;&lt; 3 | 2 appears once per card, and each card is
		/// a length-delimited Card message.
		/// </summary>
		public global::System.Collections.Generic.List<MessageProtocol.Card> Cards { get; set; }

		public static MessageProtocol.ReplayUserInfo Deserialize(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.ReplayUserInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static MessageProtocol.ReplayUserInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new MessageProtocol.ReplayUserInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static MessageProtocol.ReplayUserInfo DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new MessageProtocol.ReplayUserInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static MessageProtocol.ReplayUserInfo Deserialize(byte[] buffer)
		{
			var instance = new MessageProtocol.ReplayUserInfo();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static MessageProtocol.ReplayUserInfo Deserialize(byte[] buffer, MessageProtocol.ReplayUserInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static MessageProtocol.ReplayUserInfo Deserialize(global::System.IO.Stream stream, MessageProtocol.ReplayUserInfo instance)
		{
			// The readers add to Cards instead of replacing it, so the list is created only when
			// missing. Filling an instance that already holds cards puts the decoded ones after
			// them. No other field is reset, so a field absent from the input keeps its earlier
			// value.
			if (instance.Cards == null)
				instance.Cards = new global::System.Collections.Generic.List<MessageProtocol.Card>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					case 8:  //instance.UserNo
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:  //instance.Nick
						instance.Nick = ProtocolParser.ReadString(stream);
						continue;
					case 24:  //instance.Level
						// Only the low 32 bits of the decoded varint are kept. An unchecked cast
						// never throws, even for values above int range.
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:  //instance.Tier
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:  //instance.TeamColor
						instance.TeamColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 48:  //instance.KingdomNo
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 58:  //instance.KingdomName
						instance.KingdomName = ProtocolParser.ReadString(stream);
						continue;
					case 64:  //instance.KingdomMarkPattern
						instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:  //instance.KingdomMarkPatternColor
						instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 80:  //instance.KingdomMarkSymbol
						instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 88:  //instance.KingdomMarkSymbolColor
						instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:  //instance.KingdomMarkBorder
						instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 106:  //instance.Cards
						// Each tag-106 entry holds one card behind its own length prefix, so cards
						// are decoded one at a time and keep their wire order.
						instance.Cards.Add(MessageProtocol.Card.DeserializeLengthDelimited(stream));
						continue;
					default:
						// An unmatched byte begins a possibly multi-byte key. Field 0 is treated
						// as corrupt input, and any other unknown field is skipped by wire type.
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

		public static MessageProtocol.ReplayUserInfo DeserializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.ReplayUserInfo instance)
		{
			if (instance.Cards == null)
				instance.Cards = new global::System.Collections.Generic.List<MessageProtocol.Card>();
			// The prefix is read before Position, so the limit is measured from the first byte
			// after the prefix. This reader needs a stream that reports Position.
			long limit = ProtocolParser.ReadUInt32(stream) + stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Within the promised length, end of stream means the input was truncated.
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
					case 24:  //instance.Level
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:  //instance.Tier
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:  //instance.TeamColor
						instance.TeamColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 48:  //instance.KingdomNo
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 58:  //instance.KingdomName
						instance.KingdomName = ProtocolParser.ReadString(stream);
						continue;
					case 64:  //instance.KingdomMarkPattern
						instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:  //instance.KingdomMarkPatternColor
						instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 80:  //instance.KingdomMarkSymbol
						instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 88:  //instance.KingdomMarkSymbolColor
						instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:  //instance.KingdomMarkBorder
						instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 106:  //instance.Cards
						instance.Cards.Add(MessageProtocol.Card.DeserializeLengthDelimited(stream));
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

			// A card or string that reaches past the limit leaves Position beyond it. That is
			// reported here as an overrun.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			return instance;
		}

		public static MessageProtocol.ReplayUserInfo DeserializeLength(global::System.IO.Stream stream, int length, MessageProtocol.ReplayUserInfo instance)
		{
			if (instance.Cards == null)
				instance.Cards = new global::System.Collections.Generic.List<MessageProtocol.Card>();
			// The length comes from the caller and no prefix is consumed. Otherwise this matches
			// the length-delimited reader.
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
					case 24:  //instance.Level
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:  //instance.Tier
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:  //instance.TeamColor
						instance.TeamColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 48:  //instance.KingdomNo
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 58:  //instance.KingdomName
						instance.KingdomName = ProtocolParser.ReadString(stream);
						continue;
					case 64:  //instance.KingdomMarkPattern
						instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:  //instance.KingdomMarkPatternColor
						instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 80:  //instance.KingdomMarkSymbol
						instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 88:  //instance.KingdomMarkSymbolColor
						instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:  //instance.KingdomMarkBorder
						instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 106:  //instance.Cards
						instance.Cards.Add(MessageProtocol.Card.DeserializeLengthDelimited(stream));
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

		public static void Serialize(global::System.IO.Stream stream, MessageProtocol.ReplayUserInfo instance)
		{
			// One scratch stream serves every card. It returns to ProtocolParser.Stack only after
			// all fields are written.
			var msField = ProtocolParser.Stack.Pop();
			//instance.UserNo
			stream.WriteByte(8);
			// Scalar fields are written even when zero. Nick, KingdomName and the card list appear
			// only when non-null.
			ProtocolParser.WriteUInt64(stream, instance.UserNo);
			//instance.Nick
			if (instance.Nick != null)
			{
				stream.WriteByte(18);
				// WriteBytes puts the byte count before the bytes, which is the layout ReadString
				// expects for tag 18. A 3-letter ASCII nick takes one tag byte, one length byte
				// and three data bytes.
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
			}
			//instance.Level
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
			//instance.Tier
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Tier);
			//instance.TeamColor
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TeamColor);
			//instance.KingdomNo
			stream.WriteByte(48);
			ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
			//instance.KingdomName
			if (instance.KingdomName != null)
			{
				stream.WriteByte(58);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingdomName));
			}
			//instance.KingdomMarkPattern
			stream.WriteByte(64);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPattern);
			//instance.KingdomMarkPatternColor
			stream.WriteByte(72);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPatternColor);
			//instance.KingdomMarkSymbol
			stream.WriteByte(80);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbol);
			//instance.KingdomMarkSymbolColor
			stream.WriteByte(88);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbolColor);
			//instance.KingdomMarkBorder
			stream.WriteByte(96);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkBorder);
			//instance.Cards
			if (instance.Cards != null)
			{
				// An empty list writes nothing, the same as a null one, so both come back as an
				// empty list after reading.
				foreach (var i in instance.Cards)
				{
					stream.WriteByte(106);
					// Clearing the scratch stream before each card keeps the bytes of the previous
					// card out of this card's length and body.
					msField.SetLength(0);
					MessageProtocol.Card.Serialize(msField, i);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					// GetBuffer exposes the stream's internal array, which can be longer than its
					// content, so only the first length bytes are copied. A 7-byte card writes
					// 106, 7 and then those 7 bytes.
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
			}
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(MessageProtocol.ReplayUserInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray trims to the written bytes, so the array length is the encoded size.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MessageProtocol.ReplayUserInfo instance)
		{
			// The body is encoded in full before its length prefix is written. A 20-byte body is
			// preceded by the single byte 20.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}
#pragma warning restore 1591, 0612, 3021
