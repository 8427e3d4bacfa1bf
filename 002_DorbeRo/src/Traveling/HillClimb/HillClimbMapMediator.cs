/*
 * Mediator for the hill climb map that builds one point mediator per point view and handles the
 * reward chest. In Mediate, each point is bound with its zero-based index. If the reward is not
 * yet received, the player icon prefab is loaded asynchronously and attached to the map once
 * ready. The chest click handler is chosen once, from the reward state at mediation: a bubble hint
 * before the reward and a message hint after it. Later manager changes only switch the chest
 * sprites. Hints are not shown while any window is open.
 */
using System;
using System.Linq;
using Injection;
using JetBrains.Annotations;
using MVC.Mediator;
using MVC.Unity;
using DorbeRo.Hint;
using DorbeRo.Managers;

namespace Traveling.HillClimb
{
    [UsedImplicitly]
    public class HillClimbMapMediator : IMediator<HillClimbMapView>
    {
        [Inject] 
        private IInjector _injector;

        [Inject] 
        private IHintManager _hintManager;
        
        [Inject] 
        private Base.Managers.IWindowsManager _windowsManager;
        
        [Inject]
        private IHillClimbManager _hillClimbManager;

        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;

        private HillClimbMapPlayerIconMediator _playerIcon;
        
        private HillClimbMapPointMediator[] _mapPoints;

        #region IMediator implementation
        /// <summary>
        /// Set by Mediate and used by every later method. Mediate throws if the value is not a
        /// HillClimbMapView.
        /// </summary>
        public HillClimbMapView Target { get; set; }

        public void Mediate(object value)
        {
            Target = value as HillClimbMapView;

            if (Target == null)
            {
                throw new NullReferenceException("View not mediated!");
            }
            
            // One mediator per serialized point view. Array index i equals the point number.
            _mapPoints = new HillClimbMapPointMediator[Target.PointsCount];

            for (var i = 0; i < Target.PointsCount; i++)
            {
                _mapPoints[i] = new HillClimbMapPointMediator
                {
                    Data = new HillClimbMapPointDataVO
                    {
                        pointNumber = i
                    }
                };
                
                _injector.Inject(_mapPoints[i]);
                _mapPoints[i].Mediate(Target.GetPointView(i));
            }
            
            if (!_hillClimbManager.IsRewardReceived)
            {
                Target.ClickOnChest += ShowRewardHint;
                // The icon loads only while the reward is still pending, so a received reward
                // leaves _playerIcon null.
                _loadPrefabHelpManager.LoadPrefab("MAPPLAYERICON", InitHillClimbPlayerIcon, 
                    PrefabPriority.High);
            }
            else
            {
                Target.ClickOnChest += ShowAlreadyRecievedHint;
            }
            
            _hillClimbManager.OnChange += SetChestState;
            // Called at once so the chest sprites match the current state before any change event
            // arrives.
            SetChestState();
        }

        private void InitHillClimbPlayerIcon([NotNull] PrefabResult result)
        {
            // UnMediate sets _mapPoints to null, so a prefab that finishes loading after
            // unmediation is ignored.
            if (_mapPoints == null)
            {
                return;
            }
            
            // Each position is taken from the point mediator at the same index, so index n is the
            // icon anchor of point n.
            var resultData = new HillClimbMapPlayerIconData
            {
                pointsPosition = _mapPoints.Select(point => point.PlayerIconPosition).ToArray()
            };
            
            _playerIcon = _loadPrefabHelpManager.InitView<HillClimbMapPlayerIconMediator, HillClimbMapPlayerIconView, 
                HillClimbMapPlayerIconData>(
                result, 
                icon => Target.AttachPlayerIcon(icon), 
                null,
                resultData);
        }

        private void ShowRewardHint()
        {
            SpawnHint(HintType.Bubble,"HintHillClimbReward");
        }
        
        private void ShowAlreadyRecievedHint()
        {
            SpawnHint(HintType.Message,"HintAlreadyEarned");
        }

        private void SpawnHint(HintType type, string localeKey)
        {
            // Any open window suppresses the hint entirely. Nothing is queued for later.
            if (_windowsManager.TotalOpened > 0)
            {
                return;
            }
            
            _hintManager.Notify(new HintData
            {
                type = type,
                messageKey = localeKey
            });
        }
        
        /// <summary>
        /// Expects Mediate to have run. It iterates _mapPoints without a null check.
        /// </summary>
        public void UnMediate()
        {
            foreach (var mapPoint in _mapPoints)
            {
                mapPoint.UnMediate();
            }

            _mapPoints = null;

            if (_playerIcon != null)
            {
                _playerIcon.UnMediate();
                _playerIcon = null;
            }
            
            _hillClimbManager.OnChange -= SetChestState;
            
            // Both handlers are removed, because only one of them was added, depending on the
            // reward state.
            Target.ClickOnChest -= ShowRewardHint;
            Target.ClickOnChest -= ShowAlreadyRecievedHint;
        }

        private void SetChestState()
        {
            Target.ChestOpen = _hillClimbManager.IsRewardReceived;
        }
        #endregion
    }
}
