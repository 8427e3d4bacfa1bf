/*
 * Sends one HTTP request with Unity's networking API and reports the outcome to a callback as a
 * success flag and a text. Send posts the stored JSON; RequestJson sends a GET to the same URL. In
 * both, the headers come from RequestHeadersDirector: auth-based ones when a token was given,
 * default ones otherwise. The completion handler invokes the callback and then disposes the
 * request.
 */
using System;
using System.Text;
using CustomDebugLogger;
using UnityEngine.Networking;
using DorbeRo.Managers;

namespace Traveling.Utils.Network
{
    public class EditorWebRequest
    {
        private readonly string _url;
        private readonly string _requestJson;
        private readonly Action<bool, string> _response;
        private readonly string _token;
        private UnityWebRequest _editorPostRequest;

        public EditorWebRequest(string url, string requestJson, Action<bool,string> response, string token = null)
        {   
            _url = url;
            _requestJson = requestJson;
            _response = response;
            _token = token;
        }
        public void Send()
        {
            DebugLogger.D("Send=> "+_url+" "+_requestJson);
            // The body set by Post is replaced below with a raw upload handler, so the JSON is
            // sent unchanged as UTF-8 bytes.
            _editorPostRequest = UnityWebRequest.Post(_url, _requestJson);
            var headers = _token != null ? RequestHeadersDirector.CreateAuthBasedHeaders(_token) : RequestHeadersDirector.CreateDefaultHeaders();
            
            foreach (var header in headers)
            {
                _editorPostRequest.SetRequestHeader(header.Key, header.Value);
            }
            _editorPostRequest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(_requestJson));
            var op = _editorPostRequest.SendWebRequest();
            // Subscribes first, then checks isDone to cover an operation that finished before the
            // handler was attached.
            op.completed += OnRequestCompletedCallback;
            if (op.isDone)
            {
                OnRequestCompletedCallback(op);
            }
        }

        /// <summary>
        /// Issues a GET; _requestJson only appears in the log line and is not sent.
        /// </summary>
        public void RequestJson()
        {
            DebugLogger.D("Send=> "+_url+" "+_requestJson);
            _editorPostRequest = UnityWebRequest.Get(_url);
            var headers = _token != null ? RequestHeadersDirector.CreateAuthBasedHeaders(_token) : RequestHeadersDirector.CreateDefaultHeaders();
            
            foreach (var header in headers)
            {
                _editorPostRequest.SetRequestHeader(header.Key, header.Value);
            }
            var op = _editorPostRequest.SendWebRequest();
            op.completed += OnRequestCompletedCallback;
            if (op.isDone)
            {
                OnRequestCompletedCallback(op);
            }
        }

        void OnRequestCompletedCallback(UnityEngine.AsyncOperation op)
        {
            // Detaches the handler from the finished operation.
            op.completed -= OnRequestCompletedCallback;
                
            DebugLogger.D("Respnose=> " + _editorPostRequest.downloadHandler.text);
            if (_editorPostRequest.isNetworkError || _editorPostRequest.isHttpError)
            {
                // On failure the callback gets the error message, not the response body.
                _response.Invoke(false, _editorPostRequest.error);
            }
            else
            {
                _response.Invoke(true, _editorPostRequest.downloadHandler.text);
            }
            // Disposes the request after the callback has run; each Send or RequestJson call
            // creates a new one.
            Dispose();
        }

        void Dispose()
        {
            _editorPostRequest.Dispose();
        }
    }
}
