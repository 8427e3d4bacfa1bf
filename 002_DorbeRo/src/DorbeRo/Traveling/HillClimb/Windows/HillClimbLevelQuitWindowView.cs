/*
 * Forwards clicks from a separately supplied head and body to this window's own close, play and
 * quit events, and passes text setters through to those parts. SetHead must run before
 * SetLivesText, and SetBody before GetCharacterContainer, because those two calls have no null
 * guard. The other text setters skip a missing body. OnEnable and OnDisable attach and detach the
 * forwarding, so clicks are relayed only while the window is enabled.
 */
using System;
using UnityEngine;
using DorbeRo.UI.Windows;

namespace DorbeRo.Traveling.HillClimb.Windows
{
    public class HillClimbLevelQuitWindowView : BaseLevelWindowView
    {
        public event Action CloseClickedSignal
        {
            add { _closeClickedSignal.Add(value); }
            remove { _closeClickedSignal.Remove(value); }
        }

        public event Action PlayClickedSignal
        {
            add { _playClickedSignal.Add(value); }
            remove { _playClickedSignal.Remove(value); }
        }

        public event Action QuitClickedSignal
        {
            add { _quitClickedSignal.Add(value); }
            remove { _quitClickedSignal.Remove(value); }
        }

        /// <summary>
        /// Each signal backs one public event and is invoked by the matching child click.
        /// </summary>
        private readonly OneListener _closeClickedSignal = new OneListener();
        private readonly OneListener _playClickedSignal = new OneListener();
        private readonly OneListener _quitClickedSignal = new OneListener();

        private LevelQuitBodyView _body;
        private HillClimbLevelTargetsView _head;

        public void SetHead(HillClimbLevelTargetsView head)
        {
            _head = head;
            _head.CloseClick += _closeClickedSignal.Invoke;
        }

        public void SetBody(LevelQuitBodyView body)
        {
            _body = body;
            _body.PlayClickedSignal += _playClickedSignal.Invoke;
            _body.QuitClickedSignal += _quitClickedSignal.Invoke;
        }

        public void SetLivesText(string text)
        {
            _head.SetLivesText(text);
        }

        public void SetPlayText(string text)
        {
            // Body-dependent setters do nothing until SetBody has supplied a body.
            if (_body) _body.SetPlayText(text);
        }

        public Transform GetCharacterContainer()
        {
            return _body.CharacterContainer;
        }

        public void SetQuitText(string text)
        {
            if (_body) _body.SetQuitText(text);
        }

        public void SetBodyText(string text)
        {
            if (_body) _body.SetBodyText(text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_head != null) _head.CloseClick += _closeClickedSignal.Invoke;
            if (_body != null)
            {
                _body.PlayClickedSignal += _playClickedSignal.Invoke;
                _body.QuitClickedSignal += _quitClickedSignal.Invoke;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removal passes a new method-group delegate, which can match the one added earlier
            // because C# delegates compare equal by target and method.
            if (_head != null) _head.CloseClick -= _closeClickedSignal.Invoke;
            if (_body != null)
            {
                _body.PlayClickedSignal -= _playClickedSignal.Invoke;
                _body.QuitClickedSignal -= _quitClickedSignal.Invoke;
            }
        }
    }
}
