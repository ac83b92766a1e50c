/*
 * Builds the credentialed requests that this class's request methods use, and checks or sets a
 * nickname. CreateRequest stamps each request with the user number and key that StorageUser holds
 * at that moment. The nickname check answers through one delegate in two ways: from the reply's
 * flags, or from an error handler that turns certain server error codes into a single matching
 * flag.
 */
using QUADABEX;

namespace FENNODEX
{
    public partial class GameInfoNetManager
    {
        /// <summary>
        /// The flags come in this order from both the reply and the error handler. prohibitedWords
        /// is null whenever the answer comes from an error code.
        /// </summary>
        public delegate void NickCheckDelegate(bool hasPunctuation, bool hasWhitespace, bool hasProhibitedWord, bool invalidLength, bool duplicated, string prohibitedWords);

        private HTTPRequest CreateRequest(string path)
        {
            HTTPRequest request = new HTTPRequest(path);
            // The credentials are read at call time, so each request carries whatever StorageUser
            // holds when it is created.
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            return request;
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
                // The handler returns true after answering the caller through responseAction. Any
                // other code reaches the final return false, and the caller gets no answer from
                // here.
                switch (errorCode)
                {
                    case MainServerErrorCode.NickHasProhibitedWord:
                        responseAction(false, false, true, false, false, null);
                        return true;
                    // A missing name and a too-long name both count as invalidLength. For example,
                    // NicknameTooLong calls responseAction(false, false, false, true, false,
                    // null).
                    case MainServerErrorCode.NicknameRequired:
                    case MainServerErrorCode.NicknameTooLong:
                        responseAction(false, false, false, true, false, null);
                        return true;
                    case MainServerErrorCode.DuplicateNickname:
                    // Picking the name the user already has is reported the same way as a name
                    // taken by someone else.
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
            // Nothing is read from the reply; only success reaches the callback.
            Send(request, (HTTPResponse res) => responseAction());
        }
    }
}
