/*
 * Icon anchor positions for the map points, indexed by point number.
 */
using UnityEngine;
using DorbeRo.VO;

namespace Traveling.HillClimb
{
    public class HillClimbMapPlayerIconData : BaseDataVO
    {
        public Vector3[] pointsPosition;
    }
}
