/*
 * Shared core of the vertical shadow handlers. It holds the top and bottom images and runs the
 * first update from the OnStart override. AssignAlpha maps a pixel overhang to an alpha.
 * LateUpdate keeps calling UpdateShadow while a subclass leaves _needsReupdate set.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
    /// <inheritdoc />
    /// <summary>
    /// Base class for horizontal or vertical shadow handler, dont use it directly
    /// </summary>
    public abstract class ScrollShadowHandlerBase : BehaviourComponent
    {
        [SerializeField] protected ImageOverride _topShadow;
        [SerializeField] protected ImageOverride _bottomShadow;

        /// <summary>
        /// Set by subclasses when a shadow exists but the viewport has no size; cleared once an
        /// update succeeds.
        /// </summary>
        protected bool _needsReupdate;

        public abstract void UpdateShadow();

        protected abstract void UpdateShadow(Vector2 position);

        protected override void OnStart()
        {
            UpdateShadow();
        }

        protected void AssignAlpha(ImageOverride shadow, float carryOver)
        {
            var height = shadow.rectTransform.rect.height;
            // Overhang as a fraction of the shadow height, clamped to 0..1: height 60 with carry
            // 15 gives 0.25, carry 0 or less gives 0, and 60 or more gives 1.
            var buffer = carryOver <= 0 ? 0 : carryOver >= height ? 1 : carryOver / height;
            var col = shadow.color;
            col.a = buffer;
            shadow.color = col;
        }
        
        private void LateUpdate()
        {
            if (_needsReupdate)
                UpdateShadow();
        }
    }
}
