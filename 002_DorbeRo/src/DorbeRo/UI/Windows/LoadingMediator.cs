/*
 * Drives a loading window, working from a timer, an optional data object and an async prefab
 * loader. ShowStart subscribes OnTick to the timer, resets the tick count and draws the label at
 * once, then picks a tip prefab name and starts loading it into the view's tips container. Each
 * tick redraws the label with one to three trailing dots. When Data is null, the decor is hidden
 * and the tip comes from a fixed rotation driven by a static counter shared by every instance.
 * HideEnd unsubscribes from the timer and destroys whatever the tip load added.
 */
using Base.Managers;
using Base.UI;
using Injection;
using Managers;
using System;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Managers;
using DorbeRo.VO;
using MVC.Unity;

namespace DorbeRo.UI.Windows
{
    public class LoadingMediator : BaseWindowMediator<LoadingView, LoadingWindowData>
    {

        [Inject]
        private ITBLocalizationManager _localizationManager = null;
        [Inject]
        private ITimer _timer = null;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager = null;
        [Inject]
        private ISpriteManager _spriteManager = null;

        /// <summary>
        /// Tip prefab names used in turn when no explicit loadingTip is given.
        /// </summary>
        private List<string> _loadingTips = new List<string>() { "GAMELOGO", "FUNTIP_1", "FUNTIP_2" };
        private List<string> _loadingTipsBack = new List<string>() { "LOADING_BACK", "LOADING_BACK_G", "LOADING_BACK_Y" };

        /// <summary>
        /// Static, so the rotation carries over between windows: the first show uses index 0, the
        /// third uses index 2 and the fourth wraps back to 0.
        /// </summary>
        private static int _counter = 0;
        private static int _backCounter = 0;
        private string _loadingPrefix;
        private Queue<string> _messageQueue = new Queue<string>();
        
        /// <summary>
        /// Timer ticks since the last ShowStart; only the dot animation reads it.
        /// </summary>
        private int ticks;

        public string CustomTip { get; set; }

        public override void ShowStart()
        {
            base.ShowStart();
            // Paired with the unsubscribe in HideEnd; a second ShowStart without HideEnd in
            // between would register OnTick twice and double the tick rate.
            _timer.TICK += OnTick;
            
            // Reset before the first draw so each show starts at a single dot.
            ticks = 0;
            UpdateView();

            string prefabab;
            if (Data == null)
            {
                Target.Decor.SetActive(false);
                Target.AdditionalTipText.text = string.Empty;
                prefabab = _loadingTips[_counter % _loadingTips.Count];
            }
            else
            {
                Target.Decor.SetActive(Data.enableDecor);

                if (!string.IsNullOrEmpty(Data.additionalTip))
                {
                    Target.AdditionalTipText.text = _localizationManager.Localize(Data.additionalTip, LocalesCategory.Hint);
                }
                else
                {
                    Target.AdditionalTipText.text = string.Empty;
                }

                if (string.IsNullOrEmpty(Data.loadingTip))
                {
                    prefabab = _loadingTips[_counter % _loadingTips.Count];
                }
                else
                {
                    prefabab = Data.loadingTip;
                }
            }

            string prefabsab = _loadingTipsBack[_backCounter % _loadingTipsBack.Count];

            _loadPrefabHelpManager.LoadPrefab(prefabab, OnTipLoadCallback, MVC.Unity.PrefabPriority.Normal);

            // Advances even when Data supplied its own tip, so the rotation moves on after every
            // show.
            _counter++;
            _backCounter++;
        }

        private void OnTipLoadCallback(MVC.Unity.PrefabResult result)
        {
            // worldPositionStays is false, so the instance keeps its prefab local layout inside
            // the container rather than its world placement.
            var go = result.Instantiate();
            go.transform.SetParent(Target.TipsContainer, false);
        }

        public override void HideEnd()
        {
            _timer.TICK -= OnTick;
            // Object.Destroy is deferred to the end of the frame, so removing children while
            // enumerating the transform does not disturb the loop.
            foreach (Transform t in Target.TipsContainer)
            {
                UnityEngine.Object.Destroy(t.gameObject);
            }
            base.HideEnd();
        }

        private void UpdateView()
        {
            // A non-empty CustomTip replaces the localized "Loading" text and is shown as is,
            // without localization.
            if (string.IsNullOrEmpty(CustomTip))
            {
                string loadingText = _localizationManager.Localize("Loading", LocalesCategory.Default);

                LoadingText(loadingText, ticks);
            }
            else
            {
                string loadingText = CustomTip;

                LoadingText(loadingText, ticks);
            }
        }

        private void LoadingText(string loadingText, int ticks)
        {
            // An empty text leaves whatever the label last showed in place.
            if (string.IsNullOrEmpty(loadingText))
                return;

            string dots = string.Empty;
            // ticks / 15 is already integer division, so the floor changes nothing. Ticks 0–14
            // give one dot, 15–29 two, 30–44 three, and 45 starts again at one.
            int chars = Mathf.FloorToInt(ticks / 15);
            for (int i = 0, count = chars % 3 + 1; i < count; i++)
            {
                dots += ".";
                // The label fields are rewritten on each pass; only the last pass, with the full
                // dot string, is what remains.
                Target.LoadingText = loadingText;
                Target.LoadingTextPoints = dots;
            }
        }

        void OnTick()
        {
            ticks++;
            UpdateView();
        }
    }

}
