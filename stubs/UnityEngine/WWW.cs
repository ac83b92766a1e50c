// Stand-in for the Unity engine (UnityEngine.WWW): a GET through HttpClient on a background task; yield it to wait until isDone.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient();
        private volatile bool _isDone;
        private byte[] _bytes = new byte[0];
        private string _error;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch(url));
        }

        public string url { get; }
        public bool isDone => _isDone;

        /// <summary>Null on success; else "&lt;code&gt; &lt;reason&gt;" or the transport error.</summary>
        public string error => _isDone ? _error : null;

        public byte[] bytes => _isDone ? _bytes : new byte[0];
        public string text => _isDone ? Encoding.UTF8.GetString(_bytes) : "";

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await _client.GetAsync(url))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            _isDone = true;
        }

        public void Dispose()
        {
        }
    }
}
