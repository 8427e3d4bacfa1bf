using Base.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.UI.Windows;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Abstract view for discrete message windows. It holds the message label, the character name
    /// label, the character container and the continue button. Continue clicks go through a
    /// OneListener that is attached to the button in OnEnable. Button listeners are removed in
    /// OnDisable. The CONTINUE subscribers stay in the OneListener, so a mediator's subscription
    /// survives disable and enable cycles. Every property tolerates an unassigned serialized field.
    /// Getters return an empty string or false, and setters do nothing.
    /// </summary>
    public abstract class DiscreteMessageView : BaseWindowView
    {
        [SerializeField]
        private TextOverride _messageText;

        [SerializeField]
        private TextOverride _characterNameText;

        [SerializeField]
        private Transform _characterContainer;

        [SerializeField]
        private ButtonLabel _continueButton;

        /// <summary>
        /// Readonly and created once per view, so the same listener object is reattached on each
        /// OnEnable.
        /// </summary>
        private readonly OneListener _continueListener = new OneListener();

        public event Action CONTINUE
        {
            add => _continueListener.Add(value);
            remove => _continueListener.Remove(value);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UIUtils.AddClickListener(_continueButton, _continueListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UIUtils.RemoveAllClickListeners(_continueButton);
        }

        protected override string ShowAnimationName => AnimationConstants.SHOW;

        protected override string HideAnimationName => AnimationConstants.HIDE;

        public string MessageText
        {
            get => _messageText != null ? _messageText.text : string.Empty;
            set
            {
                if (_messageText != null)
                {
                    _messageText.text = value;
                }
            }
        }

        public string CharacterNameText
        {
            get => _characterNameText != null ? _characterNameText.text : string.Empty;
            set
            {
                if (_characterNameText != null)
                {
                    _characterNameText.text = value;
                }
            }
        }

        public bool ContinueButtonInteractable
        {
            // When no button is assigned, default gives false.
            get => _continueButton != null ? _continueButton.interactable : default;
            set
            {
                if (_continueButton != null)
                {
                    _continueButton.interactable = value;
                }
            }
        }

        public Transform CharacterContainer => _characterContainer;
        /// <summary>
        /// Sets the continue button's label, which the mediator fills with the localized "Next".
        /// </summary>
        public string PlayButtonText
        {
            get => _continueButton != null ? _continueButton.Text : 
                string.Empty;
            set
            {
                if (_continueButton != null)
                {
                    _continueButton.Text = value;
                }
            }
        }
    }
}
