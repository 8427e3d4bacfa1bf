// Stand-in for UnityEngine.Networking download and upload handlers (Unity engine): DownloadHandler, DownloadHandlerBuffer, DownloadHandlerTexture, DownloadHandlerAssetBundle, UploadHandler, UploadHandlerRaw and UnityWebRequestTexture; they keep the bytes that came or go, a texture or bundle made from them is a blank placeholder.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private byte[] _data;

        public bool isDone { get; private set; }
        public byte[] data => _data;
        public string text => _data == null ? null : System.Text.Encoding.UTF8.GetString(_data).TrimStart('\uFEFF');

        /// <summary>Called on the main thread when the answer is in.</summary>
        internal void Receive(byte[] bytes, UnityWebRequest request)
        {
            _data = bytes;
            if (request.Outcome == UnityWebRequest.Result.Success || request.Outcome == UnityWebRequest.Result.ProtocolError) Completed(request);
            isDone = true;
        }
        protected virtual void Completed(UnityWebRequest request) { }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }

        /// <summary>A blank texture named after the file, made when image bytes came; null otherwise.</summary>
        public Texture2D texture { get; private set; }
        protected override void Completed(UnityWebRequest request)
        {
            if (request.Outcome != UnityWebRequest.Result.Success || data == null || data.Length == 0) return;
            var t = new Texture2D(2, 2) { name = UnityWebRequest.FileName(request.url) };
            if (t.LoadImage(data)) texture = t;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string _url;
        private readonly Hash128 _hash;

        public DownloadHandlerAssetBundle(string url, uint crc) : this(url, 0, crc) { }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { _url = url; _hash = new Hash128(0, 0, 0, version); }

        /// <summary>A blank bundle named after the file; its assets are placeholders as Resources gives them.</summary>
        public AssetBundle assetBundle { get; private set; }

        internal bool IsCached(string url) => _hash.isValid && Caching.IsVersionCached(url, _hash);

        protected override void Completed(UnityWebRequest request)
        {
            if (request.Outcome != UnityWebRequest.Result.Success) return;
            assetBundle = new AssetBundle { name = UnityWebRequest.FileName(_url) };
            if (_hash.isValid) Caching.Store(_url, _hash);
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => GetTexture(uri, false);
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) =>
            new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
    }
}
