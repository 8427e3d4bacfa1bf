/*
 * Position and scale pair that animation tasks interpolate between, used as a start or end pose.
 */
using UnityEngine;

namespace Traveling.Common
{
    public class AnimatedObjectState
    {
        public Vector2 Position { get; set; }
        public Vector2 Scale { get; set; }
    }
}
