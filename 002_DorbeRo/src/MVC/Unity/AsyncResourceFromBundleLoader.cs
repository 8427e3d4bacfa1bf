/*
 * Loads a prefab from an asset bundle obtained through the injected bundle loader, which returns
 * one shared AssetBundleResult per path and starts downloading it if new. A synchronous load reads
 * the asset at once and fails if the bundle is not yet in memory. An asynchronous load gets a
 * coroutine and is filed in waitingLoadingFromBundles or loadingFromResources, depending on
 * whether the bundle is still loading. Each asynchronous load holds a reference in the bundle's
 * PrefabsCountMap from queuing until its asset arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Injection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MVC.Unity
{
    public sealed class AsyncResourceFromBundleLoader : IDisposable, IAsyncResourceFromBundleLoader
    {
        [Inject]
        private IAsyncWWWBundleLoader _asyncWwwBundleLoader;
        public void Load(PrefabResult result, bool sync, string bundlePath, int version,
            LoadingPrefabsContainer loadingFromResources,
            List<PrefabResult> waitingLoadingFromBundles)
        {
            var bundle = GetBundleResult(bundlePath, version);
            result.SetBundle(bundle);
            if (sync)
            {
                LoadImmediately(result, bundle);
            }
            else
            {
                // Creating the iterator runs none of its body, so bundle.AssetBundle is first read
                // when the coroutine is stepped. Results whose bundle is still loading are
                // therefore kept apart in waitingLoadingFromBundles.
                result.Enumerator = Load(result, bundle);
                if (bundle == null)
                {
                    throw new Exception("Could not load '" + result.PrefabPath + "' asset from " + bundlePath);
                }
                bundle.AddPrefab(result);

                if (bundle.IsLoading)
                {
                    waitingLoadingFromBundles.Add(result);
                }
                else
                {
                    loadingFromResources.Add(result);
                }
            }
        }

        public void Dispose()
        {
        }

        private AssetBundleResult GetBundleResult(string bundlePath, int version)
        {
            return _asyncWwwBundleLoader.Get(bundlePath, version);
        }

        private void LoadImmediately(PrefabResult result, AssetBundleResult bundle)
        {
            // A bundle with no AssetBundle yet fails the load with an error message instead of
            // waiting.
            if (null == bundle.AssetBundle)
            {
                result.Asset = null;
                result.Error = string.Format("bundle {0} not loaded yet", bundle.Path);
                result.Complete(false);
                return;
            }
            result.Asset = bundle.AssetBundle.LoadAsset(result.PrefabPath);
            result.Complete(true);
        }

        private IEnumerator Load(PrefabResult result, AssetBundleResult bundle)
        {
            var customAssetRequest = bundle.AssetBundle.LoadAssetAsync(result.PrefabPath);
            while(!customAssetRequest.isDone)
            {
                yield return null;
            }

            result.Asset = customAssetRequest.asset;
            if (result.Asset == null)
            {
                throw new Exception("Could not load '" + result.Name + "' asset from " + result.PrefabPath);
            }

            // The reference is released only after the asset arrives, which keeps the bundle out
            // of the unused set while the load is in progress.
            bundle.RemovePrefab(result);
            result.Complete(true);
        }
    }
}
