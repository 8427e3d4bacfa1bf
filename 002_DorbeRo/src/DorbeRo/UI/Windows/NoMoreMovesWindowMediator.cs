/*
 * Drives the out-of-moves popup shown during a level. On mediation it logs an analytics event,
 * subscribes to view and locale signals, and requests the head and body prefabs. Their load
 * callbacks fill the view later, in either order. The head is a level-targets panel (a regular or
 * a hill-climb variant), and the body holds the buy offer and a spawned character. Buying tries to
 * spend coins on the moves item and falls back to the bank window. Closing or backing out loses
 * the level, but only once TryQuit allows it.
 */
using DefaultNamespace;
using Injection;
using MVC.Mediator;
using MVC.Unity;
using Traveling.HillClimb;
using UnityEngine;
using DorbeRo;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling.HillClimb.Windows;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    public class NoMoreMovesWindowMediator : LoseWarningBaseWindowMediator<NoMoreMovesWindowView, Base.Managers.WindowData>
    {
        [Inject]
        private IMatch2AnalyticsManager _match2AnalyticsManager;

        [Inject]
        private IHillClimbLivesManager _hillClimbLivesManager;

        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;

        [Inject]
        private IHillClimbManager _hillClimbManager;

        [Inject]
        private ICharacterManager _characterManager;

        [Inject]
        private ICoinsShopManager _coinsShopManager;

        [Inject]
        private IAnalyticManager _analyticManager;

        [Inject]
        private ILivesManager _livesManager;

        [Inject]
        private IMatch2Bridge _match2Bridge;

        [Inject]
        private ISoundManager _soundManager;
        
        [Inject]
        private global::Match2.Managers.Match2Manager _match2Manager;

        /// <summary>
        /// Mediator of the loaded head panel. It stays null until HeadLoadComplete runs, which is
        /// why UnMediate checks it.
        /// </summary>
        private IMediator _levelTargetsMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            _tbLocalizationManager.OnChange += UpdateLocales;
            Target.CloseClickedSignal += CloseClick;
            Target.BuyClickedSignal += OnBuyClick;
            // Hill-climb games log a different open event and load a different head prefab. Both
            // requests report to HeadLoadComplete, which branches on the same flag to pick the
            // matching mediator type.
            if (_hillClimbManager.IsHillClimbGame)
            {
                _analyticManager.HCOutOfMovesWindowOpen();
                _loadPrefabHelpManager.LoadPrefab("TOPPANEL - HILLCLIMB WINDOWNAME", HeadLoadComplete, PrefabPriority.Normal);
            }
            else
            {
                _analyticManager.OutOfMovesPopUpOpen();
                _loadPrefabHelpManager.LoadPrefab("TOPPANEL - WINDOWNAME", HeadLoadComplete, PrefabPriority.Normal);
            }

            // The body loads independently of the head, so the two callbacks can complete in any
            // order. The view's setters skip parts not yet assigned.
            _loadPrefabHelpManager.LoadPrefab("NOMOREMOVES - BODY", BodyLoadComplete, PrefabPriority.Normal);
        }

        public override void ShowStart()
        {
            base.ShowStart();
            // Counts each display of this popup in the analytics manager's sequence counter.
            _match2AnalyticsManager.NoMoreLivesShowForLevelSequence += 1;
            _soundManager.Play(AudioNames.NoMoreMovesSound);
        }

        public override void HideEnd()
        {
            base.HideEnd();
            // Pairs with the spawn in BodyLoadComplete, so the character is removed once the hide
            // animation ends.
            _characterManager.Despawn();
        }

        private void HeadLoadComplete(PrefabResult result)
        {
            // Level adds a fixed offset to the selected index to get the number shown to the
            // player.
            var levelTargetsVo = new LevelTargetsVO
            {
                Level = _match2Bridge.Match2SelectedIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL
            };
            foreach (var goalsLevel in _match2Bridge.GoalsLevel)
            {
                // A goal whose count is zero or less is marked done. Its count is displayed as is.
                TargetElementDataVO elementData = new TargetElementDataVO
                {
                    IsDone = goalsLevel.CountGoal <= 0,
                    GoalVO = goalsLevel,
                    DisplayCount = goalsLevel.CountGoal
                };
                levelTargetsVo.Targets.Add(elementData);
            }

            if (_hillClimbManager.IsHillClimbGame)
            {
                _levelTargetsMediator = _loadPrefabHelpManager
                    .InitView<HillClimbLevelTargetsMediator, HillClimbLevelTargetsView, LevelTargetsVO>(result,
                        Target.AddHead, Target.SetHead, levelTargetsVo);
            }
            else
            {
                _levelTargetsMediator = _loadPrefabHelpManager
                    .InitView<LevelTargetsMediator, LevelTargetsView, LevelTargetsVO>(result, Target.AddHead, Target.SetHead,
                        levelTargetsVo);
            }

            // Runs after the head view is set, so the lives text reaches whichever head was
            // created.
            UpdateHead();
        }

        private void BodyLoadComplete(PrefabResult result)
        {
            _loadPrefabHelpManager.InitView<NoMoreMovesBodyView>(result, Target.AddBody, Target.SetBody);
            // The container comes from the body view, so this must run after that view has been
            // assigned.
            _characterManager.Spawn(new Vector3(0, -380, 0), Target.GetCharacterContainer(),0.95f);
            _characterManager.PlayAnimation(CharacterAnimationType.LevelPrelose);
            // Called here as well as on locale change, because texts set before the body loaded
            // were skipped by the view.
            UpdateLocales();
        }

        private void UpdateHead()
        {
            Target.SetCloseButtonActive(true);
            // In hill-climb games the count comes from the hill-climb lives manager, but the
            // unlimited flag is always read from the regular lives manager.
            Target.SetLivesText(
                _hillClimbManager.IsHillClimbGame ?_hillClimbLivesManager.LivesCount.ToString()  : _livesManager.LivesCount.ToString(),
                _livesManager.IsUnlimitedLives);
        }

        private void OnBuyClick()
        {
            // If the purchase fails, the bank opens with the item id, this window as the return
            // target and the current data. The popup closes in both cases.
            if (!_coinsShopManager.TryBuyItem(GeneralItemId.Steps5))
            {
                agg.Open(Base.Managers.WindowId.BANK,
                    new BankWindowData(GeneralItemId.Steps5, Base.Managers.WindowId.UNDEFINED, Base.Managers.WindowId.NO_MORE_MOVES,
                        null, Data, Locations.NoMoreMoves));
            }

            CloseByIconClick();
        }

        protected override void UpdateLocales()
        {
            base.UpdateLocales();
            Target.SetBodyText(_tbLocalizationManager.Localize("LevelPreLosePopUpMessage"));
            Target.SetMovesText("+5");
            Target.SetButtonTExt(_tbLocalizationManager.Localize("LevelExitPopUpButtonPlayOn"));
            // The price shown is the shop cost of the same item that OnBuyClick tries to buy.
            Target.SetPriceText(_coinsShopManager.GetShopItem(GeneralItemId.Steps5).cost.ToString());
        }

        private void CloseClick()
        {
            // When TryQuit refuses, the popup stays open and the level is not lost.
            if (!TryQuit())
            {
                return;
            }

            LoseLevel();
            CloseByIconClick();
        }

        public override void Back(bool byEscapeClick = false)
        {
            if (!TryQuit())
            {
                return;
            }

            LoseLevel();
            // Uses the same gate as CloseClick, then the base back handling instead of the icon
            // close.
            base.Back(byEscapeClick);
        }

        private void LoseLevel()
        {
            _match2Manager.LoseLevel(LevelEndResult.Fail);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            // Null when the head prefab never finished loading.
            if (_levelTargetsMediator != null)
            {
                _levelTargetsMediator.UnMediate();
            }

            _tbLocalizationManager.OnChange -= UpdateLocales;
            Target.CloseClickedSignal -= CloseClick;
            Target.BuyClickedSignal -= OnBuyClick;
        }
    }
}
