// Stand-in for UnityEngine WWW/WWWForm and UnityEngine.Networking.UnityWebRequest (engine): real HTTP through HttpClient (file:// read from disk);
// done when the request finishes, yield-able from coroutines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebResult
    {
        public long code; public byte[] body; public string error; public bool networkError;

        static readonly HttpClient client = new HttpClient();

        public static Task<WebResult> Send(string url, string method, byte[] body, string contentType, Dictionary<string, string> headers)
        {
            return Task.Run(async () =>
            {
                var r = new WebResult();
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile) { r.body = File.ReadAllBytes(uri.LocalPath); r.code = 0; return r; }
                    var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                    if (body != null)
                    {
                        msg.Content = new ByteArrayContent(body);
                        if (contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    if (headers != null)
                        foreach (var h in headers)
                            if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                            {
                                msg.Content.Headers.Remove(h.Key);
                                msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using (var resp = await client.SendAsync(msg).ConfigureAwait(false))
                    {
                        r.code = (long)resp.StatusCode;
                        r.body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    r.networkError = true;
                    r.error = (e.InnerException ?? e).Message;
                    r.body = new byte[0];
                }
                return r;
            });
        }
    }

    public class UploadHandler { internal byte[] data; public string contentType { get; set; } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public class DownloadHandler
    {
        internal byte[] bytes;
        /// <summary>
        /// Always decodes as UTF-8 here, whereas Unity takes the charset from the response's
        /// Content-Type header and falls back to UTF-8 only without one.
        /// </summary>
        public string text => bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www)
        {
            var d = www.downloadHandler;
            if (d == null || d.bytes == null || d.bytes.Length == 0) return null;
            var t = new Texture2D(8, 8);
            t.LoadImage(d.bytes);
            return t;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }

    /// <summary>
    /// This operation has no webRequest property, unlike Unity's, which gives back the request that
    /// made it.
    /// </summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<WebResult> task;
        WebResult result;
        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public void SetRequestHeader(string name, string value) => headers[name] = value;
        /// <summary>
        /// A second call here sends the request again, whereas Unity throws
        /// InvalidOperationException when one request is sent twice.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var up = uploadHandler;
            task = WebResult.Send(url, method, up?.data, up?.contentType, headers);
            var op = new UnityWebRequestAsyncOperation();
            Action poll = null;
            poll = () => { if (isDone) { FrameLoop.Tick -= poll; op.Finish(); } };
            FrameLoop.Tick += poll;
            return op;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        WebResult R
        {
            get
            {
                if (result == null && task != null && task.IsCompleted)
                {
                    result = task.Result;
                    if (downloadHandler != null) downloadHandler.bytes = result.body;
                }
                return result;
            }
        }
        public bool isDone => R != null;
        public bool isNetworkError => R != null && R.networkError;
        public long responseCode => R?.code ?? 0;
        public string error => R?.error;
        /// <summary>
        /// Releases nothing in this stub; Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<(string name, string value, byte[] data)> fields = new List<(string, string, byte[])>();
        public void AddField(string fieldName, string value) => fields.Add((fieldName, value, null));
        public void AddBinaryData(string fieldName, byte[] contents) => fields.Add((fieldName, null, contents));
    }

    public class WWW : CustomYieldInstruction
    {
        readonly Task<Networking.WebResult> task;
        Networking.WebResult result;
        Texture2D tex;
        public string url { get; }
        public WWW(string url) { this.url = url; task = Networking.WebResult.Send(url, "GET", null, null, null); }
        Networking.WebResult R { get { if (result == null && task.IsCompleted) result = task.Result; return result; } }
        public bool isDone => R != null;
        public override bool keepWaiting => !isDone;
        public string error => R?.error;
        public byte[] bytes => R?.body ?? new byte[0];
        public Texture2D texture
        {
            get
            {
                if (tex == null && isDone) { tex = new Texture2D(8, 8); tex.LoadImage(bytes); }
                return tex;
            }
        }
    }
}
