// Stand-in for UnityEngine.UI.InputField (Unity UI): the shared input field (InputFieldBase) shown in a Text, with the caret and selection colours and the mobile-input setting kept.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : InputFieldBase<Text>
    {
        [Serializable] public class EndEditEvent : UnityEvent<string> { }

        [SerializeField] private bool m_HideMobileInput;
        [SerializeField] private Color m_CaretColor = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        [SerializeField] private bool m_CustomCaretColor;
        [SerializeField] private Color m_SelectionColor = new Color(168f / 255f, 206f / 255f, 255f / 255f, 192f / 255f);
        /// <summary>
        /// These are only stored. Unity's field uses them to draw its caret and selection
        /// highlight.
        /// </summary>
        [SerializeField] private float m_CaretBlinkRate = 0.85f;
        [SerializeField] private int m_CaretWidth = 1;

        public Text textComponent { get => PlaceholderPart(ref m_TextComponent, "Text"); set { m_TextComponent = value; UpdateLabel(); } }
        public bool shouldHideMobileInput { get => m_HideMobileInput; set => m_HideMobileInput = value; }
        public Color caretColor { get => m_CustomCaretColor ? m_CaretColor : textComponent != null ? textComponent.color : m_CaretColor; set => m_CaretColor = value; }
        public bool customCaretColor { get => m_CustomCaretColor; set => m_CustomCaretColor = value; }
        public Color selectionColor { get => m_SelectionColor; set => m_SelectionColor = value; }
        public float caretBlinkRate { get => m_CaretBlinkRate; set => m_CaretBlinkRate = value; }
        public int caretWidth { get => m_CaretWidth; set => m_CaretWidth = value; }

        protected override void ShowText(Text component, string text) => component.text = text;
    }
}
