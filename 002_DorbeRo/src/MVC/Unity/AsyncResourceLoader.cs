/*
 * Loads a prefab from the Resources folder, either at once with Resources.Load or through a
 * coroutine around Resources.LoadAsync that is queued in loadingFromResources and reports progress
 * each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MVC.Unity
{
    public sealed class AsyncResourceLoader : IDisposable, IAsyncResourceLoader
    {
        public void Load(PrefabResult result, bool sync, string bundlePath, int version, LoadingPrefabsContainer loadingFromResources,
            List<PrefabResult> waitingLoadingFromBundles)
        {
            if (sync)
            {
                LoadImmediately(result);
            }
            else
            {
                result.Enumerator = Load(result);
                loadingFromResources.Add(result);
            }
        }

        public void Dispose()
        {
        }

        private void LoadImmediately(PrefabResult result)
        {
            result.Asset = Resources.Load(result.PrefabPath);
            // The result completes as successful even when Resources.Load found nothing and Asset
            // is null.
            result.Complete(true);
        }

        private IEnumerator Load(PrefabResult result)
        {
            var request = Resources.LoadAsync(result.PrefabPath);
            while (!request.isDone)
            {
                result.Progress = request.progress;
                // If the result stops loading, the coroutine exits without calling Complete.
                if (!result.IsLoading)
                {
                    yield break;
                }
                yield return null;
            }

            result.Asset = request.asset;
            result.Complete(true);
        }
    }
}
