/*
 * Carries message-server traffic over a socket.io connection, in the same shape as the matchmaking
 * handler but with MessageProtocol types. The connect call passes a hash of
 * MessageProtocol.Response and a non-live flag, then registers ResponseBinaryFromServer. Outgoing
 * requests are serialized and sent under an event name. Each incoming binary event is deserialized
 * and handed to the delegate set through SetProcessResponseDataDelegate. Key and duplicate-login
 * errors disconnect and send the player back toward login.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// socket.io link to the message server. Requests go out as MessageProtocol.Request bytes; every
    /// binary event is read as a MessageProtocol.Response and handed to MessageServerManager_Clone.
    /// </summary>
    public class MessageNetHandler_Clone : SocketIONetHandlerBase
    {
        public delegate bool ProcessResponseDataDelegate(MessageProtocol.Response responseData);

        /// <summary>
        /// Computed once from MessageProtocol.Response when the class is first used, and reused on
        /// every connect.
        /// </summary>
        private static readonly string PROTOCOL_VERSION_HASH = ProtocolVersionHash.Of(typeof(MessageProtocol.Response));

        private ProcessResponseDataDelegate _processResponseDataDelegate = null;

        public override void ConnectToServer(string serverUrl)
        {
            ConnectToServer(serverUrl, PROTOCOL_VERSION_HASH, !GSingleton<PJConfigHandler>.instance.IsLive());
            // Connecting clears the listeners, so this one is added after it.
            AddBinaryResponseDelegate(ResponseBinaryFromServer);
        }

        public void SetProcessResponseDataDelegate(ProcessResponseDataDelegate processResponseDataDelegate)
        {
            _processResponseDataDelegate = processResponseDataDelegate;
        }

        public void SendBinaryData(string eventName, MessageProtocol.Request request)
        {
            Send(eventName, MessageProtocol.Request.SerializeToBytes(request));
        }

        private bool ResponseBinaryFromServer(string eventName, byte[] bytes)
        {
            // Without a registered handler, the method returns false and does not deserialize the
            // bytes.
            if (_processResponseDataDelegate == null)
            {
                return false;
            }

            return _processResponseDataDelegate(MessageProtocol.Response.Deserialize(bytes));
        }

        protected override bool ProcessServerError(MainServerErrorCode serverErrorCode, string errorMessage)
        {
            switch (serverErrorCode)
            {
                // 로그인이 끝났다: 다시 로그인한다.
                case MainServerErrorCode.KeyExpired:
                case MainServerErrorCode.InvalidKey:
                case MainServerErrorCode.AnotherUsersKey:
                case MainServerErrorCode.DuplicateLogin:
                    // Disconnects before the popup opens. The popup's single button calls
                    // ChangeToLoginScene, and returning true keeps these four codes from being
                    // treated as unhandled.
                    DisconnectFromServer(true);
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), errorMessage, string.Empty, ChangeToLoginScene, string.Empty, null);
                    return true;
            }

            return false;
        }
    }
}
