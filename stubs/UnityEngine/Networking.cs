// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest and its handlers), handed on
// to System.Net.Http.HttpClient. Only the local machine (127.0.0.1 / localhost) is ever contacted;
// other hosts fail as unresolvable, and every request fails while the device is off line
// (Application.internetReachability). A request sent in one frame is answered by the next: the
// first check in a later frame waits for the answer.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Imitates UnityWebRequest on top of one shared HttpClient. SendWebRequest checks the URL and
    /// reachability, then starts a background Send task that yields a status, a body and an error.
    /// The first read of isDone in a later frame calls Complete, which copies that answer into
    /// responseCode, error, result and the download handler. The handlers' Dispose methods do
    /// nothing.
    /// </summary>
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;

        public byte[] data => bytes;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public bool isDone { get; internal set; }

        internal virtual void Receive(byte[] body)
        {
            bytes = body;
            isDone = true;
        }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D tex;

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(0, 0);
                    tex.ReadImage(bytes);
                }
                return tex;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (!(www.downloadHandler is DownloadHandlerTexture handler))
            {
                throw new InvalidOperationException("Cannot get content from an unsupported DownloadHandler");
            }
            return handler.texture;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;

        public override bool isDone => request.isDone;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<(long code, byte[] body, string error)> task;
        UnityWebRequestAsyncOperation operation;
        int sentFrame;
        bool finished;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        Uri uri => Uri.TryCreate(url, UriKind.Absolute, out Uri u) ? u : null;
        public string method { get; set; } = kHttpVerbGET;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public bool isModifiable => task == null && !finished;

        public bool isDone
        {
            get
            {
                if (finished) return true;
                if (task == null || Time.frameCount <= sentFrame) return false;
                Complete();
                return true;
            }
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Post(string uri, string postData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            if (!isModifiable) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            headers[name] = value;
        }


        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            operation = new UnityWebRequestAsyncOperation { request = this };
            sentFrame = Time.frameCount;
            string refusal = Refusal();
            if (refusal != null)
            {
                task = Task.FromResult<(long, byte[], string)>((0, null, refusal));
            }
            else
            {
                HttpRequestMessage message = BuildMessage();
                // A timeout of 0 means 30 seconds here, and the shared client's own 30-second
                // Timeout also ends any longer wait with "Request timeout". In Unity, a timeout of
                // 0 means no timeout, and a larger value is honoured.
                int seconds = timeout > 0 ? timeout : 30;
                task = Task.Run(() => Send(message, seconds));
            }
            return operation;
        }

        string Refusal()
        {
            Uri u = uri;
            if (u == null || (u.Scheme != "http" && u.Scheme != "https")) return "Malformed URL";
            if (Application.internetReachability == NetworkReachability.NotReachable) return "Cannot connect to destination host";
            if (!u.IsLoopback) return "Cannot resolve destination host";
            return null;
        }

        HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), uri);
            string contentType = uploadHandler?.contentType;
            foreach (var h in headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                if (contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            return message;
        }

        static async Task<(long, byte[], string)> Send(HttpRequestMessage message, int seconds)
        {
            try
            {
                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(seconds));
                using HttpResponseMessage response = await client.SendAsync(message, cts.Token).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                string error = (int)response.StatusCode >= 400 ? "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase : null;
                return ((long)response.StatusCode, body, error);
            }
            catch (OperationCanceledException)
            {
                return (0, null, "Request timeout");
            }
            catch (HttpRequestException)
            {
                return (0, null, "Cannot connect to destination host");
            }
        }

        void Complete()
        {
            var answer = task.GetAwaiter().GetResult();
            finished = true;
            responseCode = answer.code;
            error = answer.error;
            if (answer.code == 0) result = Result.ConnectionError;
            else if (answer.code >= 400) result = Result.ProtocolError;
            else result = Result.Success;
            if (answer.body != null) downloadHandler?.Receive(answer.body);
            else if (downloadHandler != null) downloadHandler.isDone = true;
        }

        public void Dispose()
        {
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }
}
