/*
 * Moves the camera to the center of a level point's bounds plus a fixed offset. The camera-done
 * event is raised when the timer finishes. The default duration of 0.001 seconds and zero delay
 * make it close to an immediate jump.
 */
using Injection;
using Tasks;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using UnityEngine;
using Traveling.Actions.Map;

namespace Traveling.Tasks
{
    public class MapAnimateCameraMoveToPointTask : TimerAsyncTaskBase
    {
        private MapNode _pointNode;
        
        private readonly IMapAnimationManager _mapAnimationManager;
        private readonly IMapNodeManager _mapNodeManager;

        private readonly int _levelIndex;

        private Vector3 _offset;

        public MapAnimateCameraMoveToPointTask(IInjector injector, int levelIndex, Vector3 offset, float duration = 0.001f) : base(duration, 0f)
        {
            _mapAnimationManager = injector.Get<IMapAnimationManager>();
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _levelIndex = levelIndex;
            _offset = offset;
        }

        protected override void OnTimerStartedCallback()
        {
            // The point is looked up when the timer starts, not at construction, so it must exist
            // on the map by then.
            _pointNode = _mapNodeManager.FindPoint(_levelIndex);

            // For example, a point center at (4, 10, 0) with an offset of (0, 2, 0) sends the
            // camera to (4, 12, 0).
            _mapAnimationManager.RaiseOnAnimateCameraPosition(_pointNode.Bounds.center + _offset, Duration);
        }

        protected override void OnTimerFinishedCallback()
        {
            _mapAnimationManager.RaiseOnAnimateCameraPositionDone();
        }
    }
}
