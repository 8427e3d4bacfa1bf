/*
 * Contract that stores the registered UI and map cameras and converts a point from map space into
 * UI space.
 */
using UnityEngine;

namespace DorbeRo.Managers
{
    public interface ICamerasManager
    {
        Camera UICamera { get; }

        Camera MapCamera { get; }

        Vector2 MapToUIPoint(Vector2 point);

        void RegisterUICamera(Camera cam);
        void RegisterMapCamera(Camera cam);
        void UnRegisterMapCamera();
    }
}
