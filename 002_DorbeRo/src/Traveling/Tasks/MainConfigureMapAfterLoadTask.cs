/*
 * Does the same after-load map setup as MainConfigureMapAfterLoadAction, but as an asynchronous
 * task. It chooses the level to centre on, then runs a camera move together with a player position
 * update when the initial flow is complete. It completes when that parallel group finishes.
 */
using System.Collections.Generic;
using Injection;
using Tasks;
using Traveling.Actions.Map;
using Traveling.Enumerators;
using Traveling.Enumerators.Map.Animations;
using Traveling.Managers.Map;
using DorbeRo.Constants;
using DorbeRo.Managers;

namespace Traveling.Tasks
{
    public class MainConfigureMapAfterLoadTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IMapNodeManager _mapNodeManager;
        private readonly IPlayerManager _playerManager;
        private readonly ILastLevelResultManager _lastLevelResultManager;
        private readonly IInitialFlowManager _initialFlowManager;

        public MainConfigureMapAfterLoadTask(IInjector injector)
        {
            _injector = injector;
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _playerManager = injector.Get<IPlayerManager>();
            _lastLevelResultManager = injector.Get<ILastLevelResultManager>();
            _initialFlowManager = _injector.Get<IInitialFlowManager>();
        }

        protected override void Execute()
        {
            base.Execute();

            var tasks = new List<ITask>();

            // Uses the player's level unless the initial flow is complete and the last result has
            // a nonzero level. For example, with the flow not complete, player level 5 and last
            // result 8, the level is 5.
            var level = !_initialFlowManager.IsCompletedInitialFlowLevels || _lastLevelResultManager == null || _lastLevelResultManager.Level == 0
                ? _playerManager.Level
                : _lastLevelResultManager.Level;
            var point = _mapNodeManager.FindPoint(level);
            // Steps back one level when the chosen level has no map point.
            if (point == null) level--;
            
            // The camera task receives the level number and finds the point itself, and 0.001
            // makes the move near instant.
            tasks.Add(new MapAnimateCameraMoveToPointTask(_injector, level, MapConsts.CameraPositioningDefaultOffset, 0.001f));
            if (_initialFlowManager.IsCompletedInitialFlowLevels)
            {
                // Both the source and target level are the player's level.
                tasks.Add(new MapAnimatePlayerPositionChangeTask(_injector, _playerManager.Level, _playerManager.Level, 0.001f));
            }
            // TaskParallel runs the tasks together, and this task completes only through its
            // Complete event.
            var task = new TaskParallel(tasks);

            task.Complete += OnTaskCompletedCallback;
            _scheduler.RunTask(task);
        }

        private void OnTaskCompletedCallback(ITask task)
        {
            // Detached before completing so the handler runs only once.
            task.Complete -= OnTaskCompletedCallback;

            IsCompleted = true;
        }
    }
}
