/*
 * Builds the join request for the PvP battle server from the stored battle token and this user's
 * number, and sends it as a Matching packet. OnJoinServer calls it once the connection is up.
 */
using QUADABEX;

namespace FENNODEX
{
    public partial class PVPNetHandler_Clone
    {
        // Waits for the PvP protocol's join request (Request.Matching: BattleToken, UserNo).
        partial void SendMatchingRequest()
        {
            Protocol.Request request = new Protocol.Request();
            request.Matching = new Protocol.Request.MatchingReq();
            request.Matching.BattleToken = _battleToken;
            request.Matching.UserNo = GSingleton<StorageUser>.instance.userNo;
            Send(Protocol.PacketType.Matching, request);
        }
    }
}
