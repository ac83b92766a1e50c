// Stand-in for the SilentOrbit ProtocolBuffers runtime (ProtocolBufferException): thrown on malformed protobuf input.
using System;

namespace SilentOrbit.ProtocolBuffers
{
    public class ProtocolBufferException : Exception
    {
        public ProtocolBufferException(string message) : base(message)
        {
        }
    }
}
