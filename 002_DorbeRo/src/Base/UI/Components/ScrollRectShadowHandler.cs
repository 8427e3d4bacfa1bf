/*
 * Fades the top and bottom shadows of a standard ScrollRect, based on the content RectTransform's
 * offsets relative to the viewport. It subscribes to onValueChanged while enabled. It picks
 * between two sets of formulas according to the content pivot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectShadowHandler : ScrollShadowHandlerBase
    {
        private ScrollRect _scroll;

        private void Awake()
        {
            _scroll = GetComponent<ScrollRect>();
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

        public override void UpdateShadow() => UpdateShadow(_scroll.normalizedPosition);

        protected override void UpdateShadow(Vector2 position)
        {
            var viewportTransform = (RectTransform)_scroll.viewport.transform;
            var contentTransform = (RectTransform)_scroll.content.transform;

            var viewportHeight = viewportTransform.rect.height;
            var contentHeight = contentTransform.rect.height;

            _needsReupdate =
                (_topShadow != null || _bottomShadow != null) && viewportHeight <= 0;
            if (_needsReupdate) return;

            var pivotY = contentTransform.pivot.y;
            // A pivot above 0.5 (e.g. 1, top-anchored content) selects the offsetMax-based
            // formulas; otherwise the offsetMin-based ones are used.
            var isNewModelPivot = pivotY > 0.5f;

            if (_topShadow != null)
            {
                // If the content plus its top offset fits inside the viewport, there is nothing
                // above, and the top alpha is 0.
                var invertedTopCarry = contentHeight + contentTransform.offsetMax.y <= viewportHeight ? 0 : contentTransform.offsetMax.y;
                // Example: content 800, viewport 500, offsetMin.y -300 gives 0, so the top is
                // reached; offsetMin.y 0 gives 300 hidden above.
                var topCarry = contentHeight - viewportHeight + contentTransform.offsetMin.y;
                var carry = isNewModelPivot ? invertedTopCarry : topCarry;
                AssignAlpha(_topShadow, carry);
            }

            if (_bottomShadow != null)
            {
                // Example with pivot 1: content 800, viewport 500, offsetMax.y 100 leaves 200
                // hidden below, which fully shows any shadow up to 200 high.
                var carryOver = isNewModelPivot
                    ? contentHeight - viewportHeight - contentTransform.offsetMax.y
                    : -contentTransform.offsetMin.y;
                AssignAlpha(_bottomShadow, carryOver);
            }
        }
    }
}
