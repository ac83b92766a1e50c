// Stand-in for the SilentOrbit ProtocolBuffers runtime (ProtocolParser.Stack): a pool of scratch MemoryStreams for nested messages.
using System.Collections.Generic;
using System.IO;

namespace SilentOrbit.ProtocolBuffers
{
    public class MemoryStreamStack
    {
        private readonly Stack<MemoryStream> _streams = new Stack<MemoryStream>();

        /// <summary>
        /// Hands out a pooled stream, or a new one when the pool is empty. The caller truncates it
        /// before use.
        /// </summary>
        public MemoryStream Pop()
        {
            lock (_streams)
            {
                if (_streams.Count > 0)
                    return _streams.Pop();
            }
            return new MemoryStream();
        }

        public void Push(MemoryStream stream)
        {
            lock (_streams)
            {
                _streams.Push(stream);
            }
        }
    }
}
