/*
 * Coordinates the map's lifetime and relays progress and click events between the progress, node,
 * render, pool and episode-view managers. Load subscribes to the render manager, lets the progress
 * manager check embedded episodes, then builds the node graph. IsMapLoaded and OnMapLoadedEvent
 * follow only once the render manager reports that all episode views are loaded. UnLoad tears down
 * the graph, views and subscriptions in turn and then raises OnMapUnloadedEvent. Episode-open and
 * level-pass notifications from the progress manager rebind every view before they are raised
 * again to this class's listeners.
 */
using System;
using System.Collections.Generic;
using Injection;
using Managers;
using MVC.Managers;
using System.Linq;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public sealed class MapManager : global::Managers.Manager, IMapLoadableManager, IMapManager
    {
        [Inject] private IMapEpisodeViewsManager _mapEpisodeViewsManager;
        [Inject] private IMapNodeRenderManager _mapNodeRenderManager;
        [Inject] private IMapProgressManager _mapProgressManager;
        [Inject] private IMapNodeManager _mapNodeManager;
        [Inject] private IMapPoolManager _mapPoolManager;
        [Inject] private ISocialManager _socialManager;
        [Inject] private ActionManager _actionManager;

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action OnMapLoadedEvent = delegate { };
        public event Action OnMapUnloadedEvent = delegate { };
        public event Action<MapPoint> OnPointClickedEvent = delegate { };
        public event Action<MapNode> OnInfoPointClickedEvent = delegate { };
        public event Action<MapChest> OnChestClickedEvent = delegate { };
        public event Action<int> OnLevelPassedEvent = delegate { };
        public event Action<string, int> OnEpisodeOpenedEvent = delegate { };

        /// <summary>
        /// Set true only by the all-episodes-loaded callback, and reset at the start of UnLoad.
        /// </summary>
        public bool IsMapLoaded { get; private set; }

        public MapEpisodeProgress MaxOpenedEpisode => _mapProgressManager.MaxOpenedEpisode;

        public MapPointProgress MaxLevel => _mapProgressManager.MaxPoint;

        public MapPointProgress MaxOpenedLevel => _mapProgressManager.MaxOpenedPoint;

        public MapPointProgress MaxPassedLevel => _mapProgressManager.MaxPassedPoint;

        public List<string> NextEpisodesIds => _mapProgressManager.NextEpisodesIds;

        protected override void Initialize()
        {
            base.Initialize();

            // This subscription lasts from Initialize until Dispose, independent of Load and
            // UnLoad, so level passes are relayed and views rebound even while the map is
            // unloaded.
            _mapProgressManager.OnPointPassedEvent += OnLevelPassedCallback;
        }

        public override void Dispose()
        {
            base.Dispose();

            // Dispose also clears the pool manager's view bindings, which UnLoad does not do.
            _mapPoolManager.ClearViewBindings();

            _mapProgressManager.OnPointPassedEvent -= OnLevelPassedCallback;
        }

        /// <summary>
        /// Adds subscriptions that UnLoad removes, so Load and UnLoad should alternate; a second
        /// Load without UnLoad registers each handler twice. The cast throws InvalidCastException
        /// if the injected render manager does not implement ITravelingMapNodeRenderManager.
        /// </summary>
        public void Load()
        {
            ((ITravelingMapNodeRenderManager)_mapNodeRenderManager).OnAllEpisodesLoadedEvent += OnAllEpisodeViewsLoadedCallback;
            _mapNodeRenderManager.SubscribeToEvents();

            ValidateProgress();
        }

        public void UnLoad()
        {
            // Cleared before teardown, so IsMapLoaded already reads false while the graph, views
            // and episodes are being released.
            IsMapLoaded = false;

            _mapNodeManager.ClearGraph();
            _mapPoolManager.DestroyViewInstances();
            _mapEpisodeViewsManager.UnloadAllEpisodes();
            _mapProgressManager.OnEpisodeOpenedEvent -= OnEpisodeOpenedCallback;
            ((ITravelingMapNodeRenderManager)_mapNodeRenderManager).OnAllEpisodesLoadedEvent -= OnAllEpisodeViewsLoadedCallback;
            _mapNodeRenderManager.UnsubscribeFromEvents();
        
            OnMapUnloadedEvent();
        }

        private void ValidateProgress()
        {
            // The episode-opened handler is attached only after this check, so an episode opened
            // during the check is not relayed through OnEpisodeOpenedCallback.
            _mapProgressManager.CheckEmbeddedEpisodes();
            _mapProgressManager.OnEpisodeOpenedEvent += OnEpisodeOpenedCallback;

            GenerateGraph();
        }

        private void GenerateGraph()
        {
            _mapNodeManager.GenerateGraph();
        }
 
        private void OnAllEpisodeViewsLoadedCallback()
        {
            IsMapLoaded = true;
            OnMapLoadedEvent();
        }

        public void ReportInfoPointProgress(MapInfoPointProgress progress)
        {
            _mapProgressManager.ReportInfoPoint(progress);
        }

        public void RaiseOnPointClicked(MapPoint mapPoint)
        {
            OnPointClickedEvent(mapPoint);
        }

        public void RaiseOnInfoPointClicked(MapNode mapInfoPoint)
        {
            OnInfoPointClickedEvent(mapInfoPoint);
        }

        public void RaiseOnChestClicked(MapChest mapChest)
        {
            OnChestClickedEvent(mapChest);
        }

        /// <summary>
        /// Views are rebound before the opened episode's node is added to the graph, and listeners
        /// are told last. The cast throws unless the injected node manager is a
        /// TravelingMapNodeManager.
        /// </summary>
        private void OnEpisodeOpenedCallback(string episodeId, int openIndex)
        {
            _mapNodeRenderManager.RebindAllViews();
            ((TravelingMapNodeManager)_mapNodeManager).AddEpisode(episodeId);
            
            OnEpisodeOpenedEvent(episodeId, openIndex);
        }

        private void OnLevelPassedCallback(int levelIndex)
        {
            _mapNodeRenderManager.RebindAllViews();
            
            OnLevelPassedEvent(levelIndex);
        }

        public void OpenEpisode(string id)
        {
            _mapProgressManager.OpenEpisode(id);
        }

        public MapPointProgress GetLevelProgress(int levelIndex)
        {
            return _mapProgressManager.GetPoint(levelIndex);
        }

        /// <summary>
        /// Scans episodes in order and returns the first one owning a point whose LevelIndex
        /// matches, or null if none does; e.g. levelIndex 12 yields the episode that lists point
        /// 12.
        /// </summary>
        public MapEpisodeProgress GetEpisodeProgress(int levelIndex)
        {
            return _mapProgressManager
                .Episodes
                .FirstOrDefault(episode => episode
                    .Points.Any(point => point.LevelIndex == levelIndex));
        }

        public void ReportLevelProgress(MapPointProgress progress)
        {
            _mapProgressManager.ReportPoint(progress);
        }
    }
}
