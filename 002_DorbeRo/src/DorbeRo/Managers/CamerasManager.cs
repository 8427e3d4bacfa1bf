/*
 * Holds the UI and map cameras that other code registers and converts map world points into UI
 * world points through screen space. UnRegisterMapCamera and Dispose clear the references.
 */
using Managers;
using UnityEngine;

namespace DorbeRo.Managers
{
    public class CamerasManager : Manager, ICamerasManager
    {
        public Camera UICamera { get; private set; }
        public Camera MapCamera { get; private set; }

        /// <summary>
        /// Goes from map world space to screen space, then back to world space through the UI
        /// camera, so both cameras must already be registered.
        /// </summary>
        public Vector2 MapToUIPoint(Vector2 point)
        {
            point = MapCamera.WorldToScreenPoint(point);
            point = UICamera.ScreenToWorldPoint(point);

            return point;
        }

        public void RegisterUICamera(Camera cam)
        {
            UICamera = cam;
        }

        public void RegisterMapCamera(Camera cam)
        {
            MapCamera = cam;
        }

        public void UnRegisterMapCamera()
        {
            MapCamera = null;
        }

        public override void Dispose()
        {
            base.Dispose();

            UICamera = null;
            MapCamera = null;
        }
    }
}
