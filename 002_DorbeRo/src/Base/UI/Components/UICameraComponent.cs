/*
 * Registers the serialized camera with CameraHelper in Awake, so that the UI code reads it as
 * CameraHelper.UICamera.
 */
using UnityEngine;
using Base.Utilities;

namespace Base.UI.Components
{
    internal sealed class UICameraComponent : MonoBehaviour
    {
        [SerializeField] private Camera _uiCamera;

        private void Awake()
        {
            CameraHelper.SetUICamera(_uiCamera);
        }
    }
}
