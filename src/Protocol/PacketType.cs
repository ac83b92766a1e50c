#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// Packet kind carried in the PacketHeader.
  /// </summary>
  public enum PacketType
  {
    None = 0,
    Ping = 1,
    Matching = 2,
    GameStart = 3,
    UnitSummon = 4,
    TileChange = 5,
    DestroyUnit = 6,
    GameResult = 7,
    Emoticon = 8,
    PlunderCard = 9,
    Leave = 10,
  }
}
#pragma warning restore 1591, 0612, 3021
