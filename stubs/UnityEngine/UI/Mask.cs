// Stand-in for UnityEngine.UI.Mask and RectMask2D (Unity UI): a masked area; raycasts outside it do not reach the graphics under it. Nothing is drawn or clipped.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        [SerializeField] private bool m_ShowMaskGraphic = true;

        public RectTransform rectTransform => EnsureRectTransform();
        public bool showMaskGraphic { get => m_ShowMaskGraphic; set { if (m_ShowMaskGraphic == value) return; m_ShowMaskGraphic = value; graphic?.SetMaterialDirty(); } }
        public Graphic graphic => GetComponent<Graphic>();

        public virtual bool MaskEnabled() => IsActive() && graphic != null;
        /// <summary>
        /// Unity returns a stencil material here while the mask is enabled; this stub hands back
        /// the material it is given.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) =>
            !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        [SerializeField] private Vector4 m_Padding;
        [SerializeField] private Vector2Int m_Softness;

        public Vector4 padding { get => m_Padding; set => m_Padding = value; }
        public Vector2Int softness { get => m_Softness; set => m_Softness = value; }
        public RectTransform rectTransform => EnsureRectTransform();
        public Rect canvasRect
        {
            get
            {
                var c = GetComponentInParent<Canvas>();
                if (c == null) return rectTransform.rect;
                var corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                var a = c.transform.InverseTransformPoint(corners[0]);
                var b = c.transform.InverseTransformPoint(corners[2]);
                return Rect.MinMaxRect(a.x, a.y, b.x, b.y);
            }
        }

        public virtual void PerformClipping() { }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) =>
            !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
    }
}
