/*
 * Fades left and right shadow images of a horizontal ScrollRect. It stands alone rather than
 * deriving from ScrollShadowHandlerBase, and repeats that class's logic along the x axis. Overhang
 * on each side comes from the content's horizontal offsets and is divided by the shadow's width.
 * If the viewport has no width yet, LateUpdate retries each frame. HideShadows and ShowShadows
 * toggle the shadow objects without touching their alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectShadowHorizontalHandler : MonoBehaviour
    {
        [SerializeField] private ImageOverride _rightShadow;
        [SerializeField] private ImageOverride _leftShadow;

        private ScrollRect _scroll;
        private bool _needsReupdate;

        private void Awake()
        {
            _scroll = GetComponent<ScrollRect>();
            // Runs a first update in Awake before any scroll event; if the layout has no width
            // yet, _needsReupdate makes LateUpdate retry.
            UpdateShadow();
        }

        private void OnEnable()
        {
            _scroll.onValueChanged.AddListener(UpdateShadow);
        }

        private void OnDisable()
        {
            _scroll.onValueChanged.RemoveListener(UpdateShadow);
        }

        private void OnDestroy()
        {
            _scroll.onValueChanged.RemoveListener(UpdateShadow);
        }

        private void AssignAlpha(ImageOverride shadow, float carryOver)
        {
            // Despite its name, this variable holds the width. Example: width 40, carry 10 gives
            // alpha 0.25; a carry of 40 or more gives 1.
            var height = shadow.rectTransform.rect.width;
            var buffer = carryOver <= 0 ? 0 : carryOver >= height ? 1 : carryOver / height;
            var col = shadow.color;
            col.a = buffer;
            shadow.color = col;
        }

        private void UpdateShadow(Vector2 position)
        {
            var viewportTransform = (RectTransform)_scroll.viewport.transform;
            var contentTransform = (RectTransform)_scroll.content.transform;

            var viewportWidth = viewportTransform.rect.width;

            _needsReupdate = (_rightShadow != null || _leftShadow != null) && viewportWidth <= 0;
            if (_needsReupdate) return;

            if (_rightShadow != null)
            {
                // A positive offsetMax.x means the content's right edge extends that far past its
                // anchored edge, i.e. hidden content on the right.
                var rightCarry = contentTransform.offsetMax.x;
                AssignAlpha(_rightShadow, rightCarry);
            }

            if (_leftShadow != null)
            {
                // Negated so that content shifted left, with negative offsetMin.x, yields a
                // positive left overhang.
                var leftCarry = -(contentTransform.offsetMin.x);
                AssignAlpha(_leftShadow, leftCarry);
            }
        }
        
        /// <summary>
        /// The position argument is not used by the private overload.
        /// </summary>
        public void UpdateShadow() => UpdateShadow(_scroll.normalizedPosition);

        private void LateUpdate()
        {
            if (_needsReupdate)
                UpdateShadow();
        }

        /// <summary>
        /// Changes only the active state; alpha updates continue through UpdateShadow regardless.
        /// </summary>
        private void UpdateShadowsVisibility(bool visibility)
        {
            if (_leftShadow != null)
            {
                _leftShadow.gameObject.SetActive(visibility);
            }

            if (_rightShadow != null)
            {
                _rightShadow.gameObject.SetActive(visibility);
            }
        }

        public void HideShadows()
        {
            UpdateShadowsVisibility(false);
        }

        public void ShowShadows()
        {
            UpdateShadowsVisibility(true);
        }
    }
}
