/*
 * A mutable data holder for one touch: its phase, id, position and movement delta, with a ToString
 * for readable output.
 */
using UnityEngine;

namespace InputSystem
{
    public class Touch
    {
        /// <summary>
        /// Only the phase and position are set here; TouchId stays 0 and DeltaPosition stays zero
        /// until they are assigned.
        /// </summary>
        public Touch(TouchPhase phase, Vector3 position)
        {
            Phase = phase;
            Position = position;
        }

        public Touch()
        {
            
        }
        
        public TouchPhase Phase { get; set; }
        public int TouchId { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 DeltaPosition { get; set; }

        public override string ToString()
        {
            return string.Format("[Touch: Phase={0}, TouchId={1}, Position={2}, DeltaPosition={3}]", Phase, TouchId, Position, DeltaPosition);
        }
    }
}
