/*
 * Loads a user avatar as a Sprite from a web picture URL and keeps successful results in a bounded
 * cache. Load marks the result as a web avatar and queues the download coroutine in
 * loadingFromResources, whatever the sync flag says. The coroutine retries failed requests, builds
 * a centered sprite from the downloaded texture and completes the result. It then hands the result
 * to AddToCache, which evicts the oldest entries that are completed and unlinked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


namespace MVC.Unity
{
    public class AsyncAvatarLoader : IDisposable, IAsyncAvatarLoader
    {
        private readonly Dictionary<string, PrefabResult> _cacheDictionary = new Dictionary<string, PrefabResult>();
        private readonly List<string> _cacheQueue = new List<string>();

        private const int MaxCacheSize = 120;
        private const int TimeOutSeconds = 20;
        private const int MaxAttemptNumber = 3;

        private const string AvatarRequestFormat = "https://graph.facebook.com/{0}/picture?type=normal&width=150&height=150";

        /// <summary>
        /// The sync flag, bundle path, version and waiting list are not used, so every avatar loads
        /// asynchronously.
        /// </summary>
        public void Load(PrefabResult result, bool sync, string bundlePath, int version, LoadingPrefabsContainer loadingFromResources,
            List<PrefabResult> waitingLoadingFromBundles)
        {
            result.SetWebAvatar();
            result.Enumerator = Load(result);
            loadingFromResources.Add(result);
        }

        public void Dispose()
        {
        }

        public IEnumerator Load(PrefabResult result)
        {
            var avatarUrl = string.Format(AvatarRequestFormat, result.PrefabPath);
            UnityWebRequest downloadRequest = null;
            var attempt = 0;
            // Up to MaxAttemptNumber requests are made while the result is still loading. A
            // network or HTTP error or a missing texture counts as a failed attempt, and the first
            // success breaks out. Example: two failures then a success leave attempt at 2, which
            // is below 3, so the texture is used.
            while (attempt < MaxAttemptNumber && result.IsLoading)
            {
                downloadRequest = UnityWebRequestTexture.GetTexture(avatarUrl);
                downloadRequest.timeout = TimeOutSeconds;
                downloadRequest.SendWebRequest();
                while (!downloadRequest.isDone)
                {
                    yield return null;
                }

                if (downloadRequest.isNetworkError || downloadRequest.isHttpError || ((DownloadHandlerTexture)downloadRequest.downloadHandler).texture == null)
                {
                    attempt++;
                }
                else
                {
                    break;
                }
            }

            // Reaching 3 means every attempt failed; downloadRequest then holds the last failed
            // request, whose error is logged.
            if (attempt == MaxAttemptNumber)
            {
                Log.Warning(MVCContext.Game.Channel.Error, "Download FB avatar error: " + downloadRequest.error + ". Could not load: " + result.Name);
                result.Complete(false);
                yield break;
            }

            // A result that stopped loading during the download completes as failed rather than
            // receiving the sprite.
            if (!result.IsLoading)
            {
                result.Complete(false);
                yield break;
            }

            var texture = ((DownloadHandlerTexture)downloadRequest.downloadHandler).texture;
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            result.Asset = sprite;

            downloadRequest.Dispose();

            if (result.Asset == null)
            {
                Log.Warning(MVCContext.Game.Channel.Error, "Could not load FB avatar: " + result.Name);
                result.Complete(false);
                yield break;
            }

            result.Complete(true);
            AddToCache(result);
        }

        /// <summary>
        /// Adds the result by name, once per name, to a first-in-first-out list. While the list
        /// exceeds MaxCacheSize, it scans from the oldest entry, removing and unloading entries
        /// that are null or completed with no link and stepping over the rest. Example: with 121
        /// names and the oldest still linked, the scan skips it and evicts the second, leaving 120.
        /// When nothing is evictable, the scan ends at the list's end and the cache stays above
        /// 120.
        /// </summary>
        private void AddToCache(PrefabResult result)
        {
            if (!_cacheDictionary.ContainsKey(result.Name))
            {
                _cacheDictionary.Add(result.Name, result);
                _cacheQueue.Add(result.Name);
            }

            var index = 0;
            while (_cacheQueue.Count > MaxCacheSize && index < _cacheQueue.Count)
            {
                var item = _cacheDictionary[_cacheQueue[index]];

                if (item == null || (!item.HasLink && item.IsCompleted))
                {
                    _cacheDictionary.Remove(_cacheQueue[index]);
                    _cacheQueue.RemoveAt(index);
                    if (item != null)
                    {
                        item.Unload(true);
                    }
                }
                else
                {
                    index++;
                }
            }
        }
    }
}
