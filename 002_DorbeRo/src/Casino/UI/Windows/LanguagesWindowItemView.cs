/*
 * Displays one selectable language row. SetData copies a LanguageEntity into the toggle and two
 * labels. When the toggle turns on, the row raises CLICK with its language. The toggle listener
 * exists only while the object is enabled, and disabling also switches the toggle off, so a row
 * taken again from a pool starts unselected. Setting ToggleGroup puts rows in one group, where
 * each row switches the others off, so turning one on notifies only for that row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Casino.UI.Windows
{
    public class LanguagesWindowItemView : MonoBehaviour
    {
        public event Action<GameLanguage> CLICK
        {
            add { _onClick.Add(value); }
            remove { _onClick.Remove(value); }
        }

        [SerializeField]
        private ToggleOverride _toggle;

        [SerializeField]
        private TextOverride _text;

        [SerializeField]
        private TextOverride _unactiveText;

        /// <summary>
        /// Holds the CLICK subscribers: the event accessors add and remove through it, and OnToggle
        /// fires it.
        /// </summary>
        private readonly OneListener<GameLanguage> _onClick = new OneListener<GameLanguage>();

        private void OnEnable()
        {
            if (_toggle != null)
            {
                _toggle.onValueChanged.AddListener(OnToggle);
            }
        }

        private void OnDisable()
        {
            if (_toggle != null)
            {
                // Listeners are removed before isOn is cleared, so the reset triggers nothing here
                // and the next SetData starts from off.
                _toggle.onValueChanged.RemoveAllListeners();
                _toggle.isOn = false;
            }
        }

        public void SetData(LanguageEntity data)
        {
            // Language is set before IsOn so that, if turning the toggle on reaches OnToggle,
            // CLICK already carries this row's language.
            Language = data.Language;
            Text = data.Name;
            UnActiveText = data.Name;
            IsOn = data.IsOn;
        }

        public GameLanguage Language { get; set; }

        public string Text
        {
            get
            {
                if (_text != null)
                {
                    return _text.text;
                }

                return string.Empty;
            }
            set
            {
                if (_text != null)
                {
                    _text.text = value;
                }
            }
        }

        public string UnActiveText
        {
            get
            {
                if (_unactiveText != null)
                {
                    return _unactiveText.text;
                }

                return string.Empty;
            }
            set
            {
                if (_unactiveText != null)
                {
                    _unactiveText.text = value;
                }
            }
        }

        public bool IsOn
        {
            get
            {
                if (_toggle!=null)
                {
                    return _toggle.isOn;
                }

                return false;
            }
            set
            {
                if (_toggle!=null)
                {
                    // Writes only on a real change, so assigning the current state leaves the
                    // toggle untouched.
                    if (_toggle.isOn != value)
                    {
                        _toggle.isOn = value;
                    }
                }
            }
        }

        public ToggleGroup ToggleGroup
        {
            get
            {
                if (_toggle!=null)
                {
                    return _toggle.group;
                }

                return null;
            }
            set
            {
                if (_toggle!=null)
                {
                    _toggle.group = value;
                }
            }
        }

        private void OnToggle(bool value)
        {
            // Only a switch to on counts as a choice, so a row losing its selection to another row
            // in the group raises nothing.
            if (!value) return;
            _onClick.SafeInvoke(Language);
        }
    }
}
