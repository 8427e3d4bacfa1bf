/*
 * Unity view for the star-chest pop-up: it holds serialized references to a slider, texts, a
 * continue button and a character container, and exposes them as properties the mediator writes
 * to. Clicks reach CONTINUE subscribers through one OneListener, which is attached to the button
 * only while the object is enabled.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Common;

// ReSharper disable once CheckNamespace
namespace DorbeRo.UI.Windows
{
    public class StarChestWindowView: BaseWindowView
    {
        [SerializeField] private SliderOverride _slider;
        [SerializeField] private TextOverride _sliderText;
        [SerializeField] private TextOverride _description;
        [SerializeField] private ButtonLabel _continueButton;
        [SerializeField] private Transform _characterContainer;

        private readonly OneListener _continueListener = new OneListener();
        /// <summary>
        /// Add and remove go to the shared OneListener, so handlers can be attached even while the
        /// button listener is detached on disable.
        /// </summary>
        public event Action CONTINUE
        {
            add { _continueListener.Add(value); }
            remove { _continueListener.Remove(value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _continueButton.AddClickListener(_continueListener);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            // Removes every click listener on the button, not only the OneListener added in
            // OnEnable.
            _continueButton.RemoveAllClickListeners();
        }

        public string DescriptionText
        {
            // Each property checks its reference for null, so an unassigned field makes setters do
            // nothing and getters return an empty string or false.
            get { return _description != null ? _description.text : string.Empty; }
            set
            {
                if (_description != null)
                    _description.text = value;
            }
        }
        
        public string SliderText
        {
            get { return _sliderText != null ? _sliderText.text : string.Empty; }
            set
            {
                if (_sliderText != null)
                    _sliderText.text = value;
            }
        }
        
        public string ContinueButtonText
        {
            get { return _continueButton != null ? _continueButton.Text : string.Empty; }
            set
            {
                if (_continueButton != null)
                    _continueButton.Text = value;
            }
        }
        
        /// <summary>
        /// Write-only; the mediator passes progress over stars needed, a fraction from 0 up to
        /// below 1.
        /// </summary>
        public float SliderValue
        {
            set
            {
                if (_slider != null)
                    _slider.ValueInstant = value;
            }
        }
        
        public bool ContinueButtonInteractable
        {
            get { return _continueButton != null && _continueButton.interactable; }
            set
            {
                if (_continueButton != null)
                    _continueButton.interactable = value;
            }
        }
        
        public Transform CharacterContainer => _characterContainer;
    }
}
