/*
 * Loads the view prefab of one map episode and binds it to the node render manager. The asset name
 * comes from the episode model's meta. The task listens to the views manager's load event, ignores
 * loads of other assets, and completes once its own view is bound.
 */
using Injection;
using MVC.Unity;
using Traveling.Actions.Map;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using Traveling.UI.Map;

namespace Traveling.Enumerators.Map {
    public class MapLoadEpisodeViewTask : AsyncTaskBase {
        private readonly IMapEpisodeViewsManager _mapEpisodeViewsManager;
        private readonly IMapNodeRenderManager _nodeRenderManager;
        private readonly IMapNodeManager _mapNodeManager;
        private readonly string _episodeId;
        private readonly bool _isAsync;
        private readonly PrefabPriority _priority;

        private string _assetId;

        public MapLoadEpisodeViewTask(
            IInjector injector,
            string episodeId,
            bool isAsync,
            PrefabPriority priority) {
            _mapEpisodeViewsManager = injector.Get<IMapEpisodeViewsManager>();
            _nodeRenderManager = injector.Get<IMapNodeRenderManager>();
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _episodeId = episodeId;
            _isAsync = isAsync;
            _priority = priority;
        }

        protected override void Execute() {
            base.Execute();

            var episode = _mapNodeManager.FindEpisode(_episodeId);
            // The episode must exist and its model must be a MapEpisode, otherwise this line
            // throws.
            _assetId = ((MapEpisode) episode.Model).Meta.AssetName;

            // Subscribed before the load, so a load that finishes during the call is still
            // received.
            _mapEpisodeViewsManager.OnViewLoadedEvent += OnEpisodeLoadedCallback;
            _mapEpisodeViewsManager.LoadMapEpisodeView(
                _assetId,
                _isAsync,
                _priority);
        }

        private void OnEpisodeLoadedCallback(
            string assetId,
            MapEpisodeView view) {
            // The event fires for every episode view; loads of other assets are ignored and this
            // handler stays subscribed.
            if (_assetId != assetId) {
                return;
            }

            _mapEpisodeViewsManager.OnViewLoadedEvent -= OnEpisodeLoadedCallback;

            ((ITravelingMapNodeRenderManager) _nodeRenderManager).BindEpisodeView(
                _assetId,
                view);

            IsCompleted = true;
        }
    }
}
