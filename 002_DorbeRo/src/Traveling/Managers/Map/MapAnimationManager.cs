/*
 * Relays map animation requests and completion signals between callers and listeners. Each Raise
 * method invokes its matching event directly, and setting IsAnimating stores the flag and
 * announces it. Nothing here runs an animation or tracks timing; listeners subscribed to these
 * events do that work.
 */
using System;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public class MapAnimationManager : IMapAnimationManager
    {
        public event Action<Vector3, float> OnAnimateCameraPosition;

        public event Action OnAnimateCameraPositionDoneEvent;

        public event Action<string> OnAnimateOpenEpisodeDoneEvent;

        public event Action<MapPointStates, int> OnAnimatePointStateChangeDoneEvent;


        public event Action<bool> OnAnimatingChangedEvent;

        private bool _isAnimating;

        public MapAnimationManager()
        {
            // Empty default handlers let every Raise method and the IsAnimating setter invoke
            // events without a null check, even with no subscribers.
            this.OnAnimateCameraPosition = delegate { };
            this.OnAnimateCameraPositionDoneEvent = delegate { };
            this.OnAnimateOpenEpisodeDoneEvent = delegate { };
            this.OnAnimatePointStateChangeDoneEvent = delegate { };
            this.OnAnimatingChangedEvent = delegate { };
        }

        public bool IsAnimating
        {
            get { return _isAnimating; }
            // Announces on every assignment, even when the value does not change, so listeners may
            // receive repeated identical states.
            set
            {
                _isAnimating = value;
                OnAnimatingChangedEvent(value);
            }
        }

        public void RaiseOnAnimateCameraPosition(Vector3 newPosition, float duration)
        {
            OnAnimateCameraPosition(newPosition, duration);
        }

        public void RaiseOnAnimateCameraPositionDone()
        {
            OnAnimateCameraPositionDoneEvent();
        }

        public void RaiseOnAnimateOpenEpisodeDone(string episodeId)
        {
            OnAnimateOpenEpisodeDoneEvent(episodeId);
        }

        public void RaiseOnAnimatePointStateChangeDone(MapPointStates state, int levelIndex)
        {
            OnAnimatePointStateChangeDoneEvent(state, levelIndex);
        }
    }
}
