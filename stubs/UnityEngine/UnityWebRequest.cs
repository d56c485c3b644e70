// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest, upload and download
// handlers), handed on to System.Net.Http.HttpClient. The request runs on the thread pool; it is
// finished (status, error, body fed to the download handler) on the frame thread when its
// AsyncOperation is next polled, so coroutines see it done between frames.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly HttpRequestMessage message;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        Task<(long code, string reason, byte[] body)> task;
        UnityWebRequestAsyncOperation operation;
        bool done;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isError => isNetworkError;
        public bool isHttpError => responseCode >= 400;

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
                message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
            }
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
                error = cancel.IsCancellationRequested ? "Request aborted" : task.Exception.GetBaseException().Message;
            }
            operation.Complete();
        }

        public void Abort()
        {
            cancel.Cancel();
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
        public byte[] data => GetData();

        protected virtual byte[] GetData() => null;

        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;

        // Feeds the whole body at once (Unity feeds it chunk by chunk).
        internal void Receive(byte[] body)
        {
            ReceiveData(body, body.Length);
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

    /// <summary>Subclasses override ReceiveData. No request here is given one (the game only
    /// declares a subclass), so the preallocated buffer is not used.</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript(byte[] preallocatedBuffer)
        {
        }
    }
}
