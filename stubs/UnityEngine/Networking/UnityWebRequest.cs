// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityWebRequestAsyncOperation (Unity engine): real HTTP through System.Net.Http.HttpClient (file:// and local paths read the file); the frame loop sees a request finish at the end of the frame its answer came in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        internal UnityWebRequestAsyncOperation() { isDone = false; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT";

        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly List<UnityWebRequest> _inFlight = new List<UnityWebRequest>();
        static UnityWebRequest() { FrameLoop.FrameEnded += CompleteFinished; }

        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> _responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private UnityWebRequestAsyncOperation _operation;
        private CancellationTokenSource _cancel;
        private volatile bool _answered;
        private byte[] _received;
        private long _contentLength = -1;
        private long _receivedBytes;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        /// <summary>Seconds before the request is given up; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        /// <summary>True once the answer is in; reading it then hands the answer over at once (a caller may wait on it without frames).</summary>
        public bool isDone
        {
            get
            {
                if (_operation == null) return false;
                if (!_operation.isDone && _answered) Finish(this);
                return _operation.isDone;
            }
        }
        /// <summary>
        /// In this stub this stays 0 until a response arrives, and also after a failed connection.
        /// Unity reports -1 when no response has been received.
        /// </summary>
        public long responseCode { get; private set; }
        /// <summary>Like result, the error shows once the request is done.</summary>
        public string error => isDone ? _error : null;
        public Result result => isDone ? Outcome : Result.InProgress;
        internal Result Outcome { get; private set; } = Result.InProgress;
        private string _error;
        public bool isNetworkError => result == Result.ConnectionError || result == Result.DataProcessingError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => isDone ? 1f : _contentLength > 0 ? (float)Interlocked.Read(ref _receivedBytes) / _contentLength : -1f;

        public void SetRequestHeader(string name, string value) => _requestHeaders[name] = value;
        public string GetRequestHeader(string name) => _requestHeaders.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => _responseHeaders.TryGetValue(name, out var v) ? v : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            _operation = new UnityWebRequestAsyncOperation { webRequest = this };
            _cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            lock (_inFlight) _inFlight.Add(this);
            if (!TryAnswerLocally()) Task.Run(() => RunAsync(_cancel.Token));
            return _operation;
        }

        /// <summary>A downloader that answers without the network (a cached asset bundle) does so here.</summary>
        private bool TryAnswerLocally()
        {
            if (!(downloadHandler is DownloadHandlerAssetBundle ab) || !ab.IsCached(url)) return false;
            responseCode = 200;
            Outcome = Result.Success;
            _answered = true;
            return true;
        }

        private async Task RunAsync(CancellationToken token)
        {
            try
            {
                var local = LocalPath(url);
                if (local != null)
                {
                    if (!File.Exists(local)) { Fail(Result.ConnectionError, "Cannot connect to destination host"); return; }
                    _received = await File.ReadAllBytesAsync(local, token);
                    Interlocked.Exchange(ref _receivedBytes, _received.Length);
                    responseCode = 200;
                    Outcome = Result.Success;
                    return;
                }
                using (var message = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url))
                {
                    var body = uploadHandler?.data;
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        var type = GetRequestHeader("Content-Type") ?? uploadHandler.contentType ?? "application/octet-stream";
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    foreach (var h in _requestHeaders)
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null && !h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                            message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var response = await _client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (var h in response.Headers.Concat(response.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                        _responseHeaders = headers;
                        _contentLength = response.Content.Headers.ContentLength ?? -1;
                        responseCode = (long)response.StatusCode;
                        using (var stream = await response.Content.ReadAsStreamAsync(token))
                        using (var buffer = new MemoryStream())
                        {
                            var chunk = new byte[81920];
                            int n;
                            while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, token)) > 0)
                            {
                                buffer.Write(chunk, 0, n);
                                Interlocked.Add(ref _receivedBytes, n);
                            }
                            _received = buffer.ToArray();
                        }
                        if (responseCode >= 400)
                        {
                            _error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                            Outcome = Result.ProtocolError;
                        }
                        else Outcome = Result.Success;
                    }
                }
            }
            catch (OperationCanceledException) { Fail(Result.ConnectionError, _aborted ? "Request aborted" : "Request timeout"); }
            catch (HttpRequestException) { Fail(Result.ConnectionError, "Cannot connect to destination host"); }
            catch (Exception e) when (e is IOException || e is UriFormatException || e is InvalidOperationException || e is NotSupportedException)
            {
                Fail(Result.ConnectionError, e is IOException ? "Cannot connect to destination host" : "Cannot resolve destination host");
            }
            finally { _answered = true; }
        }
        private volatile bool _aborted;

        private void Fail(Result r, string message) { Outcome = r; _error = message; }

        /// <summary>The file name of a URL or path, without its extension.</summary>
        internal static string FileName(string url)
        {
            var path = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.AbsolutePath : url;
            return Path.GetFileNameWithoutExtension(path ?? "");
        }

        /// <summary>file:// URLs and plain file paths are read from disk.</summary>
        internal static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(new Uri(url).LocalPath);
            if (url.Contains("://")) return null;
            return url;
        }

        /// <summary>On the main thread at frame end: finished requests hand their bytes to the download handler and complete their operation.</summary>
        private static void CompleteFinished()
        {
            List<UnityWebRequest> done;
            lock (_inFlight) done = _inFlight.Where(r => r._answered).ToList();
            foreach (var r in done) Finish(r);
        }

        private static void Finish(UnityWebRequest r)
        {
            lock (_inFlight) if (!_inFlight.Remove(r)) return;
            if (r.downloadHandler != null && !r._aborted)
                r.downloadHandler.Receive(r._received ?? new byte[0], r);
            r._operation.Complete();
        }

        public void Abort()
        {
            if (_operation == null || isDone) return;
            _aborted = true;
            _cancel?.Cancel();
        }

        public void Dispose()
        {
            Abort();
            lock (_inFlight) _inFlight.Remove(this);
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, System.Text.Encoding.UTF8.GetBytes(bodyData ?? ""));

        /// <summary>As in Unity, the string is URL-encoded and sent as a form body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(EscapeURL(postData ?? ""));
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(bytes) { contentType = "application/x-www-form-urlencoded" });
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) =>
            new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, version, crc), null);
        public static UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0, 0);

        /// <summary>Form-style escaping, as Unity's: spaces become '+', other reserved bytes %XX.</summary>
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s ?? "", System.Text.Encoding.UTF8);
        public static string UnEscapeURL(string s) => System.Web.HttpUtility.UrlDecode(s ?? "", System.Text.Encoding.UTF8);
    }
}
