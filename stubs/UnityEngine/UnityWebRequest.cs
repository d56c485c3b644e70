// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest, upload and download
// handlers), handed on to System.Net.Http.HttpClient. The request runs on the thread pool; it is
// finished (status, error, body fed to the download handler) on the frame thread when its
// AsyncOperation or the request is next polled, so coroutines see it done between frames.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static int inFlight;

        /// <summary>Requests sent and not yet finished (for host/tests pumping frames).</summary>
        public static int pendingCount => inFlight;

        readonly HttpRequestMessage message;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        Task<(long code, string reason, byte[] body)> task;
        UnityWebRequestAsyncOperation operation;
        bool done;
        bool aborted;

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isError => isNetworkError;
        public bool isHttpError => responseCode >= 400;
        public bool isDone { get { Poll(); return done; } }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
            message = new HttpRequestMessage();
        }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);

        public static UnityWebRequest GetTexture(string url) => Get(url);

        public static UnityWebRequest Put(string url, byte[] bodyData) => new UnityWebRequest(url, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        public void SetRequestHeader(string name, string value)
        {
            // Content-Type belongs to the body, which the upload handler describes.
            if (!message.Headers.TryAddWithoutValidation(name, value) && uploadHandler != null && name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
            {
                uploadHandler.contentType = value;
            }
        }

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent.");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            message.Method = new HttpMethod(method);
            message.RequestUri = new Uri(url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            if (timeout > 0)
            {
                cancel.CancelAfter(timeout * 1000);
            }
            Interlocked.Increment(ref inFlight);
            task = Run();
            return operation;
        }

        async Task<(long, string, byte[])> Run()
        {
            using (HttpResponseMessage response = await client.SendAsync(message, cancel.Token))
            {
                byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                return ((long)response.StatusCode, response.ReasonPhrase, body);
            }
        }

        // On the frame thread: once the HTTP task has ended, takes its result.
        internal void Poll()
        {
            if (done || task == null || !task.IsCompleted)
            {
                return;
            }
            done = true;
            Interlocked.Decrement(ref inFlight);
            if (task.Status == TaskStatus.RanToCompletion)
            {
                responseCode = task.Result.code;
                if (isHttpError)
                {
                    error = "HTTP/1.1 " + responseCode + " " + task.Result.reason;
                }
                if (downloadHandler != null)
                {
                    downloadHandler.Receive(task.Result.body);
                }
            }
            else
            {
                isNetworkError = true;
                error = cancel.IsCancellationRequested ? (aborted ? "Request aborted" : "Request timeout") : task.Exception.GetBaseException().Message;
            }
            operation.Complete();
        }

        public void Abort()
        {
            aborted = true;
            cancel.Cancel();
        }

        public void Dispose()
        {
            cancel.Cancel();
            message.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public override bool isDone
        {
            get
            {
                webRequest.Poll();
                return base.isDone;
            }
        }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; } = "application/octet-stream";
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public bool isDone { get; private set; }
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() => null;

        protected virtual string GetText()
        {
            byte[] d = GetData();
            return d == null ? null : System.Text.Encoding.UTF8.GetString(d);
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;

        protected virtual void ReceiveContentLength(int contentLength)
        {
        }

        protected virtual void CompleteContent()
        {
        }

        // Feeds the whole body, as Unity does chunk by chunk.
        internal virtual void Receive(byte[] body)
        {
            ReceiveContentLength(body.Length);
            ReceiveData(body, body.Length);
            isDone = true;
            CompleteContent();
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] body;

        protected override byte[] GetData() => body;

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            body = data;
            return true;
        }
    }

    /// <summary>Subclasses override ReceiveData etc.; with a preallocated buffer the body comes in
    /// chunks of the buffer's size, copied into that buffer.</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        readonly byte[] buffer;

        public DownloadHandlerScript()
        {
        }

        public DownloadHandlerScript(byte[] preallocatedBuffer)
        {
            buffer = preallocatedBuffer;
        }

        internal override void Receive(byte[] body)
        {
            if (buffer == null || buffer.Length == 0)
            {
                base.Receive(body);
                return;
            }
            ReceiveContentLength(body.Length);
            for (int at = 0; at < body.Length; at += buffer.Length)
            {
                int n = Math.Min(buffer.Length, body.Length - at);
                Array.Copy(body, at, buffer, 0, n);
                if (!ReceiveData(buffer, n))
                {
                    break;
                }
            }
            CompleteContent();
        }
    }
}
