/*
 * Uses a Slider as an on/off switch, where 1 means on and 0 means off, with an optional button
 * that flips it and a GroupSwitcher fed the inverse state. m_IsOn caches the state: it is seeded
 * from the slider in Awake and updated when the slider changes. With ExecuteInEditMode, Awake and
 * OnEnable also run in the editor.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Base.UI.Components
{
    [ExecuteInEditMode]
    public class SliderToggleComponent : MonoBehaviour
    {

        [SerializeField] protected Slider _slider;

        [SerializeField] protected ButtonBehaviour _button;

        [SerializeField] protected GroupSwitcher _switchSprite;

        // Is the toggle currently on or off?
        [Tooltip("Is the toggle currently on or off?")]
        [SerializeField] private bool        m_IsOn;

        private void Awake()
        {
            // The slider's current value overrides the serialized m_IsOn at startup.
            m_IsOn = SliderIsOn;
        }

        private void OnEnable()
        {
            if (_button != null)
                _button.AddClickListener(Toggle);

            if (_slider != null)
                _slider.onValueChanged.AddListener(SliderClickHandler);
        }

        private void OnDisable()
        {
            if (_button != null)
                _button.RemoveClickListener(Toggle);

            if (_slider != null)
                _slider.onValueChanged.RemoveListener(SliderClickHandler);
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // Writes the slider first, which fires onValueChanged and SliderClickHandler, then
                // sets m_IsOn explicitly.
                SliderIsOn = value;

                m_IsOn = value;
                
                _switchSprite.Switch(!value);
            }
        }

        public void Toggle()
        {
            isOn = !isOn;
            _switchSprite.Switch(!isOn);
        }
        
        private void SliderClickHandler(float value) {
            float newValue = _slider.value;
            // Convert.ToBoolean(float) is true for any nonzero value, e.g. 0.3 sets m_IsOn to
            // true, while SliderIsOn reads true only at 1.
            m_IsOn = Convert.ToBoolean(newValue);
        }

        private bool SliderIsOn
        {
            // Clamps to 0..1 and compares with exactly 1; an unassigned slider reads as off.
            get => _slider != null
                ? Mathf.Clamp01(_slider.value).Equals(1)
                : false;
            set
            {
                if (_slider != null)
                {
                    _slider.value = value ? 1 : 0;
                }
            }
        }

    }

}
