// Stand-in for the camera side of Unity UI (Unity UI): ICanvasRaycastFilter, a canvas's world camera (a root camera canvas is placed in front of it when given it), and RectTransformUtility's screen/world conversions through a camera (none for an overlay canvas).
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed partial class CanvasGroup : ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }

    public sealed partial class Canvas
    {
        private Camera _worldCamera;

        /// <summary>A screen-space camera canvas takes its place in front of its camera once given it.</summary>
        public Camera worldCamera { get => _worldCamera; set { _worldCamera = value; FitScreen(); } }

        /// <summary>The camera a screen point goes through to reach this canvas: none for an overlay canvas.</summary>
        internal Camera eventCamera
        {
            get
            {
                var root = rootCanvas;
                if (root.renderMode == RenderMode.ScreenSpaceOverlay || (root.renderMode == RenderMode.ScreenSpaceCamera && root.worldCamera == null)) return null;
                return root.worldCamera != null ? root.worldCamera : Camera.main;
            }
        }

        /// <summary>A screen-space camera canvas stands planeDistance in front of its camera and fills its view.</summary>
        private void FitCamera(Camera cam, RectTransform rt)
        {
            float worldHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float s = worldHeight / Screen.height * scaleFactor;
            rt.localScale = new Vector3(s, s, s);
            rt.rotation = cam.transform.rotation;
            rt.position = cam.transform.position + cam.transform.forward * planeDistance;
        }
    }

    public static partial class RectTransformUtility
    {
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos) =>
            cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100000f), Vector3.forward);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = ScreenPointToRay(cam, screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float dist)) return false;
            worldPoint = ray.GetPoint(dist);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var worldPoint)) return false;
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect != null && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
