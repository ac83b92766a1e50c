using System.IO;
using Org.BouncyCastle.Utilities.Encoders;

namespace Org.BouncyCastle.Utilities.Encoders
{

    //
    // Summary:
    //     Encode and decode byte arrays (typically from binary to printable chars).
    public interface IEncoder
    {
        //
        // Summary:
        //     encode the input data producing a base 64 encoded byte array.
        //
        // Returns:
        //     the number of bytes produced.
        int Encode(byte[] data, int off, int length, Stream outStream);

        //
        // Summary:
        //     decode the base 64 encoded input data.
        //
        // Returns:
        //     the number of bytes produced.
        int Decode(byte[] data, int off, int length, Stream outStream);

        //
        // Summary:
        //     decode the base 64 encoded string data.
        //
        // Returns:
        //     the number of bytes produced.
        int DecodeString(string data, Stream outStream);
    }
}
