/*
 * Builds the replay file's path from the persistent data folder, the user's number and the file
 * name, and checks that the file exists. It then posts the file's bytes, with the token and the
 * name, to the server's upload endpoint. The method is async void, so the caller's call returns at
 * the first await, and the outcome reaches only the log.
 */
using System.IO;
using System.Net.Http;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Uploads a stored replay battle file to the game server ("replay/upload", a multipart form of
    /// "token", "fileName" and "file") with the token from GameInfoNetManager.RequestReplayUploadToken.
    /// Nothing waits for the answer; it is only logged.
    /// </summary>
    public class ReplayNetManager : GSingleton<ReplayNetManager>
    {
        private const string BATTLE_DATA_FILE_PATH = "ReplayBattle";

        /// <summary>
        /// One static HttpClient serves every upload, instead of a new client for each request.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        public async void RequestReplayBattleDataUpload(string fileName, string token)
        {
            // For example, user 5 and name "abc" give persistentDataPath +
            // "/ReplayBattle/5/abc.dat".
            string filePath = Application.persistentDataPath + "/" + BATTLE_DATA_FILE_PATH + "/" + GSingleton<StorageUser>.instance.userNo + "/" + fileName + ".dat";
            if (File.Exists(filePath) == false)
            {
                Debug.LogError("[ReplayNetManager] RequestReplayBattleDataUpload, no file. path= " + filePath);
                return;
            }

            // TrimEnd avoids a double slash when the configured URL already ends with '/'.
            string url = GSingleton<PJConfigHandler>.instance.gameServerURL.TrimEnd('/') + "/replay/upload";
            try
            {
                using (MultipartFormDataContent content = new MultipartFormDataContent())
                {
                    content.Add(new StringContent(token), "token");
                    content.Add(new StringContent(fileName), "fileName");
                    // The whole file is read into memory before it is sent. Its form file name
                    // gets the same ".dat" suffix as the local file.
                    content.Add(new ByteArrayContent(File.ReadAllBytes(filePath)), "file", fileName + ".dat");
                    using (HttpResponseMessage message = await _httpClient.PostAsync(url, content))
                    {
                        Debug.Log("[ReplayNetManager] RequestReplayBattleDataUpload, " + fileName + " status= " + message.StatusCode);
                    }
                }
            }
            catch (HttpRequestException e)
            {
                Debug.LogError("[ReplayNetManager] RequestReplayBattleDataUpload, failed: " + e.Message);
            }
        }
    }
}
