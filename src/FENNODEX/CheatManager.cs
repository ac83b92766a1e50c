using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Cheat commands typed into the chat of a build with cheats on: a line starting with
    /// CHEAT_PREFIX is sent to the game server, which applies it.
    /// </summary>
    public class CheatManager : GSingleton<CheatManager>
    {
        private const string CHEAT_PREFIX = "/";

        public bool IsCheatCode(string text)
        {
            return string.IsNullOrEmpty(text) == false && text.StartsWith(CHEAT_PREFIX);
        }

        public void UseCheatCode(string text)
        {
            HTTPRequest request = new HTTPRequest("cheat");
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            request.EncodeStr("code", text.Substring(CHEAT_PREFIX.Length));

            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseCheatCode);
        }

        private void ResponseCheatCode(HTTPResponse res, params object[] param)
        {
            MonoSingleton<ToastMessage>.instance.SetMessage("[System] Cheat applied.", 0.75f);
        }
    }
}
