// Stand-in for the SilentOrbit ProtocolBuffers runtime (ProtocolParser): reads and writes the protobuf wire format.
using System.IO;
using System.Text;

namespace SilentOrbit.ProtocolBuffers
{
    /// <summary>
    /// Varints are little-endian groups of 7 bits, the high bit set on every byte but the last.
    /// A key is the varint (field number &lt;&lt; 3 | wire type). Length-delimited values are a
    /// varint byte count followed by that many bytes.
    /// </summary>
    public static class ProtocolParser
    {
        public static readonly MemoryStreamStack Stack = new MemoryStreamStack();

        #region Varint

        public static ulong ReadUInt64(Stream stream)
        {
            ulong value = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                int b = stream.ReadByte();
                if (b == -1)
                    throw new EndOfStreamException();

                value |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                    return value;
            }
            throw new ProtocolBufferException("Varint longer than 10 bytes");
        }

        /// <summary>
        /// A 32-bit field may arrive as a full 64-bit varint (a negative int32 is sign-extended);
        /// only the low 32 bits are kept.
        /// </summary>
        public static uint ReadUInt32(Stream stream)
        {
            return (uint)ReadUInt64(stream);
        }

        public static void WriteUInt64(Stream stream, ulong value)
        {
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        public static void WriteUInt32(Stream stream, uint value)
        {
            WriteUInt64(stream, value);
        }

        public static bool ReadBool(Stream stream)
        {
            return ReadUInt64(stream) != 0;
        }

        public static void WriteBool(Stream stream, bool value)
        {
            stream.WriteByte(value ? (byte)1 : (byte)0);
        }

        #endregion

        #region Length-delimited

        public static string ReadString(Stream stream)
        {
            return Encoding.UTF8.GetString(ReadBytes(stream));
        }

        public static void WriteBytes(Stream stream, byte[] value)
        {
            WriteUInt32(stream, (uint)value.Length);
            stream.Write(value, 0, value.Length);
        }

        private static byte[] ReadBytes(Stream stream)
        {
            uint length = ReadUInt32(stream);
            byte[] buffer = new byte[length];
            ReadExactly(stream, buffer, (int)length);
            return buffer;
        }

        private static void ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
        }

        #endregion

        #region Keys

        /// <summary>
        /// firstByte is the key's first byte, already taken from the stream by the caller; any
        /// further key bytes are read here.
        /// </summary>
        public static Key ReadKey(byte firstByte, Stream stream)
        {
            ulong value = firstByte;
            if ((firstByte & 0x80) != 0)
                value = (firstByte & 0x7FUL) | (ReadUInt64(stream) << 7);

            if (value >> 3 > uint.MaxValue)
                throw new ProtocolBufferException("Field number out of range");
            return new Key((uint)(value >> 3), (Wire)(value & 7));
        }

        /// <summary>
        /// Reads past the value of a key whose field the caller does not know. A group start skips
        /// every field up to its matching group end.
        /// </summary>
        public static void SkipKey(Stream stream, Key key)
        {
            switch (key.WireType)
            {
                case Wire.Varint:
                    ReadUInt64(stream);
                    return;
                case Wire.Fixed64:
                    Skip(stream, 8);
                    return;
                case Wire.LengthDelimited:
                    Skip(stream, ReadUInt32(stream));
                    return;
                case Wire.Fixed32:
                    Skip(stream, 4);
                    return;
                case Wire.Start:
                    while (true)
                    {
                        int b = stream.ReadByte();
                        if (b == -1)
                            throw new EndOfStreamException();

                        Key inner = ReadKey((byte)b, stream);
                        if (inner.WireType == Wire.End)
                        {
                            if (inner.Field != key.Field)
                                throw new ProtocolBufferException("Group " + key.Field + " closed by field " + inner.Field);
                            return;
                        }
                        SkipKey(stream, inner);
                    }
                case Wire.End:
                    throw new ProtocolBufferException("Group end without a start: field " + key.Field);
                default:
                    throw new ProtocolBufferException("Unknown wire type: " + (int)key.WireType);
            }
        }

        private static void Skip(Stream stream, long count)
        {
            if (stream.CanSeek)
            {
                if (stream.Position + count > stream.Length)
                    throw new EndOfStreamException();
                stream.Seek(count, SeekOrigin.Current);
                return;
            }

            byte[] buffer = new byte[4096];
            while (count > 0)
            {
                int read = stream.Read(buffer, 0, (int)System.Math.Min(buffer.Length, count));
                if (read <= 0)
                    throw new EndOfStreamException();
                count -= read;
            }
        }

        #endregion
    }
}
