using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// A list of toggles, each with a percent field: a field is editable while its toggle is on.
    /// </summary>
    public abstract class BaseToogleItem : MonoBehaviour
    {
        [Serializable]
        public class OptionToogleInput
        {
            public Toggle toggle;
            public InputField input;
        }

        [SerializeField]
        protected List<OptionToogleInput> _optionsToogleInput = new List<OptionToogleInput>();

        protected virtual void OnEnable()
        {
            // Every toggle shares the same handlers, so a change to any toggle refreshes every
            // row.
            foreach (var option in _optionsToogleInput)
            {
                option.toggle.onValueChanged.AddListener(ActivateToggle);
                option.input.onValueChanged.AddListener(ChangeValueInputTextColor);
            }
        }

        protected virtual void OnDisable()
        {
            foreach (var option in _optionsToogleInput)
            {
                option.toggle.onValueChanged.RemoveListener(ActivateToggle);
                option.input.onValueChanged.RemoveListener(ChangeValueInputTextColor);
            }
        }

        /// <summary>
        /// isActive is not used; each row follows its own toggle. A row whose toggle is off is
        /// locked and set to "0".
        /// </summary>
        protected virtual void ActivateToggle(bool isActive)
        {
            foreach (var option in _optionsToogleInput)
            {
                option.input.interactable = option.toggle.isOn;
                if (!option.toggle.isOn)
                {
                    // Setting the text raises the input's onValueChanged, so
                    // ChangeValueInputTextColor runs for it.
                    option.input.text = "0";
                }
            }
        }

        /// <summary>
        /// Empty by default; subclasses override it to react to edits.
        /// </summary>
        protected virtual void ChangeValueInputTextColor(string valueChange)
        {
        }

        /// <summary>
        /// Every field is set to "0", including those whose toggle is on, and each stays editable
        /// only while its toggle is on.
        /// </summary>
        protected void ResetItems()
        {
            foreach (var option in _optionsToogleInput)
            {
                option.input.text = "0";
                option.input.interactable = option.toggle.isOn;
            }
        }
    }
}
