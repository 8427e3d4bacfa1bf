/*
 * Opens the level start window for a tapped map point, but only when the tap can act. The map
 * manager's point-click event is hooked in Initialize and unhooked in Dispose. The handler drops
 * taps during map animation, while any window is open, outside the Idle flow state, or on a closed
 * point. An accepted tap stores the point's level index on the Match2 bridge and then opens the
 * window.
 */
using Traveling.Managers.Map;
using Base.Managers;
using DorbeRo.Managers;
using Injection;

namespace DorbeRo.Managers
{
    public sealed class SelectedPointManager : global::Managers.Manager, ISelectedPointManager
    {
        #region Inject

        [Inject] IMapAnimationManager _mapAnimationManager;
        [Inject] IWindowsManager _windowsManager;
        [Inject] IMainStateFlowManager _mainStateFlowManager;
        [Inject] IMatch2Bridge _match2Bridge;
        [Inject] IMapManager _mapManager;

        #endregion


        #region Managers.Manager

        protected override void Initialize()
        {
            base.Initialize();
            _mapManager.OnPointClickedEvent += (OnPointSelectEvent);
        }

        public override void Dispose()
        {
            base.Dispose();
            _mapManager.OnPointClickedEvent -= (OnPointSelectEvent);
        }

        #endregion


        #region Event

        void OnPointSelectEvent(MapPoint mapPoint)
        {
            if (_mapAnimationManager.IsAnimating)
            {
                return;
            }

            if (_windowsManager.TotalOpened > 0)
            {
                return;
            }

            if (_mainStateFlowManager.State != MainFlowStates.Idle)
            {
                return;
            }

            if (mapPoint.Progress.State == MapPointStates.Closed || _mainStateFlowManager.State != MainFlowStates.Idle)
            {
                return;
            }

            // The index is set first, so it is already in place when the window opens.
            _match2Bridge.Match2SelectedIndex = mapPoint.Progress.LevelIndex;
            _windowsManager.Open(WindowId.LEVEL_START);
        }

        #endregion
    }
}
