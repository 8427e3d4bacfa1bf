// Stand-in for BestHTTP's request, response and manager (the HTTP library's sources here lack them): sends through System.Net.Http and calls back on the frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public sealed class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public byte[] Data { get; internal set; }
        /// <summary>
        /// Decoded as UTF-8; null when there is no body.
        /// </summary>
        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);
        public Dictionary<string, List<string>> Headers { get; } = new Dictionary<string, List<string>>();
    }

    public sealed class HTTPRequest
    {
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public HTTPRequest(Uri uri)
        {
            Uri = uri;
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) : this(uri)
        {
            MethodType = methodType;
            Callback = callback;
        }

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; set; }
        public byte[] RawData { get; set; }
        /// <summary>
        /// Timeout and ConnectTimeout are summed into a single HttpClient timeout: 60 + 20 = 80
        /// seconds with the defaults.
        /// </summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }
        public HTTPResponse Response { get; private set; }

        public void AddHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public HTTPRequest Send()
        {
            // The frame loop hook is set up before the task can finish, so the queued completion
            // is always drained.
            HTTPManager.Setup();
            State = HTTPRequestStates.Processing;
            // The request runs on the thread pool. Response is written there, but Callback is only
            // called from HTTPManager.OnUpdate on the frame loop.
            Task.Run(async () =>
            {
                try
                {
                    using (var client = new HttpClient {Timeout = Timeout + ConnectTimeout})
                    using (var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri))
                    {
                        if (RawData != null) message.Content = new ByteArrayContent(RawData);
                        // A header the request headers refuse, such as Content-Type, is put on the
                        // content instead, and an empty body is created for it if there is none.
                        foreach (var header in _headers)
                            if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                                (message.Content ?? (message.Content = new ByteArrayContent(new byte[0]))).Headers.TryAddWithoutValidation(header.Key, header.Value);
                        var answer = await client.SendAsync(message);
                        // Any status code, including 4xx and 5xx, ends as Finished; the callback
                        // has to check StatusCode.
                        var response = new HTTPResponse {StatusCode = (int)answer.StatusCode, Message = answer.ReasonPhrase, Data = await answer.Content.ReadAsByteArrayAsync()};
                        foreach (var header in answer.Headers.Concat(answer.Content.Headers))
                            response.Headers[header.Key] = header.Value.ToList();
                        Response = response;
                        HTTPManager.Finish(this, HTTPRequestStates.Finished, null);
                    }
                }
                catch (TaskCanceledException e)
                {
                    // HttpClient reports its timeout as a TaskCanceledException, which is mapped
                    // to TimedOut.
                    HTTPManager.Finish(this, HTTPRequestStates.TimedOut, e);
                }
                catch (Exception e)
                {
                    HTTPManager.Finish(this, HTTPRequestStates.Error, e);
                }
            });
            return this;
        }

        /// <summary>
        /// Runs on the frame loop. State and Exception are set before Callback, so the callback
        /// sees the final state.
        /// </summary>
        internal void Complete(HTTPRequestStates state, Exception exception)
        {
            State = state;
            Exception = exception;
            if (Callback != null) Callback(this, Response);
        }
    }

    /// <summary>
    /// Finished requests call back on the frame loop, the main thread, as the library does.
    /// </summary>
    public static class HTTPManager
    {
        /// <summary>
        /// A concurrent queue, because Finish is called from pool threads while OnUpdate drains it
        /// on the frame loop.
        /// </summary>
        private static readonly ConcurrentQueue<Action> _finished = new ConcurrentQueue<Action>();
        private static bool _isSetup;

        public static void Setup()
        {
            // Subscribes once, however many requests are sent.
            if (_isSetup) return;
            _isSetup = true;
            UnityEngine.FrameLoop.Updated += OnUpdate;
        }

        internal static void Finish(HTTPRequest request, HTTPRequestStates state, Exception exception)
        {
            _finished.Enqueue(() => request.Complete(state, exception));
        }

        /// <summary>
        /// Drains every completion queued so far, in the order the requests finished.
        /// </summary>
        public static void OnUpdate()
        {
            while (_finished.TryDequeue(out var done)) done();
        }
    }
}
