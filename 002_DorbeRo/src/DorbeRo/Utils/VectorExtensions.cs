using UnityEngine;

namespace DorbeRo.Utils
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Clamps each axis of the point between the same axis of min and max.
        /// </summary>
        public static Vector3 ClampPoint(this Vector3 point, Vector3 min, Vector3 max)
        {
            return new Vector3(Mathf.Clamp(point.x, min.x, max.x),
                               Mathf.Clamp(point.y, min.y, max.y),
                               Mathf.Clamp(point.z, min.z, max.z));
        }
    }
}
