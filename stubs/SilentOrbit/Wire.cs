// Stand-in for the SilentOrbit ProtocolBuffers runtime (Wire): the six protobuf wire types, by their numbers on the wire.
namespace SilentOrbit.ProtocolBuffers
{
    public enum Wire
    {
        Varint = 0,
        Fixed64 = 1,
        LengthDelimited = 2,
        Start = 3,
        End = 4,
        Fixed32 = 5,
    }
}
