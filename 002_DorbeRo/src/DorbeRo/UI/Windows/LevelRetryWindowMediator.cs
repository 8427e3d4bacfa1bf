/*
 * Runs the window shown after a failed level. It wires the close, retry and watch-ads signals and
 * loads a goals-and-lives header and a body with a sad character and booster buttons. Players at
 * level 2 or higher also get a friends footer. Retry restarts the level when a life is available
 * and otherwise hands over to the more-lives window. A rewarded video grants one life and
 * refreshes the header and body. Closing shows a loading screen and then returns to the main game
 * state. Buying a booster opens the booster window in place of this one.
 */
using System.Collections.Generic;
using Base.Managers;
using Injection;
using Managers;
using MVC.Unity;
using Tasks;
using Traveling.Enumerators;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Traveling.Managers.Ads;
using DorbeRo.Traveling.Windows;
using DorbeRo.VO;
using Match2;
using Match2.Managers;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.Social;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    using GameState = global::DorbeRo.Managers.GameState;
    /// <summary>
    /// Окно после неудачного прохождения уровня. Попытка начать его прохождение врменя.
    /// </summary>
    public class LevelRetryWindowMediator : BaseWindowMediator<LevelRetryWindowView, LevelRetryWindowData>
    {
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private IGameStateManager _gameStateManager;
        [Inject]
        private IAnalyticManager _analyticManager;
        [Inject]
        private ILivesManager _livesManager;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private IAdsManager _adsManager;
        [Inject]
        private IInjector _injector;
        [Inject]
        private Match2Manager _match2Manager;
        [Inject]
        private ISocialService _socialService;
        [Inject]
        private IInitialFlowManager _initialFlowManager;
        private LevelRetryBodyMediator _levelRetryBodyMediator;
        private LevelTargetsMediator _levelTargetsMediator;
        private FriendsTopScoresMediator _friendsTopScoresMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.CloseClickedSignal += OnCloseClick;
            Target.RetrySignal += OnRetryClick;
            Target.WatchAdsClickedSignal += WatchAds;

            _loadPrefabHelpManager.LoadPrefab("TOPPANEL - WINDOWNAME", HeadLoadComplete);
            _loadPrefabHelpManager.LoadPrefab("LEVELRETRY - BODY", BodyLoadComplete);
            if (_playerManager.Level >= 2)
            {
                _loadPrefabHelpManager.LoadPrefab("BOTTOMPANEL - INVITE", FooterLoadComplete);
            }
        }

        public override void ShowStart()
        {
            base.ShowStart();
            _soundManager.Play(AudioNames.LevelLoseSound, 1f);
        }

        private void OnShowLoadingDoneCallback(ITask task)
        {
            // Detaches first so that this task's completion is handled once.
            task.Complete -= OnShowLoadingDoneCallback;
            Close();
            _gameStateManager.Current = GameState.Main;
        }

        private void BodyLoadComplete(PrefabResult result)
        {
            _levelRetryBodyMediator = _loadPrefabHelpManager.InitView<LevelRetryBodyMediator, LevelRetryBodyView, LevelRetryBodyVO>(result,
                instantiateCallback: Target.AddBody,
                viewCallback: Target.SetBody,
                data: new LevelRetryBodyVO(CharacterAnimationType.Sad, BoosterBuyClick));
        }

        private void BoosterBuyClick(GeneralItemId item)
        {
            Close();
            // The booster window is given the item, LEVEL_RETRY as the window it was opened from,
            // and this window's current data unchanged.
            agg.Open(WindowId.BUY_BOOSTER, new BuyBoosterWindowData(item, WindowId.LEVEL_RETRY, Data));
        }

        private void HeadLoadComplete(PrefabResult result)
        {
            LevelTargetsVO data = new LevelTargetsVO();
            data.Level = _match2Bridge.Match2SelectedIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL;
            foreach (LevelGoalInfo element in _match2Bridge.GoalsLevel)
            {
                TargetElementDataVO vo = new TargetElementDataVO();
                // A remaining count of 0 or less marks the goal done. For example, a goal with 2
                // left shows 2 and is not done.
                vo.IsDone = element.CountGoal <= 0;
                vo.GoalVO = element;
                vo.DisplayCount = element.CountGoal;
                data.Targets.Add(vo);
            }
            _levelTargetsMediator = _loadPrefabHelpManager.InitView<LevelTargetsMediator, LevelTargetsView, LevelTargetsVO>(result,
                instantiateCallback: Target.AddHead,
                viewCallback: SetHeadView,
                data: data);
            UpdateHead();
        }

        private void SetHeadView(LevelTargetsView targetView)
        {
            Target.SetHead(targetView);
            // The life-loss animation plays only when the player came here from the no-more-moves
            // popup and lives are not unlimited. Arriving from any other window shows the header
            // without it.
            if (agg.PreviousPopupId == WindowId.NO_MORE_MOVES && !_livesManager.IsUnlimitedLives)
            {
                Target.PlayDecreaseLifeAnimation();
            }
        }

        private void UpdateHead()
        {
            // The close button is enabled only once the initial flow levels are completed.
            Target.SetCloseButtonActive(_initialFlowManager.IsCompletedInitialFlowLevels);
            Target.SetLivesText(_livesManager.LivesCount.ToString(), _livesManager.IsUnlimitedLives);
        }

        private void WatchAds()
        {
            // The handler is attached before the video is presented, so the reward event is caught
            // however soon it fires.
            _adsManager.OnRewardedWindowShownEvent += RefillLife;
            _adsManager.PresentRewardedVideoForPlacement(AdsPlacementId.LevelRetry);
        }

        public override void CloseByIconClick()
        {
            OnCloseClick();
        }

        private void RefillLife()
        {
            // Detaches itself so one video grants one life; UnMediate also detaches it if the
            // window goes away before the event fires.
            _adsManager.OnRewardedWindowShownEvent -= RefillLife;
            _livesManager.AddLives(1);
            _analyticManager.RewardCollect(new List<RewardItem>
            {
                new RewardItem
                {
                    Id = GeneralItemId.FillLives,
                    Quantity = 1
                }
            }, Locations.RewardedVideoLevelRetry);
            // Refreshes the body's ads button and the header's lives count to reflect the added
            // life.
            _levelRetryBodyMediator.UpdateWatchAdsButton();
            UpdateHead();
        }

        private void OnRetryClick()
        {
            // Example: 0 lives with limited lives sends the player to the more-lives window. 0
            // lives with unlimited lives, or any positive count, restarts the level.
            if (_livesManager.LivesCount == 0 && !_livesManager.IsUnlimitedLives)
            {
                agg.Open(WindowId.MORE_LIVES,
                    new MoreLivesWindowData {Sequence = Data != null ? Data.Sequence : null, CallerWindowData = Data, CallerWindowId = WindowId.LEVEL_RETRY});
                Close();
            }
            else
            {
                // Unsubscribing before Restart keeps a repeated tap from restarting the level
                // twice.
                Target.RetrySignal -= OnRetryClick;
                _match2Manager.Restart(WindowId.LEVEL_RETRY);
            }
        }

        private void FooterLoadComplete(PrefabResult result)
        {
            _friendsTopScoresMediator = _loadPrefabHelpManager.InitView<FriendsTopScoresMediator, FriendsTopScoresView>(result, Target.AddFooter, Target.SetFooter);
            _friendsTopScoresMediator.Target.FacebookButtonView.CLICK += OnConnectClick;
        }

        private void OnCloseClick()
        {
            // The loading screen has no callback of its own; the Complete handler does the closing.
            ShowLoadingAsyncTask task = new ShowLoadingAsyncTask(_injector);
            // Subscribing before ExecuteImmediately ensures the completion is seen even if the
            // task finishes during that call.
            task.Complete += OnShowLoadingDoneCallback;
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.CloseClickedSignal -= OnCloseClick;
            Target.RetrySignal -= OnRetryClick;
            Target.WatchAdsClickedSignal -= WatchAds;
            _adsManager.OnRewardedWindowShownEvent -= RefillLife;
            if (_levelRetryBodyMediator != null)
            {
                _levelRetryBodyMediator.UnMediate();
            }
            if (_levelTargetsMediator != null)
            {
                _levelTargetsMediator.UnMediate();
            }
            if (_friendsTopScoresMediator != null)
            {
                // The footer view is checked before detaching the Facebook click that
                // FooterLoadComplete attached to it.
                if (_friendsTopScoresMediator.Target != null)
                {
                    _friendsTopScoresMediator.Target.FacebookButtonView.CLICK -= OnConnectClick;
                }
                _friendsTopScoresMediator.UnMediate();
            }
        }

        private void OnConnectClick()
        {
            _socialService.ProcessFBButton(agg.CurrentPopupId);
        }
    }
}
