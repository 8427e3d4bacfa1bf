/*
 * Tutorial popup view: text, a labelled button inside a container that can be hidden, and a
 * RectTransform the mediator moves. The button's click is forwarded to CLICK while the view is
 * enabled. The text, label and button-visibility members tolerate unassigned references: writes
 * are ignored and reads return empty or false.
 */
using System;
using UnityEngine;
using TMPro;
using Base.Utilities;
using Base.UI.Pool;
using UnityEngine.UI;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialPopupView : TutorialView
    {
        [SerializeField] private TextOverride _text;
        [SerializeField] private ButtonLabel _button;
        [SerializeField] private GameObject _buttonContainer;
        [SerializeField] private RectTransform _rectTransform;

        private readonly OneListener _clickListener = new OneListener();

        public event Action CLICK
        {
            add { _clickListener.Add(value); }
            remove { _clickListener.Remove(value); }
        }

        /// <summary>
        /// Exposed so the mediator can register the button under a UI link key.
        /// </summary>
        public ButtonLabel Button
        {
            get
            {
                return _button;
            }
        }

        protected override void OnEnable()
        {
            // Added on enable and removed on disable, so repeated toggling keeps a single handler.
            _button.onClick.AddListener(_clickListener.Invoke);
        }
        protected override void OnDisable()
        {
            _button.onClick.RemoveListener(_clickListener.Invoke);
        }

        public string Text
        {
            get { return _text != null ? _text.text : string.Empty; }
            set
            {
                if (_text != null)
                {
                    _text.text = value;
                }
            }
        }

        public string ButtonText
        {
            get { return _button != null ? _button.Text : string.Empty; }
            set
            {
                if (_button != null)
                {
                    _button.Text = value;
                }
            }
        }

        public bool ButtonEnabled
        {
            // activeSelf reads the container's own flag and ignores whether a parent is inactive.
            get { return _buttonContainer != null && _buttonContainer.activeSelf; }
            set
            {
                if (_buttonContainer != null)
                {
                    _buttonContainer.SetActive(value);
                }
            }
        }

        public RectTransform RectTransform
        {
            get
            {
                return _rectTransform;
            }
        }
    }
}
