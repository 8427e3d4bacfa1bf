/*
 * Positions the map camera and the player marker right after the map loads, as a single
 * synchronous action. It picks the level to centre on and moves the camera to that level's point
 * almost instantly. Once the initial flow levels are done, it also runs the player position task
 * immediately.
 */
using Injection;
using MVC.Managers;
using Traveling.Actions.Map;
using Traveling.Enumerators.Map.Animations;
using Traveling.Managers.Map;
using DorbeRo.Constants;
using DorbeRo.Managers;

namespace Traveling.Tasks
{
    public sealed class MainConfigureMapAfterLoadAction : ActionBase
    {
        #region Injections

        [Inject]
        private IMapNodeManager _mapNodeManager;

        [Inject]
        private IPlayerManager _playerManager;

        [Inject]
        private ILastLevelResultManager _lastLevelResultManager;

        [Inject]
        private IInitialFlowManager _initialFlowManager;

        [Inject]
        private IMapAnimationManager _mapAnimationManager;

        [Inject]
        private IManageableTaskScheduler _taskScheduler;

        [Inject]
        private IInjector _injector;

        #endregion

        public override bool Do()
        {
            // The last played level is used only when the initial flow is complete and a last
            // result with a nonzero level exists; otherwise the player's level is used. For
            // example, with the flow complete and a last level of 12, the camera centres on 12.
            var level = !_initialFlowManager.IsCompletedInitialFlowLevels || _lastLevelResultManager == null || _lastLevelResultManager.Level == 0
                ? _playerManager.Level
                : _lastLevelResultManager.Level;

            var point = _mapNodeManager.FindPoint(level);
            // When the level has no map point, the level before it is used, so 13 falls back to
            // 12.
            if (point == null) level--;

            var endPoint = _mapNodeManager.FindPoint(level);
            // A duration of 0.001 makes the move effectively instant.
            _mapAnimationManager.RaiseOnAnimateCameraPosition(
                endPoint.Bounds.center + MapConsts.CameraPositioningDefaultOffset, 0.001f);

            if (_initialFlowManager.IsCompletedInitialFlowLevels)
            {
                // Both the source and target level are the player's level. The task runs
                // immediately, inside Do.
                _taskScheduler.ExecuteImmediately(new MapAnimatePlayerPositionChangeTask(_injector, _playerManager.Level,
                    _playerManager.Level, 0.001f));
            }

            return true;
        }
    }
}
