/*
 * Protocol-buffer message holding a line index and a list of tile indexes. The Deserialize
 * variants read a whole stream, a length-prefixed section or a section of given length, and all of
 * them decode each key through ReadField. Serialize writes field 1 and then one field 2 entry per
 * tile index, both as varints. Reading into an existing instance appends to its TileIdxs instead
 * of clearing it.
 */
using System.Collections.Generic;
using System.IO;

using SilentOrbit.ProtocolBuffers;

namespace Protocol
{
    [System.Serializable]
    public class Line
    {
        public int LineIdx { get; set; }
        public List<int> TileIdxs { get; set; }

        /// <summary>
        /// Reads to the end of the stream into a new instance.
        /// </summary>
        public static Line Deserialize(Stream stream)
        {
            Line instance = new Line();
            Deserialize(stream, instance);
            return instance;
        }

        public static Line DeserializeLengthDelimited(Stream stream)
        {
            Line instance = new Line();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static Line DeserializeLength(Stream stream, int length)
        {
            Line instance = new Line();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static Line Deserialize(byte[] buffer)
        {
            Line instance = new Line();
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        /// <summary>
        /// Fills the given instance. TileIdxs is created only when it is null, so existing entries
        /// are kept and new ones are appended.
        /// </summary>
        public static Line Deserialize(byte[] buffer, Line instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        /// <summary>
        /// Keeps reading keys until ReadByte returns -1, so the whole rest of the stream is treated
        /// as one message; a stream carrying several messages needs the length-delimited form.
        /// </summary>
        public static Line Deserialize(Stream stream, Line instance)
        {
            if (instance.TileIdxs == null)
                instance.TileIdxs = new List<int>();

            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                ReadField(stream, keyByte, instance);
            }

            return instance;
        }

        public static Line DeserializeLengthDelimited(Stream stream, Line instance)
        {
            if (instance.TileIdxs == null)
                instance.TileIdxs = new List<int>();

            // Reads the varint length prefix and turns it into an absolute end position. For
            // example, a prefix of 5 read when the position is 10 gives a limit of 15; this needs
            // a stream that reports Position.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            ReadUntil(stream, limit, instance);

            return instance;
        }

        public static Line DeserializeLength(Stream stream, int length, Line instance)
        {
            if (instance.TileIdxs == null)
                instance.TileIdxs = new List<int>();

            // Same limit rule as the length-delimited form, but the length is supplied by the
            // caller instead of read from the stream.
            long limit = stream.Position + length;
            ReadUntil(stream, limit, instance);

            return instance;
        }

        private static void ReadUntil(Stream stream, long limit, Line instance)
        {
            while (true)
            {
                // Stops exactly at the limit. Being past it means a field ran beyond the declared
                // length, which throws.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;

                    throw new ProtocolBufferException("Read past max limit");
                }

                int keyByte = stream.ReadByte();
                // Reaching end of stream before the limit means the message was cut short.
                if (keyByte == -1)
                    throw new EndOfStreamException();

                ReadField(stream, keyByte, instance);
            }
        }

        private static void ReadField(Stream stream, int keyByte, Line instance)
        {
            // Key bytes are protobuf tags (field number shifted left by 3, OR wire type): 8 is
            // field 1 as a varint and 16 is field 2 as a varint.
            switch (keyByte)
            {
                case 8:
                    // The varint is read as ulong and truncated to int, so a negative LineIdx
                    // written as a sign-extended ulong reads back as the same value.
                    instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 16:
                    // Each field 2 occurrence appends one entry, so the indexes accumulate in
                    // stream order.
                    instance.TileIdxs.Add((int)ProtocolParser.ReadUInt64(stream));
                    return;
            }

            // Any other key is parsed in full and skipped, so unknown fields are ignored; field
            // number 0 is rejected as a corrupt stream.
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            if (key.Field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

            ProtocolParser.SkipKey(stream, key);
        }

        public static void Serialize(Stream stream, Line instance)
        {
            MemoryStream msField = ProtocolParser.Stack.Pop();

            // LineIdx is always written, even when it is 0.
            stream.WriteByte((byte)8);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);

            // A null list writes no field 2 entries, and reading that back gives an empty list.
            if (instance.TileIdxs != null)
            {
                foreach (int tileIdx in instance.TileIdxs)
                {
                    stream.WriteByte((byte)16);
                    ProtocolParser.WriteUInt64(stream, (ulong)tileIdx);
                }
            }

            ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// Returns the encoded message body with no length prefix.
        /// </summary>
        public static byte[] SerializeToBytes(Line instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the byte count as a varint and then the body, which is the form
        /// DeserializeLengthDelimited reads; a 3-byte body is written as the prefix byte 3 followed
        /// by those 3 bytes.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, Line instance)
        {
            byte[] data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
