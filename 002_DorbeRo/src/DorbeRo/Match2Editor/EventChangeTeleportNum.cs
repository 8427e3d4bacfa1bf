/*
 * Writes the number typed into this object's input field into the teleportNumber of the sibling
 * PreferencesTakeItem's preferences.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
    public class EventChangeTeleportNum : MonoBehaviour
    {
        private PreferencesTakeItem _currentPref;
        private InputField _inputField;

        /// <summary>
        /// Both components must be on the same GameObject as this script.
        /// </summary>
        private void Start()
        {
            _inputField = gameObject.GetComponent<InputField>();
            _currentPref = gameObject.GetComponent<PreferencesTakeItem>();
        }

        public void ChangeNumber()
        {
            _currentPref.preferences.teleportNumber = Convert.ToInt32(_inputField.text);
        }
    }
}
