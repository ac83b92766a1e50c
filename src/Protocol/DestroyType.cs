/*
 * Values for DestroyUnitReq.DestroyType, sent on the wire as a varint.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  public enum DestroyType
  {
    NONE = 0,
    NORMAL_DESTROY = 1,
    RETURN_MANA = 2,
  }
}
#pragma warning restore 1591, 0612, 3021
