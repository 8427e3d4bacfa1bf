// Stand-in for the Unity UI layout system (Unity UI): ILayoutElement and the controller interfaces, LayoutElement, ContentSizeFitter, LayoutUtility and LayoutRebuilder, which sizes and places rect children as the engine's layout pass does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1, m_MinHeight = -1, m_PreferredWidth = -1, m_PreferredHeight = -1, m_FlexibleWidth = -1, m_FlexibleHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        public virtual bool ignoreLayout { get => m_IgnoreLayout; set { m_IgnoreLayout = value; SetDirty(); } }
        public virtual float minWidth { get => m_MinWidth; set { m_MinWidth = value; SetDirty(); } }
        public virtual float minHeight { get => m_MinHeight; set { m_MinHeight = value; SetDirty(); } }
        public virtual float preferredWidth { get => m_PreferredWidth; set { m_PreferredWidth = value; SetDirty(); } }
        public virtual float preferredHeight { get => m_PreferredHeight; set { m_PreferredHeight = value; SetDirty(); } }
        public virtual float flexibleWidth { get => m_FlexibleWidth; set { m_FlexibleWidth = value; SetDirty(); } }
        public virtual float flexibleHeight { get => m_FlexibleHeight; set { m_FlexibleHeight = value; SetDirty(); } }
        public virtual int layoutPriority { get => m_LayoutPriority; set { m_LayoutPriority = value; SetDirty(); } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable() { SetDirty(); base.OnDisable(); }
        protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(EnsureRectTransform()); }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get => m_HorizontalFit; set { m_HorizontalFit = value; SetDirty(); } }
        public FitMode verticalFit { get => m_VerticalFit; set { m_VerticalFit = value; SetDirty(); } }

        public virtual void SetLayoutHorizontal() => HandleSelfFittingAlongAxis(0, m_HorizontalFit);
        public virtual void SetLayoutVertical() => HandleSelfFittingAlongAxis(1, m_VerticalFit);

        private void HandleSelfFittingAlongAxis(int axis, FitMode fit)
        {
            if (fit == FitMode.Unconstrained) return;
            var rt = EnsureRectTransform();
            float size = fit == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
            rt.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable() { LayoutRebuilder.MarkLayoutForRebuild(EnsureRectTransform()); base.OnDisable(); }
        protected override void OnRectTransformDimensionsChange() => SetDirty();
        protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(EnsureRectTransform()); }
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) => axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
        public static float GetPreferredSize(RectTransform rect, int axis) => axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
        public static float GetFlexibleSize(RectTransform rect, int axis) => axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect);

        public static float GetMinWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.minWidth, 0);
        public static float GetPreferredWidth(RectTransform rect) => Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        public static float GetFlexibleWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.flexibleWidth, 0);
        public static float GetMinHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.minHeight, 0);
        public static float GetPreferredHeight(RectTransform rect) => Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0), GetLayoutProperty(rect, e => e.preferredHeight, 0));
        public static float GetFlexibleHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.flexibleHeight, 0);

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue) =>
            GetLayoutProperty(rect, property, defaultValue, out _);

        /// <summary>The value of the element with the highest priority that sets one (0 or more); ties take the largest.</summary>
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0;
            float min = defaultValue;
            int maxPriority = int.MinValue;
            foreach (var e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled) continue;
                int priority = e.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(e);
                if (prop < 0) continue;
                if (priority > maxPriority) { min = prop; maxPriority = priority; source = e; }
                else if (prop > min) { min = prop; source = e; }
            }
            return min;
        }
    }

    /// <summary>Runs the layout pass over a subtree: sizes are computed children first, then controllers set them parents first.</summary>
    public class LayoutRebuilder : ICanvasElement
    {
        private RectTransform m_ToRebuild;

        public Transform transform => m_ToRebuild;
        public bool IsDestroyed() => m_ToRebuild == null;
        public void LayoutComplete() { }
        public void GraphicUpdateComplete() { }
        public override bool Equals(object obj) => obj is LayoutRebuilder other && other.m_ToRebuild == (object)m_ToRebuild;
        public override int GetHashCode() => m_ToRebuild != null ? m_ToRebuild.GetHashCode() : 0;
        public override string ToString() => "(Layout Rebuilder for) " + m_ToRebuild;

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.Layout) RebuildNow(m_ToRebuild);
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) => RebuildNow(layoutRoot);

        private static void RebuildNow(RectTransform root)
        {
            if (root == null) return;
            PerformLayoutCalculation(root, e => e.CalculateLayoutInputHorizontal());
            PerformLayoutControl(root, c => c.SetLayoutHorizontal());
            PerformLayoutCalculation(root, e => e.CalculateLayoutInputVertical());
            PerformLayoutControl(root, c => c.SetLayoutVertical());
        }

        private static bool Valid(object c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        private static void PerformLayoutControl(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            var controllers = rect.GetComponents<ILayoutController>().Where(Valid).ToList();
            foreach (var c in controllers.Where(c => c is ILayoutSelfController)) action(c);
            foreach (var c in controllers.Where(c => !(c is ILayoutSelfController))) action(c);
            // This recurses into every child. Unity stops at a rect with no enabled layout
            // controller and leaves deeper controllers to their own rebuild.
            foreach (Transform child in rect) PerformLayoutControl(child as RectTransform, action);
        }

        private static void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            // This always descends. Unity descends only where the rect has an enabled layout
            // element or a layout group.
            foreach (Transform child in rect) PerformLayoutCalculation(child as RectTransform, action);
            foreach (var e in rect.GetComponents<ILayoutElement>().Where(Valid)) action(e);
        }

        /// <summary>Queues a rebuild, for the frame's end, of the outermost layout group this rect belongs to.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || rect.gameObject == null) return;
            var layoutRoot = rect;
            for (var parent = rect.parent as RectTransform; parent != null; parent = parent.parent as RectTransform)
            {
                if (!parent.GetComponents<ILayoutGroup>().Any(Valid)) break;
                layoutRoot = parent;
            }
            if (layoutRoot == rect && !rect.GetComponents<ILayoutController>().Any(Valid)) return;
            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder { m_ToRebuild = layoutRoot });
        }
    }
}
