/*
 * Sets every listed text to one of two serialized colors according to an on/off flag. The flag is
 * applied on Awake, in edit mode too, and on each isOn write.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Base.UI.Components
{
    [ExecuteInEditMode]
	public class ColorSwitcher : MonoBehaviour
    {
		[SerializeField] protected List<TextOverride> _text;

		[SerializeField] protected Color _enabledValue;
		[SerializeField] protected Color _disabledValue;

        [SerializeField]
        [Tooltip("Is the toggle currently on or off?")]
        private bool m_IsOn;

        void Awake()
        {
            Set(m_IsOn);
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                m_IsOn = value;
                Set(value);
            }
        }

        /// <summary>
        /// Null entries in the list are skipped, but the list itself must be assigned for the
        /// foreach to run.
        /// </summary>
        private void Set(bool value)
        {
			foreach(TextOverride text in _text)
			{
				if(text != null)
				{
					text.color = value == true ? _enabledValue : _disabledValue;
				}
			}
        } 
    }
}
