/*
 * Holds the shared state of one asset bundle download: its path, byte size, progress, the loaded
 * AssetBundle and the loading, completed, error and canceled flags. LoadBundleAction fills these
 * in through the internal setters and calls Complete, which sets IsCompleted and notifies COMPLETE
 * subscribers. PrefabsCountMap counts, per prefab, how many loads still reference the bundle.
 * AsyncWWWBundleLoader treats a completed bundle with an empty map as unused and unloads it in
 * Collect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MVC.Unity
{
    public sealed class AssetBundleResult
    {
        public event Action<AssetBundleResult> COMPLETE
        {
            add
            {
                _completeListener.Add(value);
            }
            remove
            {
                _completeListener.Remove(value);
            }
        }

        public readonly Dictionary<PrefabResult, int> PrefabsCountMap;
        public readonly string Path;
        private readonly OneListener<AssetBundleResult> _completeListener = new OneListener<AssetBundleResult>();

        public AssetBundleResult(string path)
        {
            Path = path;
            Progress = 0;
            TotalBytes = 0;
            // A new result starts as loading, and Complete does not clear this flag.
            IsLoading = true;
            PrefabsCountMap = new Dictionary<PrefabResult, int>();
        }

        public long TotalBytes { get; internal set; }

        public float Progress { get; internal set; }

        public AssetBundle AssetBundle { get; internal set; }

        public bool IsLoading { get; internal set; }

        public bool IsCompleted { get; internal set; }

        public bool IsError { get; internal set; }

        public bool Canceled { get; private set; }

        public void Cancel()
        {
            Canceled = true;
        }

        public void Dispose()
        {
            // The result is marked canceled first, so LoadBundleAction stops if it reaches its
            // Canceled check after this. Unload(true) also destroys objects already loaded from
            // the bundle.
            Cancel();
            if (null != AssetBundle)
            {
                AssetBundle.Unload(true);
                AssetBundle = null;
            }
        }

        public void Complete(bool isDone)
        {
            // IsCompleted takes the given outcome, so Complete(false) leaves it false while still
            // notifying listeners.
            IsCompleted = isDone;
            _completeListener.SafeInvoke(this);
        }

        /// <summary>
        /// Decrements the prefab's reference count and drops the entry at zero. A count of 2
        /// becomes 1, and a count of 1 removes the key. An absent prefab reads as 0 and goes to -1,
        /// so the Remove does nothing.
        /// </summary>
        public void RemovePrefab(PrefabResult prefab)
        {
            var count = 0;
            PrefabsCountMap.TryGetValue(prefab, out count);
            count--;
            if (count <= 0)
            {
                PrefabsCountMap.Remove(prefab);
            }
            else
            {
                PrefabsCountMap[prefab] = count;
            }
        }

        public void AddPrefab(PrefabResult prefab)
        {
            var count = 0;
            PrefabsCountMap.TryGetValue(prefab, out count);
            count++;
            PrefabsCountMap[prefab] = count;
        }
    }
}
