/*
 * Publishes its two serialized cameras to CameraHelper in Awake, so other code can reach them
 * through that static class.
 */
using UnityEngine;


namespace Match2.Utilities
{
    public class CameraComponent : MonoBehaviour
    {
        [SerializeField] private Camera _mainCamera = null;
        [SerializeField] private Camera _uiCamera = null;

        void Awake()
        {
            CameraHelper.SetUICamera(_uiCamera);
            CameraHelper.SetWorldCamera(_mainCamera);
        }
    }
}
