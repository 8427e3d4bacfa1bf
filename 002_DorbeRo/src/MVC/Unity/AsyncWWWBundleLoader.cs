/*
 * Keeps one AssetBundleResult per bundle path and starts a LoadBundleAction through the
 * ActionManager the first time a path is requested. _assetBundleRefs holds every known bundle,
 * loaded or still loading, while _assetBundleActions holds only actions still in flight. Each
 * action reports back through OnLoadComplete, which drops the action and notifies COMPLETE
 * subscribers, or through OnLoadError, which also forgets and disposes the bundle. Collect,
 * ClearCache and Dispose first dispose pending actions and then release bundles: Collect releases
 * only completed bundles with no prefab references, and the other two release all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Injection;
using MVC.Managers;
using UnityEngine;
using System.Collections;

namespace MVC.Unity
{
    public sealed class AsyncWWWBundleLoader : IDisposable, IAsyncWWWBundleLoader
    {
        [Inject]
        private ActionManager _actionManager;
        
        private readonly OneListener<AssetBundleResult> _completeListener = new OneListener<AssetBundleResult>();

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

        private Dictionary<string, AssetBundleResult> _assetBundleRefs = new Dictionary<string, AssetBundleResult>();
        private Dictionary<string, LoadBundleAction> _assetBundleActions = new Dictionary<string, LoadBundleAction>();

        public AsyncWWWBundleLoader()
        {
        }

        public void Dispose()
        {
            DisposeActions();
            // The values are copied because UnloadBundle removes entries from _assetBundleRefs,
            // which would break a live enumeration.
            var list = new List<AssetBundleResult>(_assetBundleRefs.Values);
            foreach (var assetBundle in list)
            {
                UnloadBundle(assetBundle);
            }
        }

        public void ClearCache()
        {
            DisposeActions();
            // Iterating the dictionary directly works here because a result's Dispose does not
            // touch the map, which is emptied after the loop.
            foreach (var assetBundle in _assetBundleRefs.Values)
            {
                assetBundle.Dispose();
            }
            _assetBundleRefs.Clear();
        }

        public void Collect()
        {
            DisposeActions();
            var list = new List<AssetBundleResult>(_assetBundleRefs.Values);
            foreach (var assetBundle in list)
            {
                if (assetBundle.IsCompleted && assetBundle.PrefabsCountMap.Count == 0)
                {
                    UnloadBundle(assetBundle);
                }
            }
        }

        /// <summary>
        /// A known path is returned as is, loaded or not, so the version only matters on the first
        /// request for that path.
        /// </summary>
        public AssetBundleResult Get(string bundlePath, int version)
        {
            AssetBundleResult result = null;
            _assetBundleRefs.TryGetValue(bundlePath, out result);
            if (result != null)
            {
                return result;
            }

            result = new AssetBundleResult(bundlePath);
            var action = new LoadBundleAction(result, version, OnLoadComplete, OnLoadError);
            _actionManager.AddAction(action);
            _assetBundleRefs.Add(bundlePath, result);
            _assetBundleActions.Add(bundlePath, action);
            return result;
        }

        public int LoadingCount
        {
            get
            {
                return Loading.Count();
            }
        }

        public int UsedCount
        {
            get
            {
                return Used.Count();
            }
        }

        public int NotUsedCount
        {
            get
            {
                return NotUsed.Count();
            }
        }

        /// <summary>
        /// These are lazy queries over the live dictionary: each enumeration filters it again, and
        /// the Count properties enumerate once per call.
        /// </summary>
        public IEnumerable<AssetBundleResult> Loading
        {
            get
            {
                return _assetBundleRefs.Values.Where(temp => temp.IsLoading);
            }
        }

        public IEnumerable<AssetBundleResult> Used
        {
            get
            {
                return _assetBundleRefs.Values.Where(temp => temp.PrefabsCountMap.Count > 0 && temp.IsCompleted);
            }
        }

        public IEnumerable<AssetBundleResult> NotUsed
        {
            get
            {
                return _assetBundleRefs.Values.Where(temp => temp.PrefabsCountMap.Count == 0 && temp.IsCompleted);
            }
        }

        private void OnLoadComplete(AssetBundleResult result)
        {
            // By this point the bundle's own COMPLETE has already fired, since LoadBundleAction
            // calls the result's Complete before its success callback.
            _assetBundleActions.Remove(result.Path);
            _completeListener.SafeInvoke(result);
        }

        private void OnLoadError(AssetBundleResult result)
        {
            _assetBundleActions.Remove(result.Path);
            UnloadBundle(result);
        }

        private void UnloadBundle(AssetBundleResult result)
        {
            _assetBundleRefs.Remove(result.Path);
            result.Dispose();
        }

        private void DisposeActions()
        {
            foreach (var item in _assetBundleActions.Values)
            {
                item.Dispose();
            }
            _assetBundleActions.Clear();
        }
    }
}
