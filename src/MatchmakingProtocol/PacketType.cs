/*
 * Wire values for Request.PacketType, sent as a varint; Request has nested fields only for the
 * values 0 through 6.
 */
#pragma warning disable 1591, 0612, 3021
namespace MatchmakingProtocol
{
  public enum PacketType
  {
    latency = 0,
    join = 1,
    requestOfficialMatch = 2,
    cancelOfficialMatch = 3,
    openCustomizeMatch = 4,
    attendCustomizeMatch = 5,
    closeCustomizeMatch = 6,
    successMatchmaking = 7,
    aiBattleRecommend = 8,
  }
}
#pragma warning restore 1591, 0612, 3021
