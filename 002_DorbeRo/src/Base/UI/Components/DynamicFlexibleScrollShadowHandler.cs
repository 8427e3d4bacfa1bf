/*
 * Fades the top and bottom shadow images of a DynamicFlexibleScroll according to how much content
 * lies beyond the viewport on each side. While enabled, UpdateShadow is subscribed to the scroll's
 * onValueChanged. Each call works out a per-side overhang and hands it to the base AssignAlpha,
 * which turns it into an alpha. If a shadow is assigned but the viewport has no height yet,
 * _needsReupdate is set and the method returns, so the base LateUpdate retries every frame until
 * the layout has a size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
    /// <summary>
    /// Register all needed callbacks in DynamicFlexibleScroll component.
    /// </summary>
    [RequireComponent(typeof(DynamicFlexibleScroll))]
    public class DynamicFlexibleScrollShadowHandler : ScrollShadowHandlerBase
    {

        private DynamicFlexibleScroll _scroll;

        /// <summary>
        /// Caches the required component in Awake, which Unity runs before OnEnable, so the
        /// subscription in OnEnable has a target.
        /// </summary>
        private void Awake()
        {
            _scroll = GetComponent<DynamicFlexibleScroll>();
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
        /// The override below ignores its position argument, so Vector2.zero is only a placeholder.
        /// </summary>
        public override void UpdateShadow() => UpdateShadow(Vector2.zero);
        
        protected override void UpdateShadow(Vector2 position)
        {
            var viewportHeight = _scroll.viewport.rect.height;
            _needsReupdate = (_topShadow != null || _bottomShadow != null) && viewportHeight <= 0 ;
            if (_needsReupdate) return;

            var contentPositionY = _scroll.content.anchoredPosition.y;
            var contentRectHeight = _scroll.content.sizeDelta.y;

            if (_topShadow != null)
            {
                var itemStart = _scroll.ItemStart;
                float carryOver;
                // Three cases: at the first item gives 0 (transparent); items hidden before the
                // range give float.MaxValue, which AssignAlpha clamps to 1; otherwise the pixel
                // offset is used, e.g. offset 30 against a 60-high shadow gives alpha 0.5.
                if (_scroll.IsOnItemStart())
                {
                    carryOver = 0;
                }
                else if (itemStart > 0)
                {
                    carryOver = float.MaxValue;
                }
                else
                {
                    carryOver = _scroll.reverseDirection ? Mathf.Abs(contentPositionY + contentRectHeight) : Mathf.Abs(contentPositionY);
                }

                AssignAlpha(_topShadow, carryOver);
            }
            if (_bottomShadow != null)
            {
                // Number of children that lie after ItemEnd; a positive count means more items
                // exist below, and the shadow is forced fully opaque.
                var itemEnd = _scroll.Storage.ChildCount() - _scroll.ItemEnd;
                float carryOver;
                if (_scroll.IsOnItemEnd())
                {
                    carryOver = 0;
                }
                else if (itemEnd > 0)
                {
                    carryOver = float.MaxValue;
                }
                else
                {
                    carryOver = _scroll.reverseDirection ? Mathf.Abs(contentPositionY) : Mathf.Abs(contentPositionY - contentRectHeight);
                }

                AssignAlpha(_bottomShadow, carryOver);
            }
        }
    }
}
