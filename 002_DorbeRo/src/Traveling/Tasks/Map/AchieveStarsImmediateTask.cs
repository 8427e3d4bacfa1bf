/*
 * Grants stars to a map level without animation, all inside Execute. It raises the saved star
 * count and reports it, then rebuilds the node's MapPoint from the old meta plus the new progress.
 * Finally it asks the render manager to redraw the node.
 */
using Injection;
using Traveling.Actions.Map;
using Traveling.Enumerators;
using Traveling.Managers.Map;

namespace Traveling.Tasks.Map
{
    public sealed class AchieveStarsImmediateTask : AsyncTaskBase
    {
        private readonly IMapNodeRenderManager _mapNodeRenderManager;
        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly int _levelIndex;
        private readonly int _starsToAdd;

        public AchieveStarsImmediateTask(IInjector injector, int levelIndex, int starsToAdd)
        {
            _mapNodeRenderManager = injector.Get<IMapNodeRenderManager>();
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _levelIndex = levelIndex;
            _starsToAdd = starsToAdd;
        }

        protected override void Execute()
        {
            base.Execute();
            var progress = _mapProgressManager.GetPoint(_levelIndex);
            // A level already at the maximum star count completes with no change.
            if (progress.StarsCount == DorbeRo.Constants.MapConsts.MAX_POINT_STARS_COUNT)
            {
                IsCompleted = true;
                return;
            }
            progress.StarsCount += _starsToAdd;
            _mapProgressManager.ReportPoint(progress);
            var node = _mapNodeManager.FindPoint(_levelIndex);
            var point = (MapPoint)node.Model;
            // The constructor takes only meta and progress, so the old point's State is copied
            // over by hand before the new model replaces the node's.
            var initPoint = new MapPoint(point.Meta, progress);
            initPoint.State = point.State;
            node.Model = initPoint;
            _mapNodeRenderManager.UpdateNode(node);
            IsCompleted = true;
        }
    }
}
