using System.Collections.Generic;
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
        public delegate void NickCheckDelegate(bool hasPunctuation, bool hasWhitespace, bool hasProhibitedWord, bool invalidLength, bool duplicated, string prohibitedWords);

        private HTTPRequest CreateRequest(string path)
        {
            HTTPRequest request = new HTTPRequest(path);
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            return request;
        }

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

        /// <summary>
        /// The reply holds the five flags and the prohibited words; the server's nickname error codes
        /// reach the callback as the same flags.
        /// </summary>
        public void RequestNickCheck(string nick, NickCheckDelegate responseAction)
        {
            HTTPRequest request = CreateRequest("nick/check");
            request.EncodeStr("nick", nick);
            Send(request, (HTTPResponse res) =>
            {
                responseAction(res.DecodeBool("hasPunctuation"), res.DecodeBool("hasWhitespace"), res.DecodeBool("hasProhibitedWord"),
                               res.DecodeBool("invalidLength"), res.DecodeBool("duplicated"), res.DecodeStr("prohibitedWords"));
            },
            (MainServerErrorCode errorCode) =>
            {
                switch (errorCode)
                {
                    case MainServerErrorCode.NickHasProhibitedWord:
                        responseAction(false, false, true, false, false, null);
                        return true;
                    case MainServerErrorCode.NicknameRequired:
                    case MainServerErrorCode.NicknameTooLong:
                        responseAction(false, false, false, true, false, null);
                        return true;
                    case MainServerErrorCode.DuplicateNickname:
                    case MainServerErrorCode.SameAsCurrentNick:
                        responseAction(false, false, false, false, true, null);
                        return true;
                }

                return false;
            });
        }

        public void RequestNickSet(string nick, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("user/nick/set");
            request.EncodeStr("nick", nick);
            Send(request, (HTTPResponse res) => responseAction());
        }
    }
}
