/*
 * Unity view for the retry body. It exposes the retry and watch-ads buttons as events, switches
 * between the background for one button and the background for two, sets the button labels, and
 * parents booster items and the character. Public events forward their handlers to private
 * OneListener fields, and the button clicks are wired to those listeners only while the component
 * is enabled.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Enums;

namespace DorbeRo.Traveling.Windows
{
    public class LevelRetryBodyView : MonoBehaviour
    {
        [SerializeField]
        private ButtonLabel retryButton;

        [SerializeField]
        private ButtonLabel watchAdsButton;
        
        [SerializeField]
        private GameObject retryButtonBack;
        
        [SerializeField]
        private GameObject bothButtonsBack;
        
        [SerializeField]
        private Transform boostersContainer;

        [SerializeField]
        private Transform characterContainer;
        
        public event Action<GeneralItemId> BoosterSelected
        {
            add { _boosterSelected.Add(value); }
            remove  {_boosterSelected.Remove(value); }
        }
        
        public event Action WatchAds
        {
            add { _signalWatchAds.Add(value); }
            remove  {_signalWatchAds.Remove(value); }
        }

        public event Action Retry
        {
            add { _signalRetry.Add(value); }
            remove  {_signalRetry.Remove(value); }
        }

        public bool WatchAdsButtonEnabled
        {
            // Write-only. True shows the watch-ads button with the two-button background and hides
            // the retry-only one; false does the reverse, so exactly one background is active.
            set
            {
                watchAdsButton.gameObject.SetActive(value);
                retryButtonBack.SetActive(!value);
                bothButtonsBack.SetActive(value);
            }
        }

        public Transform CharacterContainer => characterContainer;

        public string RetryButtonText
        {
            set { retryButton.Text = value; }
        }

        public string WatchAdsButtonText
        {
            set { watchAdsButton.Text = value; }
        }
        
        public void AddToPanel(GameObject element)
        {
            // Passing false keeps the element's local position, rotation and scale instead of its
            // world placement, and becoming the last sibling puts it at the end of the container's
            // order.
            element.transform.SetParent(boostersContainer, false);
            element.transform.SetAsLastSibling();
        }

        public void OnShowEnd()
        {
            
        }

        #region UIUtils

        /// <summary>
        /// Wiring here and removing in OnDisable means each enable adds the listeners that the
        /// matching disable removes, so clicks only reach handlers while the view is enabled.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(retryButton, _signalRetry);
            UIUtils.AddClickListener(watchAdsButton, _signalWatchAds);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(retryButton, _signalRetry);
            UIUtils.RemoveClickListener(watchAdsButton, _signalWatchAds);
        }
        
        private readonly OneListener<GeneralItemId> _boosterSelected = new OneListener<GeneralItemId>();
        private readonly OneListener _signalWatchAds = new OneListener();
        private readonly OneListener _signalRetry = new OneListener();
        #endregion
    }
}
