// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI): colour, material, raycast target and dirty flags of a UI graphic; a rebuild fills a VertexHelper through OnPopulateMesh. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        protected static Material s_DefaultUI;
        protected static Texture2D s_WhiteTexture;
        private static readonly VertexHelper s_VertexHelper = new VertexHelper();

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        private CanvasRenderer m_CanvasRenderer;
        protected bool m_VertsDirty;
        protected bool m_MaterialDirty;

        public static Material defaultGraphicMaterial => s_DefaultUI ?? (s_DefaultUI = Canvas.GetDefaultCanvasMaterial());

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public Vector4 raycastPadding { get; set; }
        public RectTransform rectTransform => EnsureRectTransform();
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
                return m_CanvasRenderer;
            }
        }
        public int depth
        {
            get
            {
                var c = canvas;
                if (c == null) return -1;
                // Position among the canvas's graphics, not the canvas renderer's absoluteDepth
                // that Unity returns.
                return System.Array.IndexOf(c.GetComponentsInChildren<Graphic>(), this);
            }
        }

        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); }
        }
        public virtual Material materialForRendering => material;
        public virtual Texture mainTexture => s_WhiteTexture ?? (s_WhiteTexture = Texture2D.whiteTexture);

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty()
        {
            if (!IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }
        public virtual void SetMaterialDirty()
        {
            if (!IsActive()) return;
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy) { SetLayoutDirty(); SetVerticesDirty(); }
        }
        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }
        protected override void OnDidApplyAnimationProperties() => SetAllDirty();

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender || canvasRenderer.cull) return;
            if (m_VertsDirty) { UpdateGeometry(); m_VertsDirty = false; }
            if (m_MaterialDirty) { UpdateMaterial(); m_MaterialDirty = false; }
        }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected virtual void UpdateGeometry()
        {
            var vh = s_VertexHelper;
            vh.Clear();
            if (rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0) OnPopulateMesh(vh);
            // The vertices are never handed on; Unity fills a mesh from them and sets it on the
            // canvas renderer.
            foreach (var modifier in GetComponents<IMeshModifier>()) modifier.ModifyMesh(vh);
        }
        protected virtual void UpdateMaterial()
        {
            // Material modifiers are skipped; Unity passes the material through each
            // IMaterialModifier first.
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(mainTexture);
        }

        /// <summary>A quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddQuad(r, c, new Vector4(0f, 0f, 1f, 1f));
        }

        /// <summary>
        /// Returns the rect as is; Unity snaps it to pixels on a pixel-perfect canvas.
        /// </summary>
        public Rect GetPixelAdjustedRect() => rectTransform.rect;
        public Vector2 PixelAdjustPoint(Vector2 point) => point;
        public virtual void SetNativeSize() { }
        public virtual void OnCullingChanged() { }

        /// <summary>Fades are instant here: the canvas renderer takes the target colour at once.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            var current = canvasRenderer.GetColor();
            if (!useRGB) targetColor = new Color(current.r, current.g, current.b, targetColor.a);
            if (!useAlpha) targetColor.a = current.a;
            canvasRenderer.SetColor(targetColor);
        }
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);

        /// <summary>
        /// Whether a screen point on this graphic reaches it: every raycast filter on the way up (canvas
        /// groups, masks, the game's own filters) lets it through; an override-sorting canvas ends the walk,
        /// and parent groups stop counting above a group that ignores them.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (var t = transform; t != null;)
            {
                bool continueTraversal = true;
                foreach (var comp in t.GetComponents<Component>())
                {
                    if (comp is Canvas c && c.overrideSorting) continueTraversal = false;
                    if (!(comp is ICanvasRaycastFilter filter)) continue;
                    if (comp is Behaviour b && !b.enabled) continue;
                    if (comp is CanvasGroup group)
                    {
                        if (ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                t = continueTraversal ? t.parent : null;
            }
            return true;
        }
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public abstract class MaskableGraphic : Graphic
    {
        [System.Serializable]
        public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        public bool maskable { get => m_Maskable; set { if (m_Maskable == value) return; m_Maskable = value; SetMaterialDirty(); } }
        public bool isMaskingGraphic { get; set; }
        public CullStateChangedEvent onCullStateChanged { get => m_OnCullStateChanged; set => m_OnCullStateChanged = value; }

        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
        public virtual void Cull(Rect clipRect, bool validRect)
        {
            // Culls only on an invalid rect; Unity also culls when the clip rect misses the root
            // canvas rect.
            bool cull = !validRect;
            if (canvasRenderer.cull == cull) return;
            canvasRenderer.cull = cull;
            m_OnCullStateChanged.Invoke(cull);
            OnCullingChanged();
        }
        public virtual void SetClipRect(Rect clipRect, bool validRect)
        {
            if (validRect) canvasRenderer.EnableRectClipping(clipRect); else canvasRenderer.DisableRectClipping();
        }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { }
    }
}
