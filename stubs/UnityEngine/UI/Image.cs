// Stand-in for UnityEngine.UI.Image and RawImage (Unity UI): sprite or texture, image type, fill values and native size; the mesh is a quad (cut by the fill for filled bars). Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        private Sprite m_Sprite;
        [NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private bool m_UseSpriteMesh;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (m_Sprite == value && ReferenceEquals(m_Sprite, value)) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }
        public Sprite overrideSprite
        {
            get => activeSprite;
            set { if (ReferenceEquals(m_OverrideSprite, value)) return; m_OverrideSprite = value; SetAllDirty(); }
        }
        private Sprite activeSprite => m_OverrideSprite != null ? m_OverrideSprite : sprite;

        public Type type { get => m_Type; set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); } }
        public bool preserveAspect { get => m_PreserveAspect; set { m_PreserveAspect = value; SetVerticesDirty(); } }
        public bool fillCenter { get => m_FillCenter; set { m_FillCenter = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get => m_FillMethod; set { if (m_FillMethod == value) return; m_FillMethod = value; m_FillOrigin = 0; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { var v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); } }
        public bool fillClockwise { get => m_FillClockwise; set { m_FillClockwise = value; SetVerticesDirty(); } }
        public int fillOrigin { get => m_FillOrigin; set { m_FillOrigin = value; SetVerticesDirty(); } }
        public bool useSpriteMesh { get => m_UseSpriteMesh; set { m_UseSpriteMesh = value; SetVerticesDirty(); } }
        public float pixelsPerUnitMultiplier { get => m_PixelsPerUnitMultiplier; set => m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); }
        /// <summary>
        /// This is only stored here. Unity's Image ignores raycasts on pixels whose alpha is below
        /// this value, but no hit test here reads it.
        /// </summary>
        public float alphaHitTestMinimumThreshold { get; set; }
        public bool hasBorder => activeSprite != null && activeSprite.border.sqrMagnitude > 0f;

        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = activeSprite != null ? activeSprite.pixelsPerUnit : 100f;
                var c = canvas;
                float refPpu = c != null ? c.referencePixelsPerUnit : 100f;
                return spritePpu / refPpu * m_PixelsPerUnitMultiplier;
            }
        }

        public override Texture mainTexture
        {
            get
            {
                if (activeSprite != null) return activeSprite.texture;
                if (material != null && material.mainTexture != null) return material.mainTexture;
                return base.mainTexture;
            }
        }

        public override void SetNativeSize()
        {
            if (activeSprite == null) return;
            float w = activeSprite.rect.width / pixelsPerUnit;
            float h = activeSprite.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }

        /// <summary>
        /// Sliced, Tiled, radial fills and preserveAspect all draw the plain sprite quad here.
        /// Unity builds a separate mesh for each of them.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (activeSprite == null) { base.OnPopulateMesh(toFill); return; }
            var r = GetPixelAdjustedRect();
            var uv = Sprites.DataUtility.GetOuterUV(activeSprite);
            if (m_Type == Type.Filled && m_FillMethod == FillMethod.Horizontal)
            {
                float cut = r.width * (1f - m_FillAmount), ucut = (uv.z - uv.x) * (1f - m_FillAmount);
                if (m_FillOrigin == (int)OriginHorizontal.Left) { r.xMax -= cut; uv.z -= ucut; } else { r.xMin += cut; uv.x += ucut; }
            }
            else if (m_Type == Type.Filled && m_FillMethod == FillMethod.Vertical)
            {
                float cut = r.height * (1f - m_FillAmount), vcut = (uv.w - uv.y) * (1f - m_FillAmount);
                if (m_FillOrigin == (int)OriginVertical.Bottom) { r.yMax -= cut; uv.w -= vcut; } else { r.yMin += cut; uv.y += vcut; }
            }
            toFill.Clear();
            if (m_Type == Type.Filled && m_FillAmount <= 0f) return;
            Color32 c = color;
            toFill.AddQuad(r, c, uv);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => activeSprite == null ? 0 : activeSprite.rect.width / pixelsPerUnit;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => activeSprite == null ? 0 : activeSprite.rect.height / pixelsPerUnit;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get => m_Texture;
            set { if (ReferenceEquals(m_Texture, value)) return; m_Texture = value; SetVerticesDirty(); SetMaterialDirty(); }
        }
        public Rect uvRect { get => m_UVRect; set { if (m_UVRect == value) return; m_UVRect = value; SetVerticesDirty(); } }

        public override Texture mainTexture
        {
            get
            {
                if (m_Texture != null) return m_Texture;
                if (material != null && material.mainTexture != null) return material.mainTexture;
                return base.mainTexture;
            }
        }

        public override void SetNativeSize()
        {
            if (mainTexture == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // Unity rounds each side to whole pixels. Here a 100-wide texture with a uvRect width
            // of 0.333 gives 33.3, not 33.
            rectTransform.sizeDelta = new Vector2(mainTexture.width * uvRect.width, mainTexture.height * uvRect.height);
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddQuad(r, c, new Vector4(m_UVRect.xMin, m_UVRect.yMin, m_UVRect.xMax, m_UVRect.yMax));
        }
    }
}
