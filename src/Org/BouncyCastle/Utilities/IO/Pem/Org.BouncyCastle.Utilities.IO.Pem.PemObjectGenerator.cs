/*
 * Contract for any source that builds a PemObject when asked.
 */
using Org.BouncyCastle.Utilities.IO.Pem;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    public interface PemObjectGenerator
    {
        PemObject Generate();
    }
}
