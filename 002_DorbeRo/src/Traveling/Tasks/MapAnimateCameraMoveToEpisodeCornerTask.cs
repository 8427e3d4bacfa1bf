/*
 * Moves the camera so that one episode's top or bottom edge is framed together with room for the
 * episode caption. On start it requests a caption view from the pool, and inside the callback it
 * computes the target from the episode bounds, the caption height and the camera bounds. It then
 * raises a camera animation for the task's duration. On finish it raises the animation-done event.
 */
using Injection;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using UnityEngine;
using Traveling.Actions.Map;
using Traveling.UI.Map;
using Traveling.UI.Map.Core;

namespace Traveling.Tasks
{
    public class MapAnimateCameraMoveToEpisodeCornerTask : TimerAsyncTaskBase
    {
        private MapNode _episodeNode;

        private readonly IMapAnimationManager _mapAnimationManager;
        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapNodeRenderManager _mapNodeRenderManager;
        private readonly IMapPoolManager _mapPoolManager;

        private readonly string _episodeId;
        private readonly MapAnimationEpisodeCorners _corner;

        public MapAnimateCameraMoveToEpisodeCornerTask(IInjector injector, string episodeId,
            MapAnimationEpisodeCorners corner, float duration, float delay = 0f) : base(duration, delay)
        {
            _mapAnimationManager = injector.Get<IMapAnimationManager>();
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapNodeRenderManager = injector.Get<IMapNodeRenderManager>();
            _mapPoolManager = injector.Get<IMapPoolManager>();

            _episodeId = episodeId;
            _corner = corner;
        }

        protected override void OnTimerStartedCallback()
        {
            var cameraBounds = _mapNodeRenderManager.CameraBounds;

            // The target is computed inside the callback because it needs the caption view's
            // bounds; the camera bounds are captured before the request.
            _mapPoolManager.GetNodeView(typeof(MapEpisodeCaptionView),
                nodeView =>
                {
                    _episodeNode = _mapNodeManager.FindEpisode(_episodeId);
                    // For example, an episode half-height of 20, a caption height of 3 and a
                    // camera half-height of 8 give offsetY = 20 + 3 - 8 = 15. With Top the camera
                    // center is then 15 above the episode center, so its upper edge sits 23 above,
                    // which is the episode top plus the caption height.
                    var offsetY =
                        _episodeNode.Bounds.extents.y + nodeView.Bounds.size.y - cameraBounds.extents.y;

                    var position = _episodeNode.Bounds.center +
                                   new Vector3(0f,
                                       _corner == MapAnimationEpisodeCorners.Top ? offsetY : -offsetY);
                    // The whole task duration is passed on, so the camera animation and this timer
                    // have the same length.
                    _mapAnimationManager.RaiseOnAnimateCameraPosition(position, Duration);
                });
        }

        protected override void OnTimerFinishedCallback()
        {
            _mapAnimationManager.RaiseOnAnimateCameraPositionDone();
        }
    }
}
