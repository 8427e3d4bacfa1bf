/*
 * Reveals all info points of one episode over the timer's duration. On start it collects the
 * episode's info-point nodes, hides and renders each one, and records each as not yet dropped. It
 * then reverses the list so the nodes found last drop first. Each update drops a growing prefix of
 * the list in proportion to elapsed time, and a per-node flag keeps every node from being rendered
 * in Dropped more than once. On finish all models are set to Idle.
 */
using System.Collections.Generic;
using Traveling.Enumerators;
using Traveling.Actions.Map;
using Traveling.Managers.Map;
using Injection;

namespace Traveling.Tasks.Map.Animations
{
    public class MapAnimateInfoPointsPresentTask : TimerAsyncTaskBase
    {
        private string _episodeId;

        private List<MapNode> _infoPointNodesList;

        /// <summary>
        /// Per-node flag that is true once the node has been rendered in the Dropped state. Adding
        /// the same node twice would throw in Add.
        /// </summary>
        private Dictionary<MapNode, bool> _animatedInfoPointNodesDict;

        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapNodeRenderManager _mapNodeRenderManager;

        public MapAnimateInfoPointsPresentTask(IInjector injector, string episodeId, float duration) : base(duration)
        {
            _episodeId = episodeId;

            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapNodeRenderManager = injector.Get<IMapNodeRenderManager>();
        }

        protected override void OnTimerStartedCallback()
        {
            var episodeNode = _mapNodeManager.FindEpisode(_episodeId);

            _infoPointNodesList = new List<MapNode>();
            // The filter keeps only nodes whose model is a MapInfoPoint, which makes the casts
            // below succeed.
            episodeNode.FindChildrenWideRecursive(e => e.Model is MapInfoPoint, -1, _infoPointNodesList);

            _animatedInfoPointNodesDict = new Dictionary<MapNode, bool>();

            for (int i = 0; i < _infoPointNodesList.Count; i++)
            {
                var infoPointNode = _infoPointNodesList[i];
                var infoPoint = (MapInfoPoint) infoPointNode.Model;
                infoPoint.State = MapInfoPoint.States.Hidden;
                _mapNodeRenderManager.UpdateNode(infoPointNode);

                _animatedInfoPointNodesDict.Add(infoPointNode, false);
            }

            // Reverses the list in place, so the drop order runs from the last collected node to
            // the first.
            _infoPointNodesList.Reverse();
        }

        protected override void OnTimerUpdatedCallback()
        {
            var lerpFactor = CalculateTimeLerpFactor();

            var pointsCount = _infoPointNodesList.Count;
            // The number of nodes that should be down is the truncated product of count and time
            // factor. With 8 points and a factor of 0.3, last is (int)2.4 = 2, so the first two
            // nodes in the reversed order drop.
            for (int i = 0, last = (int) (pointsCount * lerpFactor); i < last; i++)
            {
                var pointNode = _infoPointNodesList[i];
                var infoPoint = (MapInfoPoint) pointNode.Model;

                // Nodes already dropped on an earlier update are skipped, so each one gets a
                // single Dropped render.
                if (_animatedInfoPointNodesDict[pointNode])
                {
                    continue;
                }

                infoPoint.State = MapInfoPoint.States.Dropped;
                _mapNodeRenderManager.UpdateNode(pointNode);

                _animatedInfoPointNodesDict[pointNode] = true;
            }
        }

        protected override void OnTimerFinishedCallback()
        {
            for (int i = 0; i < _infoPointNodesList.Count; i++)
            {
                var pointNode = _infoPointNodesList[i];
                var infoPoint = (MapInfoPoint) pointNode.Model;
                // Idle is set only on the models, with no UpdateNode call, so the views are not
                // re-rendered here.
                infoPoint.State = MapInfoPoint.States.Idle;
            }
        }
    }
}
