/*
 * Contract for objects that copy their state out and reset from another.
 */
using Org.BouncyCastle.Utilities;

namespace Org.BouncyCastle.Utilities
{
    public interface IMemoable
    {
        IMemoable Copy();
        void Reset(IMemoable other);
    }
}
