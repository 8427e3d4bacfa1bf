/*
 * Info point window view that relays its next and skip buttons as the Next and Skip events. It
 * exposes setters for the character name, message and button labels, and a getter for the
 * character container. Button listeners are attached in OnEnable and removed in OnDisable, so the
 * events fire only while the view is enabled. NextButtonAvailable shows either the next button or
 * the base view's close button, never both.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;

namespace Traveling.UI.Windows
{
    public class InfoPointWindowView : BaseWindowView
    {
        public event Action Next
        {
            add { _nextButtonClickedEvent.Add(value); }
            remove { _nextButtonClickedEvent.Remove(value); }
        }
    
        public event Action Skip
        {
            add { _signalSkip.Add(value); }
            remove { _signalSkip.Remove(value); }
        }

        [SerializeField]
        private TextOverride _characterNameText;

        [SerializeField]
        private Transform _characterContainer;

        [SerializeField]
        private TextOverride _messageText;
    
        [SerializeField]
        private ButtonLabel _nextButton;
        
        [SerializeField]
        private ButtonBehaviour skipButton;

        private readonly OneListener _nextButtonClickedEvent = new OneListener();
        private readonly OneListener _signalSkip = new OneListener();

        protected override void OnEnable()
        {
            base.OnEnable();
            UIUtils.AddClickListener(_nextButton, _nextButtonClickedEvent);
            UIUtils.AddClickListener(skipButton, _signalSkip);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            UIUtils.RemoveClickListener(_nextButton, _nextButtonClickedEvent);
            UIUtils.RemoveClickListener(skipButton, _signalSkip);
        }

        public bool NextButtonAvailable
        {
            set
            {
                _nextButton.gameObject.SetActive(value);
                // Setting false hides Next and shows Close, which is how the mediator offers
                // closing after the last chunk.
                CloseButton.gameObject.SetActive(!value);
            }
        }

        public string NextButtonText
        {
            set
            {
                if (_nextButton) _nextButton.Text = value;
            }
        }

        public string CloseButtonText
        {
            set
            {
                // The close button comes from the base view, and its label is set only when a
                // ButtonLabel sits on the same object.
                var closeButtonLabel = CloseButton.GetComponent<ButtonLabel>();
                if (closeButtonLabel)
                {
                    closeButtonLabel.Text = value;
                }
            }
        }

        public string CharacterNameText
        {
            set
            {
                // Missing text references are skipped rather than written.
                if (_characterNameText != null)
                {
                    _characterNameText.text = value;
                }
            }
        }

        public Transform CharacterContainer
        {
            get
            {
                return _characterContainer;
            }
        }

        /// <summary>
        /// Rewritten on every timer tick while the message is being revealed.
        /// </summary>
        public string MessageText
        {
            set
            {
                if (_messageText != null)
                {
                    _messageText.text = value;
                }
            }
        }
    }

}
