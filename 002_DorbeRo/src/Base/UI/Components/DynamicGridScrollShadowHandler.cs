/*
 * Fades the top and bottom shadows of a DynamicGridScroll, following the same subscribe-and-retry
 * pattern as the other vertical handlers. The top alpha comes straight from the content offset,
 * and the bottom alpha comes from whatever content height remains below the viewport.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
    /// <summary>
    /// Register all needed callbacks in DynamicGridScroll component.
    /// </summary>
    [RequireComponent(typeof(DynamicGridScroll))]
    public class DynamicGridScrollShadowHandler : ScrollShadowHandlerBase
    {
        protected DynamicGridScroll _scroll;

        private void Awake()
        {
            _scroll = GetComponent<DynamicGridScroll>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _scroll.onValueChanged.AddListener(UpdateShadow);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _scroll.onValueChanged.RemoveListener(UpdateShadow);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _scroll.onValueChanged.RemoveListener(UpdateShadow);
        }
        
        /// <summary>
        /// The position argument is not read by the override below.
        /// </summary>
        public override void UpdateShadow() => UpdateShadow(Vector2.zero);
        
        protected override void UpdateShadow(Vector2 position)
        {
            var viewportHeight = _scroll.viewport.rect.height;
            _needsReupdate = (_topShadow != null || _bottomShadow != null) && viewportHeight <= 0;
            if (_needsReupdate) return;

            var contentOffsetY = _scroll.ContentOffsetMaxY;//positive if from top to down, negative if from bottom to top
            var contentHeight = _scroll.TotalContentHeight();

            if (_topShadow != null)
            {
                AssignAlpha(_topShadow, contentOffsetY);
            }
                
            if (_bottomShadow != null)
            {
                // Remaining content below the viewport, e.g. content 1000, viewport 400, offset
                // 580 leaves 20; with a 50-high shadow the alpha is 0.4, and at offset 600 or more
                // it reaches 0.
                AssignAlpha(_bottomShadow, contentHeight - viewportHeight - contentOffsetY);
            }
        }
    }
}
