// Stand-in for the Unity engine's web requests: real HTTP GETs through HttpClient. When the variable
// WEB_BASE_URL is set, each request goes to its scheme, host and port with the request's own path and
// query, while url keeps what the code gave.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError,
        }

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private Task _sending;

        internal UnityWebRequest(string url, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; }

        internal bool isDone => _sending != null && _sending.IsCompleted;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, new DownloadHandler());
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _sending = _sending ?? Send();
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            try
            {
                string baseUrl = Environment.GetEnvironmentVariable("WEB_BASE_URL");
                Uri target = string.IsNullOrEmpty(baseUrl) ? new Uri(url) : new Uri(new Uri(baseUrl), new Uri(url).PathAndQuery);
                using (HttpResponseMessage response = await client.GetAsync(target))
                {
                    downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                    int code = (int)response.StatusCode;
                    error = code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null;
                    result = code >= 400 ? Result.ProtocolError : Result.Success;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                result = Result.ConnectionError;
            }
        }

        /// <summary> Nothing native to release; calling it again is harmless. </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone => webRequest.isDone;
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D _texture;

        /// <summary> A texture for PNG or JPEG bytes, else null. </summary>
        public Texture2D texture
        {
            get
            {
                bool png = data != null && data.Length > 8 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
                bool jpeg = data != null && data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
                _texture = _texture ?? (png || jpeg ? new Texture2D() : null);
                return _texture;
            }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, new DownloadHandlerTexture());
        }
    }
}
