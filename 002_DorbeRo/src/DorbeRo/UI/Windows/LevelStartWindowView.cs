/*
 * Level-start window view that exposes its head, body and footer sub-views. It turns the head's
 * close click and the body's click into the window's CloseClickedSignal and PlayClickedSignal.
 * Title, lives, close-button and target-panel calls pass straight through to the head.
 */
namespace DorbeRo.UI.Windows
{
    using System;

    using UnityEngine;

    public class LevelStartWindowView : BaseLevelWindowView
    {
        [SerializeField]
        private LevelStartBodyView _body;
        [SerializeField]
        private LevelTargetsView _head;
        [SerializeField]
        private FriendsTopScoresView _footer;

        public LevelTargetsView Head
        {
            get
            {
                return _head;
            }
        }

        public LevelStartBodyView Body
        {
            get
            {
                return _body;
            }
        }

        public FriendsTopScoresView Footer
        {
            get
            {
                return _footer;
            }
        }

        private readonly OneListener _closeClickedSignal = new OneListener();
        private readonly OneListener _playClickedSignal = new OneListener();

        public event Action CloseClickedSignal { add { _closeClickedSignal.Add(value); } remove { _closeClickedSignal.Remove(value); } }
        public event Action PlayClickedSignal { add { _playClickedSignal.Add(value); } remove { _playClickedSignal.Remove(value); } }

        /// <summary>
        /// Wires the serialized _head's close click to the window's close signal.
        /// </summary>
        public void SetHead(LevelTargetsView head = null)
        {
            _head.CloseClickedSignal += _closeClickedSignal.Invoke;
        }

        /// <summary>
        /// Wires the serialized _body's click to the window's play signal.
        /// </summary>
        public void SetBody(LevelStartBodyView body)
        {
            _body.ClickedSignal += _playClickedSignal.Invoke;
        }

        public void SetFooter(FriendsTopScoresView footer)
        {

        }

        public void SetTitle(string text)
        {
            _head.SetTitle(text);
        }

        public void SetLivesText(string text, bool isUnlimLives)
        {
            _head.SetLivesText(text, isUnlimLives);
        }

        public void SetCloseButtonActive(bool isActive)
        {
            _head.SetCloseButtonActive(isActive);
        }

        public void AddTargetElement(GameObject element)
        {
            _head.AddToPanel(element);
        }

        /// <summary>
        /// Forwarding is attached while enabled and detached in OnDisable. The null checks let the
        /// window run without a head or body assigned.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (_head != null)
            {
                _head.CloseClickedSignal += _closeClickedSignal.Invoke;
            }
            if (_body != null)
            {
                _body.ClickedSignal += _playClickedSignal.Invoke;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_head != null)
            {
                _head.CloseClickedSignal -= _closeClickedSignal.Invoke;
            }
            if (_body != null)
            {
                _body.ClickedSignal -= _playClickedSignal.Invoke;
            }
        }
    }
}
