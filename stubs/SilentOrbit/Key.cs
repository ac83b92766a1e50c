// Stand-in for the SilentOrbit ProtocolBuffers runtime (Key): a field key split into field number and wire type.
namespace SilentOrbit.ProtocolBuffers
{
    public class Key
    {
        public Key(uint field, Wire wireType)
        {
            Field = field;
            WireType = wireType;
        }

        public uint Field { get; set; }
        public Wire WireType { get; set; }

        public override string ToString()
        {
            return "[Key: " + Field + ", " + WireType + "]";
        }
    }
}
