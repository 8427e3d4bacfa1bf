/*
 * Tracks asset bundle downloads and shows their combined progress in one bar. The static
 * RegisterAssetBundlesDownloading call finds the popup on first use, after switching to the
 * AssetBundlesDownloading state, and then queues the bundle name. The first registration of a
 * batch subscribes to AssetBundleRequest's static success, error and progress events. Progress
 * events update the matching queue entry and redraw the bar. A success or an error removes the
 * entry. When the queue empties, the handlers are detached, the counters reset and the popup
 * closes if its state is still current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomDebugLogger;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AssetBundles
{
    public class AssetBundlesDownloadingPopUp : BehaviourPopUp
    {
        [SerializeField] private ProgressBarLoadBundle progressBar;
        [SerializeField] private TextMeshProUGUI popUpTitle;
        [SerializeField] private TextMeshProUGUI messageLabel;

        /// <summary>
        /// Total bundles registered in the current batch. Unlike the queue, it only grows until the
        /// batch ends, so the count minus the queue length is the number of bundles already
        /// finished.
        /// </summary>
        private int _loadingBundlesCount;
        private readonly List<DownloadingProgress> _downloadingQueue = new List<DownloadingProgress>();

        /// <summary>
        /// Set for the length of a batch so the event handlers are subscribed only once per batch.
        /// </summary>
        private bool _isDownloading;
        private static AssetBundlesDownloadingPopUp _window;

        private static AssetBundlesDownloadingPopUp Window
        {
            get
            {
                // The state is switched before the lookup. The found instance is cached, so later
                // calls skip both steps.
                if (_window == null)
                {
                    StateManager.Instance.ChangeState(StateType.AssetBundlesDownloading);
                    _window = FindObjectOfType<AssetBundlesDownloadingPopUp>();
                }

                return _window;
            }
        }

        /// <summary>
        /// One queued bundle. progress holds the last value reported for it and is counted as a
        /// share of one bundle in the bar.
        /// </summary>
        private class DownloadingProgress
        {
            public readonly string bundleName;
            public float progress;

            public DownloadingProgress(string bundleName)
            {
                this.bundleName = bundleName;
            }
        }

        public override void Show()
        {
            EnabledPopUp();
            UpdateLabels();
            base.Show();
        }

        public static void RegisterAssetBundlesDownloading(string bundleName)
        {
            Window.StartAnimateDownloading(bundleName);
        }

        private void StartAnimateDownloading(string bundleName)
        {
            // Duplicate names are ignored, so each bundle is counted once per batch.
            var isAlreadyOnDownload = _downloadingQueue.Any(downloadingProgress => downloadingProgress.bundleName.Equals(bundleName));
            if (isAlreadyOnDownload)
            {
                DebugLogger.D($"Bundle [{bundleName}] already on downloading progress!");
                return;
            }

            _downloadingQueue.Add(new DownloadingProgress(bundleName));
            _loadingBundlesCount++;

            // Registrations during an active batch only grow the queue and the count; the state
            // change and the subscription happen once per batch.
            if (_isDownloading) return;
            _isDownloading = true;

            if (!StateManager.Instance.CurrentState.Equals(StateType.AssetBundlesDownloading))
            {
                StateManager.Instance.ChangeState(StateType.AssetBundlesDownloading);
            }

            SubscribeOnBundlesLoad();
        }

        private void UpdateProgressBar()
        {
            //So based on current progress we need to calculate how big should be progress bar step!
            var bundlesProgress = _downloadingQueue.Sum(downloadingProgress => downloadingProgress.progress);
            // Example: with 4 registered and 1 still queued at progress 0.5, finished bundles give
            // 3 * 0.25 = 0.75, and 0.5 / 4 = 0.125 is added, for 0.875. The index is 4 - 1 + 1 =
            // 4, the number of the bundle now loading.
            var percentsProgress = (_loadingBundlesCount - _downloadingQueue.Count) * (1f / _loadingBundlesCount);
            
            percentsProgress += bundlesProgress / _loadingBundlesCount;

            var index = _loadingBundlesCount - _downloadingQueue.Count + 1;

            progressBar.UpdateProgress(index, _loadingBundlesCount, percentsProgress);
        }

        private void OnProgressChange(string bundleName, float progress)
        {
            // Progress for bundles not registered here is ignored.
            var downloadingProgress = _downloadingQueue.FirstOrDefault(currentDownloadingProgress => currentDownloadingProgress.bundleName.Equals(bundleName));
            if (downloadingProgress == null)
            {
                return;
            }

            downloadingProgress.progress = progress;
            UpdateProgressBar();
        }

        private void OnAssetBundlesRequestResult(string bundleName)
        {
            // Success and error are handled the same way, and either one ends that bundle's entry.
            var downloadingProgress = _downloadingQueue.FirstOrDefault(currentDownloadingProgress => currentDownloadingProgress.bundleName.Equals(bundleName));
            if (downloadingProgress == null)
            {
                return;
            }

            _downloadingQueue.Remove(downloadingProgress);
            // The count resets only when the whole batch ends. A bundle registered mid-batch
            // therefore enlarges the denominator of the current bar instead of starting a new one.
            if (_downloadingQueue.Count.Equals(0))
            {
                UnsubscribeFromBundlesLoad();

                _loadingBundlesCount = 0;
                _isDownloading = false;

                // The popup is closed only if its state is still current; if another state has
                // taken over, it is left alone.
                if (StateManager.Instance.CurrentState.Equals(StateType.AssetBundlesDownloading))
                {
                    DisabledPopUp();
                    CloseButton();
                }
            }
        }

        private void SubscribeOnBundlesLoad()
        {
            AssetBundleRequest.OnRequestSuccess += OnAssetBundlesRequestResult;
            AssetBundleRequest.OnRequestError += OnAssetBundlesRequestResult;
            AssetBundleRequest.OnProgressUpdated += OnProgressChange;
        }

        /// <summary>
        /// Must mirror SubscribeOnBundlesLoad exactly, because the events are static and would keep
        /// calling this instance.
        /// </summary>
        private void UnsubscribeFromBundlesLoad()
        {
            AssetBundleRequest.OnRequestSuccess -= OnAssetBundlesRequestResult;
            AssetBundleRequest.OnRequestError -= OnAssetBundlesRequestResult;
            AssetBundleRequest.OnProgressUpdated -= OnProgressChange;
        }

        private void UpdateLabels()
        {
            popUpTitle.text = "Downloading".Localize();
            messageLabel.text = "INTERNET_POPUP_LOADING_DESCRIPTION".Localize();
        }
    }
}
