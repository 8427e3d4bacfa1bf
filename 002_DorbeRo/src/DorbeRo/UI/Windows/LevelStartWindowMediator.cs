/*
 * Runs the level-start window inside a window sequence. Mediate tags the data with LEVEL_START and
 * wires the close, play and Facebook clicks. It then builds three child mediators at once, for
 * targets in the head, boosters in the body and friends' scores in the footer, each injected and
 * mediated on its sub-view. Play stops during a tutorial, detours to the more-lives window, or
 * completes the sequence and starts the match. Closing by the icon aborts the sequence.
 */
namespace DorbeRo.UI.Windows
{
    using BaseProject.Assets.Scripts.Base.UI.Components.Services.Social;

    using Base.Managers;

    using Injection;
    using MVC.Unity;
    using global::Traveling.UI.Windows;

    using DorbeRo.Enums;
    using DorbeRo.Managers;
    using DorbeRo.Managers.Analytics;
    using DorbeRo.VO;

    using global::Match2.Managers;

    public class LevelStartWindowMediator : BaseWindowMediator<LevelStartWindowView, LevelStartWindowData>
    {
        [Inject]
        private IMapTutorialManager _mapTutorialManager;
        [Inject]
        private IInitialFlowManager _initialFlowManager;
        [Inject]
        private ILivesManager _livesManager;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private IInjector _injector;
        [Inject]
        private ISocialService _socialService;
        [Inject]
        private Match2Manager _match2Manager;
        [Inject]
        private TutorialAnalyticsManager _tutorialAnalyticsManager;

        /// <summary>
        /// Created in Mediate; the null-conditional calls elsewhere cover the case where creation
        /// did not happen.
        /// </summary>
        private LevelStartBodyMediator _levelStartBodyMediator;
        private LevelTargetsMediator _levelTargetsMediator;
        private FriendsTopScoresMediator _friendsTopScoresMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            if (Data != null)
            {
                Data.SetWindow(WindowId.LEVEL_START);
            }

            Target.CloseClickedSignal += CloseByIconClick;
            Target.PlayClickedSignal += OnPlayClick;
            Target.Footer.FacebookButtonView.CLICK += OnConnectClick;
            // Each *LoadComplete takes a PrefabResult that defaults to null and is not read, so
            // they run directly here.
            HeadLoadComplete();
            BodyLoadComplete();
            FooterLoadComplete();
        }

        private void OnConnectClick()
        {
            _socialService.ProcessFBButton(agg.CurrentPopupId);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.Footer.FacebookButtonView.CLICK -= OnConnectClick;
            Target.CloseClickedSignal -= CloseByIconClick;
            Target.PlayClickedSignal -= OnPlayClick;
            _levelStartBodyMediator?.UnMediate();
            _levelTargetsMediator?.UnMediate();
            _friendsTopScoresMediator?.UnMediate();
        }

        public override void ShowEnd()
        {
            base.ShowEnd();
            _levelStartBodyMediator?.Show();
        }

        public override void HideStart()
        {
            base.HideStart();
            _levelStartBodyMediator?.Hide();
        }
        
        /// <summary>
        /// The body gets BoosterBuyClick as its buy callback along with the level-start character
        /// animation. SetBody then wires the body's click to the window's play signal.
        /// </summary>
        private void BodyLoadComplete(PrefabResult result = null)
        {
            _levelStartBodyMediator = new LevelStartBodyMediator();
            _injector.Inject(_levelStartBodyMediator);
            var target = Target.Body;
            _levelStartBodyMediator.Data = new LevelStartBodyVO(CharacterAnimationType.LevelStart, BoosterBuyClick);
            _levelStartBodyMediator.Mediate(target);
            Target.SetBody(null);
        }

        /// <summary>
        /// Data and its Sequence are captured before Close, so the buy-booster window receives them
        /// together with LEVEL_START as the window to return to. This Close is not by icon, so the
        /// sequence is not aborted.
        /// </summary>
        private void BoosterBuyClick(GeneralItemId item)
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            var curSequence = Data?.Sequence;
            var curData = Data;
            Close();
            agg.Open(WindowId.BUY_BOOSTER, new BuyBoosterWindowData(item, WindowId.LEVEL_START, curData, curSequence));
        }

        /// <summary>
        /// Builds one not-done target element per goal, with its display count set to the goal's
        /// target. The shown level is the selected index plus CURRENT_LEVEL_TO_VISIBLE_LEVEL.
        /// </summary>
        private void HeadLoadComplete(PrefabResult result = null)
        {
            var targetVO = new LevelTargetsVO();
            foreach (var item in _match2Bridge.GoalsLevel)
            {
                var targetElement = new TargetElementDataVO { IsDone = false, GoalVO = item };
                targetElement.DisplayCount = item.TargetGoal;
                targetVO.Targets.Add(targetElement);
            }
            targetVO.Level = _match2Bridge.Match2SelectedIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL;
            _levelTargetsMediator = new LevelTargetsMediator();
            _injector.Inject(_levelTargetsMediator);
            var target = Target.Head;
            _levelTargetsMediator.Data = targetVO;
            _levelTargetsMediator.Mediate(target);
            Target.SetHead(null);
            UpdateHead();
        }

        private void UpdateHead()
        {
            // The close button appears only after the initial-flow levels are completed.
            Target.SetCloseButtonActive(_initialFlowManager.IsCompletedInitialFlowLevels);
            Target.SetLivesText(_livesManager.LivesCount.ToString(), _livesManager.IsUnlimitedLives);
        }
        
        private void OnPlayClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            // During the Powerups tutorial a tap only plays the sound.
            if (_mapTutorialManager.GetCurrentTutorial() == TutorialIDS.Powerups)
            {
                return;
            }

            // With no lives and no unlimited lives, MORE_LIVES opens instead. It receives this
            // window's data, sequence and id so it can come back here.
            if (_livesManager.IsNoLives && !_livesManager.IsUnlimitedLives)
            {
                agg.ForceOpen(WindowId.MORE_LIVES,
                    new global::Traveling.UI.Windows.MoreLivesWindowData() { Sequence = Data?.Sequence, CallerWindowData = Data, CallerWindowId = WindowId.LEVEL_START});
                return;
            }
            
            _tutorialAnalyticsManager.TryReportPopUpTutorialState(AnalyticsTutorialState.PopUpTypeTutorial.LevelStart);
            
            if (Data != null)
            {
                Data.RaiseOnSequenceCompleted();
            }

            // Unsubscribing before the match starts means a second tap cannot start it again.
            Target.PlayClickedSignal -= OnPlayClick;
            _match2Manager.Start(WindowId.LEVEL_START);
        }
        
        private void FooterLoadComplete(PrefabResult result = null)
        {
            // The footer shows from player level 2 up and is hidden at level 1, but its mediator
            // is still created.
            if (_playerManager.Level >= 2)
            {
                Target.Footer.gameObject.SetActive(true);
            }
            else
            {
                Target.Footer.gameObject.SetActive(false);
            }
            _friendsTopScoresMediator = new FriendsTopScoresMediator();
            _injector.Inject(_friendsTopScoresMediator);
            FriendsTopScoresView target = Target.Footer;

            _friendsTopScoresMediator.Mediate(target);
            Target.SetFooter(null);
        }

        /// <summary>
        /// Only a close by icon aborts the sequence; other closes, such as the buy-booster detour,
        /// leave it running.
        /// </summary>
        protected override void Close(bool byIconClick = false)
        {
            if (Data != null && byIconClick)
            {
                Data.RaiseOnSequenceAborted();
            }
            base.Close(byIconClick);
        }
    }
}
