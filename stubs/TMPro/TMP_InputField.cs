// Stand-in for TMPro.TMP_InputField (TextMesh Pro): the shared input field (InputFieldBase) shown in a TMP_Text, with onSelect/onDeselect, its viewport and point size.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : InputFieldBase<TMP_Text>
    {
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected RectTransform m_TextViewport;
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_GlobalPointSize = 14;

        public RectTransform textViewport { get => m_TextViewport; set => m_TextViewport = value; }
        public TMP_Text textComponent
        {
            get
            {
                // TextMesh Pro only returns the assigned component; here, if
                // gameObject.isPlaceholder, a TextMeshProUGUI child named Text is added.
                if (m_TextComponent == null && gameObject != null && gameObject.isPlaceholder)
                    m_TextComponent = GameObject.Placeholder("Text", transform).AddComponent<TextMeshProUGUI>();
                return m_TextComponent;
            }
            set { m_TextComponent = value; UpdateLabel(); }
        }
        public bool richText { get => m_RichText; set => m_RichText = value; }
        public float pointSize { get => m_GlobalPointSize; set { m_GlobalPointSize = value; if (m_TextComponent != null) m_TextComponent.fontSize = value; } }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }

        protected override void ShowText(TMP_Text component, string text) => component.text = text;

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            m_OnDeselect.Invoke(m_Text);
        }
    }
}
