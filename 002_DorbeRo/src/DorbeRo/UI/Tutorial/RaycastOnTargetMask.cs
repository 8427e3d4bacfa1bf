/*
 * Decides whether a tutorial overlay catches a click, leaving a hole over a RectTransform so that
 * presses inside it reach the UI underneath.
 */
using UnityEngine;

namespace DorbeRo.UI.Tutorial
{
    public sealed class RaycastOnTargetMask : MonoBehaviour, ICanvasRaycastFilter
    {
        public RectTransform Target;
        public bool IsExtendedVerification;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            // No target means the overlay blocks everywhere.
            if (null == Target)
            {
                return true;
            }

            Vector2 p;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Target, sp, eventCamera, out p);

            if (!Target.rect.Contains(p))
            {
                return true;
            }

            if (!IsExtendedVerification)
            {
                return false;
            }

            // With extended verification the overlay still blocks inside the hole while some other
            // object is selected. When nothing is selected, or when this object or the target is
            // selected, the click gets through.
            var go = EventSystemWrapper.current.currentSelectedGameObject;
            return null != go &&
                    !go.Equals(gameObject) &&
                    !go.Equals(Target.gameObject);
        }
    }
}
