/*
 * Episode node view that holds the spline of its points; OnValidate fills the reference from the
 * same GameObject when it is unassigned.
 */
using Traveling.UI.Map.Core;
using UnityEngine;

namespace Traveling.UI.Map
{
    public sealed class MapEpisodeView : MapNodeView
    {
        [SerializeField]
        private BezierSpline _pointsSpline = default;
        
        protected override void OnValidate()
        {
            base.OnValidate();

            if (_pointsSpline == null)
            {
                _pointsSpline = GetComponent<BezierSpline>();
            }
        }
    }
}
