/*
 * View for the level-complete popup. It holds the loaded body and footer and re-exposes the body's
 * click as its own NextClickedSignal through a OneListener, so the mediator can subscribe once to
 * the view instead of to a body that arrives later. Text, star and character calls are passed on
 * to the body. OnEnable and OnDisable attach and detach that forwarding while a body is present.
 */
using System;
using Traveling.UI.Windows;
using UnityEngine;
namespace DorbeRo.UI.Windows
{
    public class LevelCompleteWindowView : BaseLevelWindowView
    {
        private LevelCompleteBodyView _body;
        private FriendsTopScoresView _footer;
        private readonly OneListener _closeClickedSignal = new OneListener();
        private readonly OneListener _nextClickedSignal = new OneListener();

        public FriendsTopScoresView Footer
        {
            get
            {
                return _footer;
            }
        }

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

        public event Action NextClickedSignal
        {
            add
            {
                _nextClickedSignal.Add(value);
            }
            remove
            {
                _nextClickedSignal.Remove(value);
            }
        }


        public void SetBody(LevelCompleteBodyView body)
        {
            _body = body;
            // The listener is hooked to the body at the moment the body arrives. The mediator's
            // handlers stay attached to the listener, not to the body.
            _body.ClickedSignal += _nextClickedSignal.Invoke;
        }

        public void SetFooter(FriendsTopScoresView footer)
        {
            _footer = footer;
        }

        public void SetBodyText(string text)
        {
            // Unity's object check is false for both an unset and a destroyed body, so text calls
            // made before the body loads are dropped.
            if (_body)
            {
                _body.SetBodyText(text);
            }
        }

        public Transform GetCharacterContainer()
        {
            // Unlike the setters, this does not check the body, so it must be called after
            // SetBody.
            return _body.CharacterContainer;
        }

        public void SetScoreText(string text)
        {
            if (_body)
            {
                _body.SetScoreText(text);
            }
        }

        public void SetNextText(string text)
        {
            if (_body)
            {
                _body.SetNextText(text);
            }
        }

        public void EnableStart(int starsCount)
        {
            if (_body)
            {
                _body.EnableStart(starsCount);
            }
        }
        

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_body != null)
            {
                _body.ClickedSignal += _nextClickedSignal.Invoke;
            }
        }
        

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_body != null)
            {
                _body.ClickedSignal -= _nextClickedSignal.Invoke;
            }
        }
    }
}
