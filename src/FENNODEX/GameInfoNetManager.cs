using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The game server's requests that callers make by name. Each sends its values with the user's
    /// number and key through GameHTTPHandler_Clone, applies what the reply changes in the user's
    /// storage and hands the parsed reply to the caller's callback. Paths the game names are kept;
    /// the others are the method's name after "Request", one lower-case word a path part
    /// (RequestNickCheck: "nick/check").
    /// </summary>
    public partial class GameInfoNetManager : GSingleton<GameInfoNetManager>
    {
        private void Send(HTTPRequest request, System.Action<HTTPResponse> responseAction, HTTPHandlerBase.ServerErrorDelegate serverErrorDelegate = null)
        {
            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequestWithErrorDelegate(request, (HTTPResponse res, object[] param) => responseAction(res), serverErrorDelegate);
        }

        public void RequestMyInfo(string key, ulong userNo, System.Action<HTTPResponse> responseAction)
        {
            HTTPRequest request = new HTTPRequest("my/info");
            request.EncodeUInt64("userNo", userNo);
            request.EncodeStr("key", key);
            Send(request, responseAction);
        }
    }
}
