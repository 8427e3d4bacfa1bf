// Stand-in for UnityEngine.WWW (Unity engine, obsolete): a request made at once through the UnityWebRequest stand-in (real HTTP, or the file for a local path); a coroutine can wait on it.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest _request;

        public WWW(string url)
        {
            this.url = url;
            _request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, new DownloadHandlerBuffer(), null);
            _request.SendWebRequest();
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var method = postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST;
            _request = new UnityWebRequest(url, method, new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            if (headers != null) foreach (var h in headers) _request.SetRequestHeader(h.Key, h.Value);
            _request.SendWebRequest();
        }

        public string url { get; }
        public bool isDone => _request.isDone;
        public override bool keepWaiting => !isDone;
        /// <summary>Null when the request went well, as in Unity.</summary>
        public string error => !isDone || _request.result == UnityWebRequest.Result.Success ? null : _request.error;
        public byte[] bytes => isDone ? _request.downloadHandler.data ?? new byte[0] : new byte[0];
        public string text => isDone ? _request.downloadHandler.text ?? "" : "";
        /// <summary>A blank texture named after the file when image bytes came.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2) { name = UnityWebRequest.FileName(url) };
                t.LoadImage(bytes);
                return t;
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream) => new AudioClip { name = UnityWebRequest.FileName(url) };

        public void Dispose() => _request.Dispose();
    }
}
