// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest and Caching (Unity engine): a bundle holds no data; an asset asked of it is the blank placeholder Resources gives for that name (its type guessed from the file extension when none is asked), and Caching remembers the bundle versions downloaded in this run.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundleRequest : ResourceRequest { }

    public class AssetBundle : Object
    {
        private bool _unloaded;

        public Object LoadAsset(string name) => LoadAsset(name, TypeFromExtension(name));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => _unloaded || string.IsNullOrEmpty(name) ? null : Resources.Load(name, type);

        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { asset = LoadAsset(name) };
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset<T>(name) };
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type) };

        public void Unload(bool unloadAllLoadedObjects) => _unloaded = true;

        private static Type TypeFromExtension(string name)
        {
            switch (Path.GetExtension(name ?? "").ToLowerInvariant())
            {
                case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff": return typeof(AudioClip);
                case ".png": case ".jpg": case ".jpeg": case ".psd": case ".tga": return typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".txt": case ".json": case ".bytes": case ".xml": case ".csv": return typeof(TextAsset);
                default: return typeof(Object);
            }
        }
    }

    public static class Caching
    {
        private static readonly HashSet<(string bundle, Hash128 hash)> _cached = new HashSet<(string, Hash128)>();

        public static bool ready => true;
        public static bool IsVersionCached(string url, Hash128 hash) { lock (_cached) return _cached.Contains((Networking.UnityWebRequest.FileName(url), hash)); }
        public static bool ClearAllCachedVersions(string assetBundleName) { lock (_cached) _cached.RemoveWhere(c => c.bundle == assetBundleName); return true; }
        internal static void Store(string url, Hash128 hash) { lock (_cached) _cached.Add((Networking.UnityWebRequest.FileName(url), hash)); }
    }
}
