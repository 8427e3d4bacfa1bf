using UnityEngine;

namespace Base.Utilities
{
    /// <summary>
    ///     Вспомогательный класс для выполнения операций с камерами.
    /// </summary>
    public static class CameraHelper
    {
        /// <summary>
        /// The UI camera has no fallback, so SetUICamera must run before either conversion.
        /// </summary>
        private static Camera _uiCamera;
        /// <summary>
        /// WorldCamera falls back to Camera.main while this field holds no reference.
        /// </summary>
        private static Camera _worldCamera;

        /// <summary>
        ///     Выполняет установку текущей ui-камеры.
        /// </summary>
        /// <param name="camera">ui-камера.</param>
        public static void SetUICamera(Camera camera)
        {
            _uiCamera = camera;
        }

        /// <summary>
        ///     Выполняет установку текущей мировой камеры.
        /// </summary>
        /// <param name="camera">мировая камера.</param>
        public static void SetWorldCamera(Camera camera)
        {
            _worldCamera = camera;
        }

        /// <summary>
        ///     Получить текущую ui-камеру.
        /// </summary>
        public static Camera UICamera => _uiCamera;

        /// <summary>
        ///     Получить текущую мировую камеру.
        /// </summary>
        public static Camera WorldCamera => _worldCamera != null ? _worldCamera : Camera.main;

        /// <summary>
        ///     Выполняет приведени позиции объекта, который располагается на сцене, к ui-камере.
        /// </summary>
        /// <param name="position">позиция объекта.</param>
        /// <returns>приведенная к ui-камере позиция.</returns>
        public static Vector3 ConvertLocationObjectPosition(Vector3 position)
        {
            // The screen point's z is the distance from the world camera, and ScreenToWorldPoint
            // uses that z as the distance from the UI camera. The result therefore sits at the
            // same depth in front of the UI camera.
            return _uiCamera.ScreenToWorldPoint(WorldCamera.WorldToScreenPoint(position));
        }

        /// <summary>
        ///     Выполняет приведени позиции объекта, который располагается в ui-камере, к мировой.
        /// </summary>
        /// <param name="position">позиция объекта.</param>
        /// <returns>приведенная к мировой камере позиция.</returns>
        public static Vector3 ConvertUIObjectPosition(Vector3 position)
        {
            // The reverse mapping: the depth from the UI camera becomes the depth from the world
            // camera.
            return WorldCamera.ScreenToWorldPoint(_uiCamera.WorldToScreenPoint(position));
        }
    }
}
