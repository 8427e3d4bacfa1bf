// Stand-in for TMPro.TMP_Text, TextMeshProUGUI and TextMeshPro (TextMesh Pro): text, font values and a text layout by the stand-in's fixed-advance metric (lines, links, character boxes, preferred and auto sizes). Nothing is drawn.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_text = "";
        protected TMP_FontAsset m_fontAsset;
        protected Material m_sharedMaterial;
        protected Material m_fontMaterial;
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected float m_fontSizeMin = 18;
        [SerializeField] protected float m_fontSizeMax = 72;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_isRightToLeft;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected int m_maxVisibleLines = 99999;
        [SerializeField] protected float m_characterSpacing, m_wordSpacing, m_lineSpacing, m_paragraphSpacing;
        [SerializeField] protected Color32 m_faceColor = new Color32(255, 255, 255, 255);
        [SerializeField] protected Color32 m_outlineColor = new Color32(0, 0, 0, 255);
        [SerializeField] protected float m_outlineWidth;
        [SerializeField] protected bool m_parseCtrlCharacters = true;

        protected bool m_havePropertiesChanged = true;
        private TMP_TextInfo m_textInfo;
        private float m_sizeUsed;

        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value) return;
                m_text = value ?? "";
                TextChanged();
            }
        }

        public void SetText(string sourceText) => SetText(sourceText, true);
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => SetText(sourceText, arg0, 0, 0);
        public void SetText(string sourceText, float arg0, float arg1) => SetText(sourceText, arg0, arg1, 0);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = Format(sourceText, arg0, arg1, arg2);
        public void SetText(StringBuilder sourceText) => text = sourceText?.ToString();
        public void SetText(char[] sourceText) => text = sourceText == null ? "" : new string(sourceText);
        public void SetText(char[] sourceText, int start, int length) => text = sourceText == null ? "" : new string(sourceText, start, length);

        /// <summary>TMP's SetText format: {0}, {1}, {2} with an optional :N decimals (e.g. {0:2}).</summary>
        private static string Format(string source, float arg0, float arg1, float arg2)
        {
            if (source == null) return "";
            var args = new[] { arg0, arg1, arg2 };
            var sb = new StringBuilder();
            for (int i = 0; i < source.Length; i++)
            {
                int close = source[i] == '{' ? source.IndexOf('}', i) : -1;
                if (close > i && int.TryParse(source.Substring(i + 1, 1), out int index) && index < 3)
                {
                    string spec = source.Substring(i + 2, close - i - 2);
                    int decimals = spec.StartsWith(":") && int.TryParse(spec.Substring(1), out int d) ? d : 0;
                    sb.Append(args[index].ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture));
                    i = close;
                }
                else sb.Append(source[i]);
            }
            return sb.ToString();
        }

        public TMP_FontAsset font { get => m_fontAsset; set { if (ReferenceEquals(m_fontAsset, value)) return; m_fontAsset = value; m_sharedMaterial = value != null ? value.material : null; TextChanged(); } }
        public virtual Material fontSharedMaterial { get => m_sharedMaterial; set { m_sharedMaterial = value; SetMaterialDirty(); } }
        public virtual Material fontMaterial { get => m_fontMaterial ?? (m_fontMaterial = m_sharedMaterial != null ? new Material(m_sharedMaterial) : null); set { m_fontMaterial = value; m_sharedMaterial = value; SetMaterialDirty(); } }
        public float fontSize { get => m_fontSize; set { if (m_fontSize == value) return; m_fontSize = value; TextChanged(); } }
        public float fontSizeMin { get => m_fontSizeMin; set { m_fontSizeMin = value; TextChanged(); } }
        public float fontSizeMax { get => m_fontSizeMax; set { m_fontSizeMax = value; TextChanged(); } }
        public bool enableAutoSizing { get => m_enableAutoSizing; set { if (m_enableAutoSizing == value) return; m_enableAutoSizing = value; TextChanged(); } }
        public FontStyles fontStyle { get => m_fontStyle; set { m_fontStyle = value; TextChanged(); } }
        public TextAlignmentOptions alignment { get => m_textAlignment; set { if (m_textAlignment == value) return; m_textAlignment = value; m_havePropertiesChanged = true; SetVerticesDirty(); } }
        public bool enableWordWrapping { get => m_enableWordWrapping; set { if (m_enableWordWrapping == value) return; m_enableWordWrapping = value; TextChanged(); } }
        /// <summary>
        /// The layout ignores overflowMode, maxVisibleLines, fontStyle and word, line and paragraph
        /// spacing; TextMesh Pro applies all of them.
        /// </summary>
        public TextOverflowModes overflowMode { get => m_overflowMode; set { m_overflowMode = value; TextChanged(); } }
        public bool richText { get => m_isRichText; set { m_isRichText = value; TextChanged(); } }
        public bool isRightToLeftText { get => m_isRightToLeft; set { m_isRightToLeft = value; TextChanged(); } }
        public virtual Vector4 margin { get => m_margin; set { if (m_margin == value) return; m_margin = value; TextChanged(); } }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set { m_maxVisibleCharacters = value; m_havePropertiesChanged = true; SetVerticesDirty(); } }
        public int maxVisibleLines { get => m_maxVisibleLines; set { m_maxVisibleLines = value; TextChanged(); } }
        public float characterSpacing { get => m_characterSpacing; set { m_characterSpacing = value; TextChanged(); } }
        public float wordSpacing { get => m_wordSpacing; set { m_wordSpacing = value; TextChanged(); } }
        public float lineSpacing { get => m_lineSpacing; set { m_lineSpacing = value; TextChanged(); } }
        public float paragraphSpacing { get => m_paragraphSpacing; set { m_paragraphSpacing = value; TextChanged(); } }
        public Color32 faceColor { get => m_faceColor; set { m_faceColor = value; SetVerticesDirty(); } }
        public Color32 outlineColor { get => m_outlineColor; set { m_outlineColor = value; SetVerticesDirty(); } }
        public float outlineWidth { get => m_outlineWidth; set { m_outlineWidth = value; SetVerticesDirty(); } }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public bool parseCtrlCharacters { get => m_parseCtrlCharacters; set { m_parseCtrlCharacters = value; TextChanged(); } }
        public bool havePropertiesChanged { get => m_havePropertiesChanged; set { m_havePropertiesChanged = value; if (value) SetAllDirty(); } }
        public bool autoSizeTextContainer { get; set; }

        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null || m_havePropertiesChanged) GenerateTextInfo();
                return m_textInfo;
            }
        }
        public bool isTextOverflowing
        {
            get
            {
                var info = textInfo;
                return info.lineCount * m_sizeUsed * LineHeight > TextArea.height + 0.01f;
            }
        }

        private void TextChanged()
        {
            m_havePropertiesChanged = true;
            SetVerticesDirty();
            SetLayoutDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            m_havePropertiesChanged = true;
            base.OnRectTransformDimensionsChange();
        }

        /// <summary>
        /// Both flags are ignored: the layout is always rebuilt, while TextMesh Pro skips inactive
        /// objects unless ignoreActiveState is set.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) => GenerateTextInfo();
        public virtual void UpdateMeshPadding() { }
        public void ClearMesh() { }
        public TMP_TextInfo GetTextInfo(string text)
        {
            var saved = m_text;
            m_text = text ?? "";
            GenerateTextInfo();
            var info = m_textInfo;
            m_text = saved;
            m_havePropertiesChanged = true;
            return info;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            if (m_havePropertiesChanged) GenerateTextInfo();
        }

        // ---- the stand-in's text layout ----

        private const float LineHeight = 1.2f;
        /// <summary>
        /// Every character is size/2 wide at zero spacing, e.g. 18 at size 36; TextMesh Pro uses
        /// each glyph's metrics from the font.
        /// </summary>
        private float Advance(float size) => size * 0.5f + m_characterSpacing * size * 0.01f;

        private Rect TextArea
        {
            get
            {
                var r = rectTransform.rect;
                return Rect.MinMaxRect(r.xMin + m_margin.x, r.yMin + m_margin.w, r.xMax - m_margin.z, r.yMax - m_margin.y);
            }
        }

        /// <summary>The visible characters and the links they carry, rich-text tags taken out.</summary>
        private string Parse(string source, List<TMP_LinkInfo> links)
        {
            var sb = new StringBuilder();
            int linkStart = -1;
            string linkId = null;
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                if (m_isRichText && c == '<')
                {
                    int close = source.IndexOf('>', i);
                    if (close > i)
                    {
                        // All tags are removed and only link and br act; TextMesh Pro shows
                        // unrecognised tags as text.
                        string tag = source.Substring(i + 1, close - i - 1);
                        if (tag.StartsWith("link=") || tag.StartsWith("link "))
                        {
                            linkId = tag.Substring(5).Trim().Trim('"', '\'');
                            linkStart = sb.Length;
                        }
                        else if (tag == "/link" && linkStart >= 0)
                        {
                            links?.Add(new TMP_LinkInfo(this, linkId, linkStart, sb.ToString(linkStart, sb.Length - linkStart)));
                            linkStart = -1;
                        }
                        else if (tag == "br") sb.Append('\n');
                        i = close;
                        continue;
                    }
                }
                if (m_parseCtrlCharacters && c == '\\' && i + 1 < source.Length && (source[i + 1] == 'n' || source[i + 1] == 't'))
                {
                    sb.Append(source[i + 1] == 'n' ? '\n' : '\t');
                    i++;
                    continue;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        private List<string> Lines(string visible, float size, float width) => TextLayout.Lines(visible, Advance(size), width, m_enableWordWrapping);

        /// <summary>Lays the text out: auto size (largest size from max down to min that fits), lines, character boxes and links.</summary>
        private void GenerateTextInfo()
        {
            m_havePropertiesChanged = false;
            var info = new TMP_TextInfo(this);
            var links = new List<TMP_LinkInfo>();
            string visible = Parse(m_text ?? "", links);
            var area = TextArea;
            float size = m_fontSize;
            if (m_enableAutoSizing)
            {
                // Whole-point steps from fontSizeMax (72, 71, 70...); TextMesh Pro auto sizes to
                // fractions of a point.
                for (size = m_fontSizeMax; size > m_fontSizeMin; size -= 1f)
                {
                    var l = Lines(visible, size, area.width);
                    float widest = 0;
                    foreach (var line in l) widest = Mathf.Max(widest, line.Length * Advance(size));
                    if (l.Count * size * LineHeight <= area.height && (m_enableWordWrapping || widest <= area.width)) break;
                }
                size = Mathf.Max(size, m_fontSizeMin);
                m_fontSize = size;
            }
            m_sizeUsed = size;
            var lines = visible.Length == 0 ? new List<string>() : Lines(visible, size, area.width);
            info.lineCount = lines.Count;
            info.characterCount = visible.Length;
            info.characterInfo = new TMP_CharacterInfo[visible.Length];
            info.lineInfo = new TMP_LineInfo[lines.Count];
            float adv = Advance(size), lineH = size * LineHeight;
            // Only center and right shift a line, and lines always start at the top; TextMesh Pro
            // honours every horizontal and vertical alignment.
            int horizontal = (int)m_textAlignment & 0xFF;
            int p = 0;
            for (int li = 0; li < lines.Count; li++)
            {
                string line = lines[li];
                float lineWidth = line.Length * adv;
                float x0 = horizontal == 2 ? area.center.x - lineWidth / 2 : horizontal == 4 ? area.xMax - lineWidth : area.xMin;
                float top = area.yMax - li * lineH;
                int first = -1;
                for (int col = 0; col < line.Length; col++)
                {
                    while (p < visible.Length && visible[p] != line[col])
                    {
                        info.characterInfo[p] = new TMP_CharacterInfo { character = visible[p], index = p, lineNumber = li, isVisible = false };
                        p++;
                    }
                    if (p >= visible.Length) break;
                    if (first < 0) first = p;
                    info.characterInfo[p] = new TMP_CharacterInfo
                    {
                        character = visible[p], index = p, lineNumber = li, pointSize = size,
                        isVisible = !char.IsWhiteSpace(visible[p]) && p < m_maxVisibleCharacters,
                        bottomLeft = new Vector3(x0 + col * adv, top - lineH),
                        topRight = new Vector3(x0 + (col + 1) * adv, top)
                    };
                    p++;
                }
                info.lineInfo[li] = new TMP_LineInfo { firstCharacterIndex = first, characterCount = line.Length, lineHeight = lineH, width = lineWidth };
            }
            for (; p < visible.Length; p++) info.characterInfo[p] = new TMP_CharacterInfo { character = visible[p], index = p, lineNumber = Mathf.Max(0, lines.Count - 1) };
            info.linkInfo = links.ToArray();
            info.linkCount = links.Count;
            m_textInfo = info;
        }

        /// <summary>The size the text would take: its widest line, and its height wrapped to the rect's width.</summary>
        public Vector2 GetPreferredValues() => GetPreferredValues(m_text);
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues(m_text, width, height);
        public Vector2 GetPreferredValues(string text) => GetPreferredValues(text, TextArea.width, Mathf.Infinity);
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            string visible = Parse(text ?? "", null);
            float size = m_enableAutoSizing ? m_fontSizeMax : m_fontSize;
            float widest = 0;
            foreach (var para in visible.Split('\n')) widest = Mathf.Max(widest, para.Length * Advance(size));
            int lineCount = visible.Length == 0 ? 0 : Lines(visible, size, width).Count;
            return new Vector2(widest + m_margin.x + m_margin.z, lineCount * size * LineHeight + m_margin.y + m_margin.w);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => GetPreferredValues(m_text, Mathf.Infinity, Mathf.Infinity).x;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => GetPreferredValues(m_text, TextArea.width, Mathf.Infinity).y;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
        /// <summary>
        /// Rendered sizes here are the preferred values, margins included; TextMesh Pro measures
        /// the bounds of the laid-out text.
        /// </summary>
        public float renderedWidth => GetPreferredValues(m_text, TextArea.width, Mathf.Infinity).x;
        public float renderedHeight => GetPreferredValues(m_text, TextArea.width, Mathf.Infinity).y;

        public override string ToString() => m_text;
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public class TextMeshProUGUI : TMP_Text
    {
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text
    {
        /// <summary>
        /// Kept on this component only; TextMesh Pro sets sorting on its MeshRenderer.
        /// </summary>
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        /// <summary>
        /// GenerateTextInfo leaves spriteCount, spaceCount and wordCount at 0 and pageCount at 1;
        /// TextMesh Pro counts them.
        /// </summary>
        public int spriteCount;
        public int spaceCount;
        public int wordCount;
        public int linkCount;
        public int lineCount;
        public int pageCount = 1;
        public int materialCount = 1;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];

        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int lineNumber;
        public int pageNumber;
        public float pointSize;
        public bool isVisible;
        public Vector3 bottomLeft;
        public Vector3 topLeft => new Vector3(bottomLeft.x, topRight.y);
        public Vector3 topRight;
        public Vector3 bottomRight => new Vector3(topRight.x, bottomLeft.y);
        public Color32 color;
        public FontStyles style;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int visibleCharacterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex => firstCharacterIndex + characterCount - 1;
        public float lineHeight;
        public float width;
    }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int hashCode;
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        private readonly string m_LinkId;
        private readonly string m_LinkText;

        internal TMP_LinkInfo(TMP_Text text, string id, int first, string linkText)
        {
            textComponent = text;
            m_LinkId = id ?? "";
            m_LinkText = linkText ?? "";
            // string.GetHashCode here, so values differ from the hash TextMesh Pro computes for
            // link ids.
            hashCode = m_LinkId.GetHashCode();
            linkIdFirstCharacterIndex = 0;
            linkIdLength = m_LinkId.Length;
            linkTextfirstCharacterIndex = first;
            linkTextLength = m_LinkText.Length;
        }

        public string GetLinkID() => m_LinkId ?? "";
        public string GetLinkText() => m_LinkText ?? "";
    }
}
