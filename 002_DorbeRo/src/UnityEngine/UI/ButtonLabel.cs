/*
 * Adds a text label to ButtonBehaviour whose colour follows the button: a pressed colour while
 * held, a disabled colour when the enabled flag is false, and otherwise a remembered enabled
 * colour. That enabled colour is captured lazily from the label the first time it is needed, or
 * set explicitly through TextColor.
 */
namespace UnityEngine.UI
{
	using Base;
    using TMPro;

    [ExecuteInEditMode]
    public class ButtonLabel : ButtonBehaviour
    {
        [SerializeField] Color _pressedTextColor;
        [SerializeField] Color _disabledTextColor;
        [Space]
        [SerializeField] TextOverride _text;

        SelectionState _state;
        Color? _enabledTextColor;

        public string Text 
        {
            get { return _text.text; } 
            set
            {
                if(value == null)
                    value = string.Empty;

                // Assigns and recalculates horizontal layout only when the text actually changes;
                // null is stored as an empty string.
                if(_text.text != value)
                {
                   _text.text = value;
                   _text.CalculateLayoutInputHorizontal();
                }
            }
        }

        public override bool IsEnabled
        {
            set
            {
                base.IsEnabled = value;

                // Read before the label is recoloured, so the first capture records the enabled
                // colour and not the disabled one.
                var textColor = EnabledTextColor;

                if(null != _text)
                        _text.color = value ? textColor : _disabledTextColor;
            }
        }

        public Color TextColor
        {
            get
            {
                return _text.color;
            }
            internal set
            {
                _text.color = value;
                _enabledTextColor = value;
            }
        }

        public int TextFontSize
        {
            set
            {
                _text.fontSize = value;
            }
        }

        public float TextPreferredWidth
        {
            get
            {
                return _text.preferredWidth;
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);

            // Skips repeated states and disabled buttons, so the disabled colour is not
            // overwritten by press or hover.
            if(null == _text || _state == state || !IsEnabled)
                return;

            _state = state;

            if(state == SelectionState.Pressed)
                _text.color = _pressedTextColor;
            else if(state == SelectionState.Normal || state == SelectionState.Highlighted)
                _text.color = EnabledTextColor;
        }

        private Color EnabledTextColor
        {
            get
            {
                // Falls back to white when no label is assigned.
                return (_enabledTextColor ?? (_enabledTextColor = _text == null ? Color.white : _text.color)).Value;
            }
        }
    }
}
