/*
 * Makes all level points of one episode appear over the timer's duration. On start it collects the
 * episode's point nodes, hides and renders each one, and reverses the list. Each update moves a
 * growing prefix of the reversed list to Appear. On finish every point is set to Showed and
 * rendered.
 */
using System.Collections.Generic;
using Injection;
using Traveling.Enumerators;
using Traveling.Actions.Map;
using Traveling.Managers.Map;

namespace Traveling.Tasks.Map.Animations
{
    public class MapAnimatePointsPresentTask : TimerAsyncTaskBase
    {
        private readonly string _episodeId;

        private List<MapNode> _pointNodesList;

        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapNodeRenderManager _mapNodeRenderManager;

        public MapAnimatePointsPresentTask(IInjector injector, string episodeId, float duration) : base(duration)
        {
            _episodeId = episodeId;

            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapNodeRenderManager = injector.Get<IMapNodeRenderManager>();
        }

        protected override void OnTimerStartedCallback()
        {
            var episodeNode = _mapNodeManager.FindEpisode(_episodeId);

            _pointNodesList = new List<MapNode>();
            // The filter keeps only nodes whose model is a MapPoint, which makes the casts below
            // succeed.
            episodeNode.FindChildrenWideRecursive(e => e.Model is MapPoint, -1, _pointNodesList);

            for (int i = 0; i < _pointNodesList.Count; i++)
            {
                var pointNode = _pointNodesList[i];
                var point = (MapPoint) pointNode.Model;
                point.State = MapPoint.ViewStates.Hidden;
                _mapNodeRenderManager.UpdateNode(pointNode);
            }

            // Reverses the list in place, so points appear starting from the last collected node.
            _pointNodesList.Reverse();
        }

        protected override void OnTimerUpdatedCallback()
        {
            var lerpFactor = CalculateTimeLerpFactor();

            var pointsCount = _pointNodesList.Count;
            // With 10 points and a time factor of 0.55, last is (int)5.5 = 5, so the first five
            // nodes in the reversed order are set to Appear. No visited set is kept, so nodes in
            // the prefix are set and rendered again on every update.
            for (int i = 0, last = (int) (pointsCount * lerpFactor); i < last; i++)
            {
                var pointNode = _pointNodesList[i];
                var point = (MapPoint) pointNode.Model;
                point.State = MapPoint.ViewStates.Appear;
                _mapNodeRenderManager.UpdateNode(pointNode);
            }
        }

        protected override void OnTimerFinishedCallback()
        {
            for (int i = 0; i < _pointNodesList.Count; i++)
            {
                var pointNode = _pointNodesList[i];
                var point = (MapPoint) pointNode.Model;
                // Unlike the info-point task, each node is rendered in its final state here.
                point.State = MapPoint.ViewStates.Showed;
                _mapNodeRenderManager.UpdateNode(pointNode);
            }
        }
    }
}
