/*
 * Static holder for a UI camera and a world camera, usually set by CameraComponent, with
 * conversions between the two through screen space.
 */
using UnityEngine;
using Traveling.UI.Components;


namespace Match2.Utilities
{
    public static class CameraHelper
    {
        static private Camera _uiCamera = null;
        static private Camera _worldCamera = null;

        //--------------------------------------------------
        static public void SetUICamera(Camera camera)
        {
            _uiCamera = camera;
        }
        static public void SetWorldCamera(Camera camera)
        {
            _worldCamera = camera;
        }

        static public Vector3 ConvertLocationObjectPosition(Vector3 position)
        {
            // Converts a world point to a UI point: it projects through the world camera to screen
            // space, then unprojects with the UI camera. This direction falls back to Camera.main
            // through WorldCamera; the reverse direction uses the stored field directly.
            return _uiCamera.ScreenToWorldPoint(WorldCamera.WorldToScreenPoint(position));
        }

        static public Vector3 ConvertUIObjectPosition(Vector3 position)
        {
            return _worldCamera.ScreenToWorldPoint(_uiCamera.WorldToScreenPoint(position));
        }

        //--------------------------------------------------
        static public Camera UICamera
        {
            get { return _uiCamera; }
        }
        static public Camera WorldCamera
        {
            get { return _worldCamera != null ? _worldCamera : Camera.main; }
        }
        static public TutorialCameraComponent TutorialCameraComponent
        {
            get { return TutorialCameraComponent.Instance; }
        }
    }
}
