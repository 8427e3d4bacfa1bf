/*
 * An InputField that raises plain Action events on select, deselect and each selected update,
 * through OneListener holders. On select it lowers the placeholder's z scale by 0.01 and on
 * deselect raises it by 0.01, both only when the text is empty. It also exposes the text component
 * as IText and the placeholder through IInputField.
 */
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class TtfInputFieldOverride : InputField, IInputField
    {
        private readonly OneListener _onUpdateSelected = new OneListener();

        public event Action onUpdateSelected
        {
            add { _onUpdateSelected.Add(value); }
            remove { _onUpdateSelected.Remove(value); }
        }

        private readonly OneListener _onSelected = new OneListener();

        public event Action onSelected
        {
            add { _onSelected.Add(value); }
            remove { _onSelected.Remove(value); }
        }

        private readonly OneListener _onDeselect = new OneListener();

        public event Action onDeselect
        {
            add { _onDeselect.Add(value); }
            remove { _onDeselect.Remove(value); }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            // Listeners run after the base InputField has handled selection.
            _onSelected.SafeInvoke();

            // The z scale returns to its earlier value only when the text is empty at both select
            // and deselect; otherwise only one of the two 0.01 steps is applied.
            if (string.IsNullOrEmpty(text))
            {
                if (placeholder)
                {
                    var placeholderScale = placeholder.transform.localScale;
                    placeholderScale -= new Vector3(0, 0, 0.01f);
                    placeholder.transform.localScale = placeholderScale;
                }
            }
        }
        
        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            _onDeselect.SafeInvoke();

            if (string.IsNullOrEmpty(text))
            {
                if (placeholder)
                {
                    var placeholderScale = placeholder.transform.localScale;
                    placeholderScale += new Vector3(0, 0, 0.01f);
                    placeholder.transform.localScale = placeholderScale;
                }
            }
        }
        
        public override void OnUpdateSelected(BaseEventData eventData)
        {
            base.OnUpdateSelected(eventData);
            // Raised on every update event the field receives while selected.
            _onUpdateSelected.SafeInvoke();
        }

        new public IText textComponent
        {
            // The getter yields null when the component is a Text that is not a TtfTextOverride;
            // the setter passes null to the base when the value is not a Text.
            get { return m_TextComponent as TtfTextOverride; }
            set { base.textComponent = value as Text; }
        }

        /// <summary>
        /// An explicit interface member that maps IInputField.placeholder onto the inherited
        /// placeholder property.
        /// </summary>
        Graphic IInputField.placeholder
        {
            get { return placeholder; }
            set { placeholder = value; }
        }
    }
}
