// Stand-in for UnityEngine.RectTransformUtility (Unity UI): screen points to rect-local points and back. With no camera (screen-space overlay) world units are screen pixels; the camera forms are in CanvasCamera.cs.
namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        /// <summary>The local point in the rect's plane under a screen point.</summary>
        internal static Vector2 ScreenPointToLocal(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local);
            return local;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);

        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) => point;
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) => rectTransform.rect;

        public static void FlipLayoutAxes(RectTransform rect, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            if (recursive)
                foreach (Transform child in rect)
                    if (child is RectTransform rt) FlipLayoutAxes(rt, false, true);
            Vector2 Swap(Vector2 v) => new Vector2(v.y, v.x);
            rect.pivot = Swap(rect.pivot);
            rect.sizeDelta = Swap(rect.sizeDelta);
            if (keepPositioning) return;
            rect.anchoredPosition = Swap(rect.anchoredPosition);
            rect.anchorMin = Swap(rect.anchorMin);
            rect.anchorMax = Swap(rect.anchorMax);
        }

        public static void FlipLayoutOnAxis(RectTransform rect, int axis, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            if (recursive)
                foreach (Transform child in rect)
                    if (child is RectTransform rt) FlipLayoutOnAxis(rt, axis, false, true);
            var pivot = rect.pivot; pivot[axis] = 1f - pivot[axis]; rect.pivot = pivot;
            if (keepPositioning) return;
            var pos = rect.anchoredPosition; pos[axis] = -pos[axis]; rect.anchoredPosition = pos;
            var min = rect.anchorMin; var max = rect.anchorMax;
            float tmp = min[axis]; min[axis] = 1f - max[axis]; max[axis] = 1f - tmp;
            rect.anchorMin = min; rect.anchorMax = max;
        }
    }
}
