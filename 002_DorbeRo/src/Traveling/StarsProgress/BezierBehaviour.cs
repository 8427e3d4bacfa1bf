/*
 * Samples a cubic Bezier curve defined by four RectTransform control points, in world position,
 * anchored position or Euler rotation, and draws the curve in the editor when the object is
 * selected.
 */
using UnityEngine;

namespace Traveling.StarsProgress
{
    public class BezierBehaviour : MonoBehaviour
    {
        public RectTransform P0Rt, P1Rt, P2Rt, P3Rt;

        /// <summary>
        /// Uses the Bernstein form: t=0 gives P0 and t=1 gives P3, and at t=0.5 the weights are
        /// 0.125, 0.375, 0.375 and 0.125. t is not clamped.
        /// </summary>
        public Vector3 Evaluate(float t) {
            var u = 1.0f - t;
            return
                u * u * u * P0Rt.position +
                3 * t * u * u * P1Rt.position +
                3 * t * t * u * P2Rt.position +
                t * t * t * P3Rt.position;
        }
        
        public Vector3 EvaluateAnchoredPosition3D(float t) {
            var u = 1.0f - t;
            return
                u * u * u * P0Rt.anchoredPosition3D +
                3 * t * u * u * P1Rt.anchoredPosition3D +
                3 * t * t * u * P2Rt.anchoredPosition3D +
                t * t * t * P3Rt.anchoredPosition3D;
        }

        /// <summary>
        /// Blends each Euler angle component with the same weights, with no wrap-around handling.
        /// </summary>
        public Vector3 EvaluateRotation(float t) {
            var u = 1.0f - t;
            return
                u * u * u * P0Rt.eulerAngles +
                3 * t * u * u * P1Rt.eulerAngles +
                3 * t * t * u * P2Rt.eulerAngles +
                t * t * t * P3Rt.eulerAngles;
        }

        public void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
   
            // Draws 49 line segments between 50 samples spaced 1/49 apart, from t=0 to t=1.
            for (int i = 1; i < 50; i++)
            {
                var t0 = (i - 1F) / (50 - 1F);
                var t1 = i / (50 - 1F);
 
                Gizmos.DrawLine(Evaluate(t0), Evaluate(t1));
            }
        }
    }
}
