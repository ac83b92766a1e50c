/*
 * Reports a finished tutorial battle or ladder battle against the AI to the server. Each method
 * sends the result and tile points. On reply, it first applies the user's changed values to
 * storage, then passes the decoded reward numbers to the caller.
 */
using QUADABEX;

namespace FENNODEX
{
    public partial class GameInfoNetManager
    {
        // The reply: "shopItemNo" (the pack won), "tilePoint", "gold" and the user's new "wealth".
        public void RequestTutorialBattleResult(GameResult gameResult, int tilePoint, System.Action<int, int, int> responseAction)
        {
            HTTPRequest request = CreateRequest("tutorial/battle/result");
            // GameResult is sent as its integer value, so renumbering the enum changes what the
            // server receives.
            request.EncodeInt("resultType", (int)gameResult);
            request.EncodeInt("tilePoint", tilePoint);
            Send(request, (HTTPResponse res) =>
            {
                // User changes are applied before the callback, so the callback already sees the
                // new wealth in StorageUser.
                ApplyUserChanges(res);
                responseAction(res.DecodeInt("shopItemNo"), res.DecodeInt("tilePoint"), res.DecodeInt("gold"));
            });
        }

        // As the tutorial result, with the AI battle's token and the "ladderPointDelta".
        public void RequestLadderAIBattleResult(string aiBattleToken, int tilePoint, GameResult gameResult, int aiLadderPoint, System.Action<int, int, int, int> responseAction)
        {
            HTTPRequest request = CreateRequest("ladder/ai/battle/result");
            // The AI battle token is sent under the key "matchingToken".
            request.EncodeStr("matchingToken", aiBattleToken);
            request.EncodeInt("resultType", (int)gameResult);
            request.EncodeInt("tilePoint", tilePoint);
            // The AI's ladder point is sent along with the result.
            request.EncodeInt("ladderPoint", aiLadderPoint);
            Send(request, (HTTPResponse res) =>
            {
                ApplyUserChanges(res);
                responseAction(res.DecodeInt("shopItemNo"), res.DecodeInt("tilePoint"), res.DecodeInt("gold"), res.DecodeInt("ladderPointDelta"));
            });
        }
    }
}
