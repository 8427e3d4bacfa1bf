/*
 * View for the quit popup. It relays clicks from a header and a body, both attached after their
 * prefabs load, through three OneListener fields exposed as events. The mediator subscribes to the
 * events once, before either part exists. SetHead and SetBody then connect each part's signals to
 * the listeners, and OnEnable and OnDisable reconnect and disconnect them while the parts are set.
 * Body text setters skip when no body is set, while the head setters and GetCharacterContainer do
 * not check.
 */
using System;
using UnityEngine;

namespace DorbeRo.UI.Windows
{
    public class LevelQuitWindowView : BaseLevelWindowView
    {
        private LevelQuitBodyView _body;
        private LevelTargetsView _head;
        private readonly OneListener _closeClickedSignal = new OneListener();
        private readonly OneListener _playClickedSignal = new OneListener();
        private readonly OneListener _quitClickedSignal = new OneListener();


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

        public event Action PlayClickedSignal
        {
            add
            {
                _playClickedSignal.Add(value);
            }
            remove
            {
                _playClickedSignal.Remove(value);
            }
        }

        public event Action QuitClickedSignal
        {
            add
            {
                _quitClickedSignal.Add(value);
            }
            remove
            {
                _quitClickedSignal.Remove(value);
            }
        }


        public void SetHead(LevelTargetsView head)
        {
            _head = head;
            // The header's close button feeds CloseClickedSignal, which the mediator routes to
            // closing the popup.
            _head.CloseClickedSignal += _closeClickedSignal.Invoke;
        }

        public void SetBody(LevelQuitBodyView body)
        {
            _body = body;
            // The body's Play and Quit buttons feed separate listeners, so the mediator can either
            // close or quit.
            _body.PlayClickedSignal += _playClickedSignal.Invoke;
            _body.QuitClickedSignal += _quitClickedSignal.Invoke;
        }

        public void SetTitle(string text)
        {
            // Requires SetHead to have run; neither this method nor the next three checks for a
            // missing head.
            _head.SetTitle(text);
        }

        public void SetLivesText(string text, bool isUnlim)
        {
            _head.SetLivesText(text, isUnlim);
        }

        public void SetCloseButtonActive(bool isActive)
        {
            _head.SetCloseButtonActive(isActive);
        }
        
        public void AddTargetElement(GameObject element)
        {
            _head.AddToPanel(element);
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
                _body.PlayClickedSignal += _playClickedSignal.Invoke;
                _body.QuitClickedSignal += _quitClickedSignal.Invoke;
            }
        }

        public void SetPlayText(string text)
        {
            if (_body)
            {
                _body.SetPlayText(text);
            }
        }

        public Transform GetCharacterContainer()
        {
            // Reads the body directly, so it may only be called after SetBody; the mediator calls
            // it right after the body's InitView.
            return _body.CharacterContainer;
        }

        public void SetQuitText(string text)
        {
            if (_body)
            {
                _body.SetQuitText(text);
            }
        }

        public void SetBodyText(string text)
        {
            if (_body)
            {
                _body.SetBodyText(text);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // The null checks let the view be disabled before either part has loaded.
            if (_head != null)
            {
                _head.CloseClickedSignal -= _closeClickedSignal.Invoke;
            }
            if (_body != null)
            {
                _body.PlayClickedSignal -= _playClickedSignal.Invoke;
                _body.QuitClickedSignal -= _quitClickedSignal.Invoke;
            }
        }
    }
}
