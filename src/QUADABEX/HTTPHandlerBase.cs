using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Base of the game's HTTP server handlers. A request goes out as a POST of its values as one
    /// JSON object to "base address/path"; the reply is JSON. A reply object holding a non-zero
    /// "errorCode" (a MainServerErrorCode) is a server error: it opens the error popup, and the codes
    /// that end the session send the player back to Login. The response callback runs only for a
    /// good reply, from this handler's coroutine on the main thread.
    /// </summary>
    public abstract class HTTPHandlerBase : MonoBehaviour
    {
        public const string ERROR_CODE_KEY = "errorCode";

        public delegate void ResponseDelegate(HTTPResponse res, params object[] param);
        // Returns true when the caller took the error, so no common popup opens.
        public delegate bool ServerErrorDelegate(MainServerErrorCode errorCode);

        private static readonly HttpClient _httpClient = new HttpClient();

        protected abstract string GetServerAddress();

        public void SendRequest(HTTPRequest request, ResponseDelegate responseDelegate, params object[] param)
        {
            SendRequestWithErrorDelegate(request, responseDelegate, null, param);
        }

        public void SendRequestWithErrorDelegate(HTTPRequest request, ResponseDelegate responseDelegate, ServerErrorDelegate serverErrorDelegate, params object[] param)
        {
            StartCoroutine(RequestFlow(request, responseDelegate, serverErrorDelegate, param));
        }

        private IEnumerator RequestFlow(HTTPRequest request, ResponseDelegate responseDelegate, ServerErrorDelegate serverErrorDelegate, object[] param)
        {
            string url = GetServerAddress().TrimEnd('/') + "/" + request.path;
            Task<string> task = Post(url, request.ToJson());
            while (task.IsCompleted == false)
            {
                yield return null;
            }

            HTTPResponse response = null;
            if (task.Status == TaskStatus.RanToCompletion)
            {
                try
                {
                    response = HTTPResponse.Parse(task.Result);
                }
                catch (Newtonsoft.Json.JsonException e)
                {
                    Debug.LogError("[HTTPHandler] " + request.path + ", reply is not JSON: " + e.Message);
                }
            }
            else
            {
                Debug.LogError("[HTTPHandler] " + request.path + ", request failed: " + task.Exception);
            }

            if (response == null)
            {
                // 서버에 닿지 못함: 다시 보내기를 묻는다.
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(736), string.Empty,
                    () => SendRequestWithErrorDelegate(request, responseDelegate, serverErrorDelegate, param), string.Empty, null);
                yield break;
            }

            int errorCode = response.DecodeInt(ERROR_CODE_KEY);
            if (errorCode != 0)
            {
                ProcessServerError(request.path, errorCode, serverErrorDelegate);
                yield break;
            }

            if (responseDelegate != null)
            {
                responseDelegate(response, param);
            }
        }

        private static async Task<string> Post(string url, string body)
        {
            using (StringContent content = new StringContent(body, Encoding.UTF8, "application/json"))
            using (HttpResponseMessage message = await _httpClient.PostAsync(url, content))
            {
                return await message.Content.ReadAsStringAsync();
            }
        }

        private void ProcessServerError(string path, int errorCode, ServerErrorDelegate serverErrorDelegate)
        {
            MainServerErrorCode serverErrorCode = (MainServerErrorCode)errorCode;
            Debug.LogWarning("[HTTPHandler] " + path + ", server error= " + serverErrorCode);

            if (serverErrorDelegate != null && serverErrorDelegate(serverErrorCode))
            {
                return;
            }

            // As the socket handler does: a code without a row leaves the text empty.
            string message = string.Empty;
            TableMainServerErrorData tableData = TableMainServerError.GetData(errorCode);
            if (tableData != null)
            {
                message = tableData.message;
            }

            System.Action yesAction = null;
            if (IsSessionEndError(serverErrorCode))
            {
                yesAction = () => SceneChanger.ChangeScene(SceneList.Login);
            }

            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), message, string.Empty, yesAction, string.Empty, null);
        }

        // The login is no longer good: the player has to sign in again.
        private static bool IsSessionEndError(MainServerErrorCode serverErrorCode)
        {
            switch (serverErrorCode)
            {
                case MainServerErrorCode.UserNoRequired:
                case MainServerErrorCode.InvalidUserNo:
                case MainServerErrorCode.AnotherUsersKey:
                case MainServerErrorCode.KeyRequired:
                case MainServerErrorCode.InvalidKey:
                case MainServerErrorCode.KeyExpired:
                case MainServerErrorCode.ServerInMaintenanceMode:
                case MainServerErrorCode.CallGetUserFirst:
                case MainServerErrorCode.DuplicateLogin:
                    return true;
            }

            return false;
        }
    }
}
