// Stand-in for Unity's UnityEngine.Networking (engine is not available here): real HTTP through one HttpClient;
// replies are delivered on the main thread at the end of the frame, in the order the requests were sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        internal static readonly List<UnityWebRequest> inFlight = new List<UnityWebRequest>();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<(long, byte[])> task;
        UnityWebRequestAsyncOperation op;

        readonly string url, method;
        readonly UploadHandler uploadHandler;
        public DownloadHandler downloadHandler { get; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            op = new UnityWebRequestAsyncOperation { webRequest = this };
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                string type = headers.TryGetValue("Content-Type", out var t) ? t : "application/octet-stream";
                message.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            foreach (var h in headers.Where(h => h.Key != "Content-Type")) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            task = Send(message);
            inFlight.Add(this);
            return op;
        }

        static async Task<(long, byte[])> Send(HttpRequestMessage message)
        {
            using var response = await client.SendAsync(message).ConfigureAwait(false);
            return ((long)response.StatusCode, await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
        }

        // Called by the frame loop: waits (at most 10 s real time) for the requests in flight, replies in send order.
        internal static void FinishAll()
        {
            // This blocks the main thread for up to 10 seconds of real time until the replies
            // arrive, whereas in Unity requests finish asynchronously over later frames.
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (inFlight.Count > 0 && DateTime.UtcNow < deadline)
            {
                var first = inFlight[0];
                var left = deadline - DateTime.UtcNow;
                if (!((IAsyncResult)first.task).AsyncWaitHandle.WaitOne(left < TimeSpan.Zero ? TimeSpan.Zero : left)) break;
                inFlight.RemoveAt(0);
                first.Deliver();
            }
        }

        void Deliver()
        {
            if (task.IsCompletedSuccessfully)
            {
                (responseCode, var body) = task.Result;
                if (downloadHandler != null) downloadHandler.data = body;
                if (isHttpError) error = $"HTTP/1.1 {responseCode}";
            }
            else
            {
                isNetworkError = true;
                error = task.Exception?.GetBaseException().Message ?? "Request aborted";
            }
            op.Complete();
        }

        /// <summary>
        /// This does nothing here, whereas Unity's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }
}
