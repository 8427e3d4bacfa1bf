using System;
using System.Collections.Generic;
using Base.Managers;
using Injection;
using Traveling.Actions.Map;
using Traveling.Managers.Map;
using Traveling.UI.Windows;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Opens the window of the info point the player taps, opens the info points whose level is
    /// passed and marks an opened point passed once its window was shown.
    /// </summary>
    public sealed class InfoPointsManager : global::Managers.Manager, IInfoPointsManager
    {
        #region Inject

        [Inject] IMapManager _mapManager;
        [Inject] IMapNodeManager _mapNodeManager;
        [Inject] IMapAnimationManager _mapAnimationManager;
        [Inject] IWindowsManager _windowsManager;

        #endregion

        public event Action<MapInfoPoint> OnInfoPointOpenedEvent = delegate { };
        public event Action<MapInfoPoint> OnInfoPointPassedEvent = delegate { };

        public MapNode SelectedInfoPointNode { get; private set; }


        #region Managers.Manager

        protected override void Initialize()
        {
            base.Initialize();
            _mapManager.OnInfoPointClickedEvent += OnInfoPointClicked;
        }

        public override void Dispose()
        {
            base.Dispose();
            _mapManager.OnInfoPointClickedEvent -= OnInfoPointClicked;
        }

        #endregion


        /// <summary>
        /// A closed info point opens once the level it waits for is passed.
        /// </summary>
        public void UpdateInfoPointsAvailability()
        {
            var maxPassed = _mapManager.MaxPassedLevel;
            if (maxPassed == null || _mapNodeManager.RootNode == null)
            {
                return;
            }

            var nodes = new List<MapNode>();
            _mapNodeManager.RootNode.FindChildrenWideRecursive(n => n.Model is MapInfoPoint, 0, nodes);
            foreach (var node in nodes)
            {
                var infoPoint = (MapInfoPoint) node.Model;
                if (infoPoint.Progress.State == MapInfoPointStates.Closed
                    && infoPoint.Progress.OpenLevelIndex <= maxPassed.LevelIndex)
                {
                    OnInfoPointOpenedEvent(Report(infoPoint, MapInfoPointStates.Opened, infoPoint.Progress.NextFactIndex));
                }
            }
        }

        /// <summary>
        /// A tapped info point shows its window on the side away from the point: the right window
        /// for a point in the left half of its episode, the left window otherwise.
        /// </summary>
        void OnInfoPointClicked(MapNode node)
        {
            if (_mapAnimationManager.IsAnimating || _windowsManager.TotalOpened > 0)
            {
                return;
            }

            var infoPoint = (MapInfoPoint) node.Model;
            SelectedInfoPointNode = node;

            var windowId = node.GetPosition().x < infoPoint.EpisodeOffset.x ? WindowId.INFO_POINT_RIGHT : WindowId.INFO_POINT_LEFT;
            _windowsManager.Open(windowId, new InfoPointWindowData { InfoPoint = new MapInfoPoint(infoPoint) });

            // The next tap on an opened point tells its next fact.
            if (infoPoint.Progress.State != MapInfoPointStates.Closed)
            {
                var facts = infoPoint.Meta.Facts;
                var nextFact = facts != null && facts.Count > 0 ? (infoPoint.Progress.NextFactIndex + 1) % facts.Count : 0;
                OnInfoPointPassedEvent(Report(infoPoint, MapInfoPointStates.Passed, nextFact));
            }
        }

        MapInfoPoint Report(MapInfoPoint infoPoint, MapInfoPointStates state, int nextFactIndex)
        {
            var changed = new MapInfoPoint(infoPoint);
            changed.Progress.State = state;
            changed.Progress.NextFactIndex = nextFactIndex;
            _mapManager.ReportInfoPointProgress(new MapInfoPointProgress(changed.Progress));
            return changed;
        }
    }
}
