/*
 * Moves the camera to the center of one info point's bounds over the task's duration. The
 * camera-done event is raised when the timer finishes. An optional delay goes to the timer base.
 */
using Injection;
using Tasks;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using UnityEngine;
using Traveling.Actions.Map;

namespace Traveling.Tasks
{
    public class MapAnimateCameraMoveToInfoPointTask : TimerAsyncTaskBase
    {
        private MapNode _infoPointNode;

        private readonly string _infoPointId;

        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapAnimationManager _mapAnimationManager;

        public MapAnimateCameraMoveToInfoPointTask(IInjector injector, string infoPointId, float duration, float delay = 0f) : base(duration, delay)
        {
            _infoPointId = infoPointId;

            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapAnimationManager = injector.Get<IMapAnimationManager>();
        }

        protected override void OnTimerStartedCallback()
        {
            // Of these camera tasks, only this one calls the base start callback before its own
            // work.
            base.OnTimerStartedCallback();

            _infoPointNode = _mapNodeManager.FindInfoPoint(_infoPointId);

            // The info point is looked up by id when the timer starts, so it has to be on the map
            // by then.
            _mapAnimationManager.RaiseOnAnimateCameraPosition(_infoPointNode.Bounds.center, Duration);
        }

        protected override void OnTimerFinishedCallback()
        {
            _mapAnimationManager.RaiseOnAnimateCameraPositionDone();
        }
    }
}
