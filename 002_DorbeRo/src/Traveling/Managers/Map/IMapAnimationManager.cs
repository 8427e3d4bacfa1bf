/*
 * Event hub for map animation. Each Raise method pairs with an event, so a camera move request and
 * its completion, an episode opening and a point state change reach subscribers. IsAnimating is
 * settable and has its own bool change event.
 */
using System;
using Traveling.Managers.Tutorials;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public interface IMapAnimationManager
    {
        event Action OnAnimateCameraPositionDoneEvent;
        event Action<Vector3, float> OnAnimateCameraPosition;
        event Action<string> OnAnimateOpenEpisodeDoneEvent;
        event Action<MapPointStates, int> OnAnimatePointStateChangeDoneEvent;

        event Action<bool> OnAnimatingChangedEvent;

        bool IsAnimating { get; set; }

        void RaiseOnAnimateCameraPosition(Vector3 newPosition, float duration);
        void RaiseOnAnimateCameraPositionDone();
        void RaiseOnAnimateOpenEpisodeDone(string episodeId);
        void RaiseOnAnimatePointStateChangeDone(MapPointStates state, int levelIndex);
    }
}
