/*
 * Downloads one asset bundle for an AssetBundleResult as a coroutine that Do schedules on the main
 * thread. The coroutine waits for the cache to be ready and, when the requested version is not
 * cached, reads the bundle's size with a HEAD request. It then requests the bundle itself,
 * starting over up to five times when no AssetBundle comes back. Success fills the result, calls
 * its Complete and then onLoaded; failure, or a result that stops loading, goes through
 * UnloadBundle, which calls onError. Both paths finish the action with Complete(true), and Dispose
 * cancels the result, aborts the task and releases any open requests.
 */
using System;
using System.Collections;
using System.IO;
using Injection;
using Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace MVC.Unity
{
    public class LoadBundleAction : MVC.Managers.ActionBase
    {
        private const int maxAttempts = 5;

        [Inject]
        private ITaskScheduler _scheduler;
		private readonly Action<AssetBundleResult> _onLoaded;
        private readonly Action<AssetBundleResult> _onError;

        private readonly AssetBundleResult _assetBundleResult;
        private readonly int _version;
        private UnityWebRequest _bundleRequest;
        private UnityWebRequest _webRequest;
        private ITask _task;
        

		public LoadBundleAction(AssetBundleResult assetBundleResult, int version, Action<AssetBundleResult> onLoaded, Action<AssetBundleResult> onError)
        {
            _assetBundleResult = assetBundleResult;
            _version = version;
            _onLoaded = onLoaded;
            _onError = onError;
        }

        public override bool Do()
        {
            _task = _scheduler.Execute(LoadBundle(_assetBundleResult, _version), TaskThreadExecute.Main);
            // Do only starts the task; the action is marked complete later, by Complete(true) in
            // OnLoadFinished or UnloadBundle.
            return false;
        }

        public override void Dispose()
        {
            base.Dispose();
            _assetBundleResult.Cancel();

            if (_task != null)
            {
                _task.Abort();
                _task = null;
            }
            DisposeWebRequest();
            DisposeBundleRequest();
        }

        private void DisposeWebRequest()
        {
            if (_webRequest != null)
            {
                // The download handler is flagged for disposal together with the request only
                // while the result is not completed.
                if (!_assetBundleResult.IsCompleted)
                {
                    _webRequest.disposeDownloadHandlerOnDispose = true;
                }
                _webRequest.Dispose();
                _webRequest = null;
            }
        }

        private void DisposeBundleRequest()
        {
            if (_bundleRequest != null)
            {
                if (!_assetBundleResult.IsCompleted)
                {
                    _bundleRequest.disposeDownloadHandlerOnDispose = true;
                }
                _bundleRequest.Dispose();
                _bundleRequest = null;
            }
        }

        private IEnumerator LoadBundle(AssetBundleResult assetBundleResult, int version)
        {
            var attempts = 0;
            while (true)
            {
                while (!Caching.ready)
                {
                    yield return null;
                }

                // The version fills the last 32-bit part of the hash with the other parts zero, so
                // the cache check depends only on the version number.
                var hash = new Hash128(0, 0, 0, (uint)version);

                // When this version is not cached, all cached versions under the bundle's file
                // name are cleared, and a HEAD request reads Content-Length into TotalBytes. A
                // missing header leaves TotalBytes at 0.
                if (!Caching.IsVersionCached(assetBundleResult.Path, hash))
                {
                    Caching.ClearAllCachedVersions(Path.GetFileNameWithoutExtension(assetBundleResult.Path));
                    _webRequest = UnityWebRequest.Head(assetBundleResult.Path);
                    _webRequest.SendWebRequest();
                    while (!_webRequest.isDone)
                    {
                        yield return null;
                    }
                    var contentLengthString = _webRequest.GetResponseHeader("Content-Length");
                    if (!string.IsNullOrEmpty(contentLengthString))
                    {
                        assetBundleResult.TotalBytes = long.Parse(contentLengthString);
                    }
                    DisposeWebRequest();
                }

                if (assetBundleResult.Canceled)
                {
                    Log.Warning(Base.Channel.Error, "BundleRequest Canceled " + assetBundleResult.Path);
                    yield break;
                }

                _bundleRequest = UnityWebRequest.GetAssetBundle(assetBundleResult.Path, Convert.ToUInt32(version), 0);
                _bundleRequest.SendWebRequest();
                
                // The wait ends on completion, on a network or HTTP error, or when Dispose has set
                // _bundleRequest to null. A result that stops loading in the meantime is handed to
                // UnloadBundle.
                while (_bundleRequest != null && !_bundleRequest.isDone && !_bundleRequest.isNetworkError && !_bundleRequest.isHttpError)
                {
                    if (!assetBundleResult.IsLoading)
                    {
                        UnloadBundle(assetBundleResult);
                        yield break;
                    }

                    assetBundleResult.Progress = Math.Max(_bundleRequest.downloadProgress, 0);
                    yield return null;
                }

                if (_bundleRequest == null)
                {
                    Log.Warning(Base.Channel.Error, "BundleRequest == null; Path: " + assetBundleResult.Path);
                    yield break;
                }

                var dh = (DownloadHandlerAssetBundle)_bundleRequest.downloadHandler;
                // A missing AssetBundle, whether from an error or a bad response, counts as a
                // failed attempt. The request is released, one frame passes and the outer loop
                // starts over, until the fifth failure sets IsError and reports the error.
                if (dh.assetBundle == null)
                {
                    attempts++;
                    DisposeBundleRequest();
                    yield return null;
                    if (attempts == maxAttempts)
                    {
                        Log.Warning(Base.Channel.Error, "Could not load from " + assetBundleResult.Path);
                        assetBundleResult.IsError = true;
                        UnloadBundle(assetBundleResult);
                        yield break;
                    }
                }
                else
                {
                    assetBundleResult.AssetBundle = dh.assetBundle;
                    DisposeBundleRequest();
                    break;
                }
            }

            // A result that stopped loading while the bundle arrived goes to UnloadBundle, so
            // onError runs instead of onLoaded.
            if (!assetBundleResult.IsLoading)
            {
                UnloadBundle(assetBundleResult);
                yield break;
            }

            assetBundleResult.IsCompleted = true;
            assetBundleResult.IsLoading = false;
            assetBundleResult.Progress = 1;
            assetBundleResult.Complete(true);
            OnLoadFinished(assetBundleResult);
        }

        private void OnLoadFinished(AssetBundleResult result)
        {
            _onLoaded.SafeInvoke(result);
            Complete(true);
        }

        /// <summary>
        /// Reports the result to onError and finishes the action; any unloading happens in that
        /// callback.
        /// </summary>
        private void UnloadBundle(AssetBundleResult result)
        {
            _onError.SafeInvoke(result);
            Complete(true);
        }
    }
}
