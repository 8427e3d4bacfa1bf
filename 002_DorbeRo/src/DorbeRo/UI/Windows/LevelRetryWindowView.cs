/*
 * View for the retry window. It holds a header, a body and a footer, and turns the header's close
 * click and the body's retry and watch-ads clicks into its own events through OneListener fields.
 * The mediator subscribes to those events once. SetHead and SetBody connect each part when its
 * prefab is ready, and OnEnable and OnDisable reconnect and disconnect while the parts are set.
 * Every header setter here skips while no header is set.
 */
using System;
using UnityEngine;
using DorbeRo.Traveling.Windows;

namespace DorbeRo.UI.Windows
{
    public class LevelRetryWindowView : BaseLevelWindowView
    {
        private LevelRetryBodyView _body;
        private LevelTargetsView _head;
        private FriendsTopScoresView _footer;
        private readonly OneListener _closeClickedSignal = new OneListener();
        private readonly OneListener _retryClickedSignal = new OneListener();
        private readonly OneListener _watchAdsClickedSignal = new OneListener();

        public event Action CloseClickedSignal
        {
            add
            {
                _closeClickedSignal.Add(value);
            }
            remove
            {
                _closeClickedSignal.Remove(value);
            }
        }

        public event Action RetrySignal
        {
            add
            {
                _retryClickedSignal.Add(value);
            }
            remove
            {
                _retryClickedSignal.Remove(value);
            }
        }

        public event Action WatchAdsClickedSignal
        {
            add { _watchAdsClickedSignal.Add(value); }
            remove { _watchAdsClickedSignal.Remove(value); }
        }



        public void SetHead(LevelTargetsView head)
        {
            _head = head;
            // The header's close click is the source of CloseClickedSignal, which the mediator
            // uses to show the loading screen and leave.
            _head.CloseClickedSignal += _closeClickedSignal.Invoke;
        }

        public void SetBody(LevelRetryBodyView body)
        {
            _body = body;
            // The body's Retry and WatchAds events feed RetrySignal and WatchAdsClickedSignal
            // respectively.
            _body.Retry += _retryClickedSignal.Invoke;
            _body.WatchAds += _watchAdsClickedSignal.Invoke;
        }

        public void SetFooter(FriendsTopScoresView footer)
        {
            _footer = footer;
        }

        public void SetTitle(string text)
        {
            // Unity's object check is false for an unset or destroyed header, so calls made before
            // the header loads are ignored.
            if (_head)
            {
                _head.SetTitle(text);
            }
        }

        public void SetLivesText(string text, bool isUnlim)
        {
            if (_head)
            {
                _head.SetLivesText(text, isUnlim);
            }
        }

        public void SetCloseButtonActive(bool isActive)
        {
            if (_head)
            {
                _head.SetCloseButtonActive(isActive);
            }
        }

        public void AddTargetElement(GameObject element)
        {
            if (_head)
            {
                _head.AddToPanel(element);
            }
        }

        public void PlayDecreaseLifeAnimation()
        {
            // The mediator calls this from its head view callback right after SetHead.
            if (_head)
            {
                _head.PlayDecreaseLifeAnimation();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_head != null)
            {
                _head.CloseClickedSignal += _closeClickedSignal.Invoke;
            }
            if (_body != null)
            {
                _body.Retry += _retryClickedSignal.Invoke;
                _body.WatchAds += _watchAdsClickedSignal.Invoke;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // The null checks allow the view to be disabled before any part has loaded.
            if (_head != null)
            {
                _head.CloseClickedSignal -= _closeClickedSignal.Invoke;
            }
            if (_body != null)
            {
                _body.Retry -= _retryClickedSignal.Invoke;
                _body.WatchAds -= _watchAdsClickedSignal.Invoke;
            }
        }
    }
}
