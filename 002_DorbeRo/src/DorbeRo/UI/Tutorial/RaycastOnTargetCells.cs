/*
 * Lets clicks through a tutorial overlay only on chosen isometric cells. The screen point goes
 * through the main camera to world space and through IsoWorld to a cell. A matching cell returns
 * false, so the raycast ignores this graphic, while a null or empty list blocks everywhere.
 */
using UnityEngine;
using System.Linq;
using Utilities;

namespace DorbeRo.UI.Tutorial
{
    public class RaycastOnTargetCells : MonoBehaviour, ICanvasRaycastFilter
    {
        public Point[] Target;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (Target == null || Target.Length == 0)
            {
                return true;
            }

            var p = IsoWorld.WorldToIso(Camera.ScreenToWorldPoint(sp));
            if (Target.Contains(p))
            {
                return false;
            }

            return true;
        }

        private Camera Camera
        {
            get { return Camera.main; }
        }    
    }
}
