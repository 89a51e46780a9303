// Stand-in for UnityEngine.Networking: a texture download over HttpClient (which honours the
// http_proxy setting), awaited by a coroutine as an AsyncOperation.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        internal byte[] data;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        internal UnityWebRequest(string url) => this.url = url;

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public UnityWebRequestAsyncOperation SendWebRequest() => new(Task.Run(Fetch));

        async Task Fetch()
        {
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(url);
                data = await response.Content.ReadAsByteArrayAsync();
                isHttpError = !response.IsSuccessStatusCode;
                if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        internal Texture2D Texture() => Texture2D.Decode(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), data);

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, which frees the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly Task task;
        internal UnityWebRequestAsyncOperation(Task task) => this.task = task;
        public override bool isDone => task.IsCompleted;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new(uri);
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest request) => request.Texture();
    }
}
