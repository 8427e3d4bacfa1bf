/*
 * Dims or restores its direct children by setting their alpha to one of two serialized values,
 * chosen by an on/off flag. The flag is applied on Awake, in edit mode too, and on each isOn
 * write.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Base.UI.Components
{
    [ExecuteInEditMode]
    public class AlphaSwitcher : MonoBehaviour
    {
		/// <summary>
		/// Children listed here keep their alpha; the list must be assigned, since Set calls
		/// Contains on it.
		/// </summary>
		[SerializeField] protected List<GameObject> _except;

        [SerializeField]
        [Tooltip("Is the toggle currently on or off?")]
        private bool m_IsOn;

        [SerializeField]
        protected float _enabledValue = 1f;

        [SerializeField]
        protected float _disabledValue = 0.4f;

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
        /// Visits only direct children. For each child, a CanvasGroup takes priority over
        /// ImageOverride, which takes priority over TextOverride, and only the first one found is
        /// changed. For example, with isOn false and the default values, a child's CanvasGroup
        /// alpha becomes 0.4.
        /// </summary>
        private void Set(bool value)
        {
			foreach(Transform child in transform)
			{
				if(_except.Contains(child.gameObject))
				{
					continue;
				}

				var canvasGroup = child.gameObject.GetComponent<CanvasGroup>();

				if(canvasGroup != null)
				{
					canvasGroup.alpha = value == true ? _enabledValue : _disabledValue;

					continue;
				}

				var imageOverride = child.gameObject.GetComponent<ImageOverride>();

				if(imageOverride != null)
				{
					imageOverride.canvasRenderer.SetAlpha(value == true ? _enabledValue : _disabledValue);

					continue;
				}

				var textOverride = child.gameObject.GetComponent<TextOverride>();

				if(textOverride != null)
				{
					textOverride.canvasRenderer.SetAlpha(value == true ? _enabledValue : _disabledValue);
				}
			}
        } 
    }
}
