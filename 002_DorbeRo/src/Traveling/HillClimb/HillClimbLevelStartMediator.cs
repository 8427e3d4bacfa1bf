/*
 * Mediates the hill-climb level-start window. Mediate builds one booster mediator per booster
 * view, registers the view under a UI link key, tags the window data with this window's id,
 * listens for lives changes and loads the top panel with the level goals and lives count. Pressing
 * play with no lives redirects to the more-lives window. Otherwise it completes the data's
 * sequence, counts an attempt for the current level, sends analytics and starts the game task.
 * Closing by the icon aborts the sequence, and UnMediate reverses the subscriptions and tears down
 * the child mediators.
 */
using System.Collections.Generic;
using Base.Managers;
using Tasks;
using Traveling.Enumerators;
using Traveling.UI.Windows;
using Injection;
using MVC.Unity;
using DorbeRo;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling.HillClimb.Windows;
using DorbeRo.UI.Windows;
using DorbeRo.VO;
using UnityEngine;

namespace Traveling.HillClimb
{
	public class HillClimbLevelStartMediator : BaseWindowMediator<HillClimbLevelStartWindowView, LevelStartWindowData>
	{
		[Inject] private IManageableTaskScheduler _manageableTaskScheduler;
		[Inject] private DefaultNamespace.IMatch2AnalyticsManager _match2AnalyticsManager;
		[Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
		[Inject] private IHillClimbLivesManager _hillClimbLivesManager;
		[Inject] private UILinkStorageManager _uiLinkStorageManager;
		[Inject] private ICharacterManager _characterManager;
		[Inject] private IHillClimbManager _hillClimbManager;
		[Inject] private IMatch2Bridge _match2Bridge;
		[Inject] private IInjector _injector;

		private FriendsTopScoresMediator _friendsTopScoresMediator;
		private HillClimbLevelTargetsMediator _levelTargetsMediator;
		private List<BoosterItemMediator> _boosterItemMediators;
		private List<BoosterItemVO> _boosterItemVos;
		
		/// <summary>
		/// Start delays for each booster's attract effect, staggered 0.3 apart: the bomb starts at
		/// 0.5, the color bomb (given the Compass delay) at 0.8 and the line booster at 1.1.
		/// </summary>
		private const float AttractBombStartDelay = 0.5f;
		private const float AttractCompassStartDelay = 0.8f;
		private const float AttractLineBoosterStartDelay = 1.1f;
		
		public override void Mediate(object value) {
			base.Mediate(value);
			InitializeBoosters();
			_uiLinkStorageManager.Link(UILinkKey.LevelStart_Body, Target);
			if (Data != null) {
				Data.SetWindow(WindowId.HILL_CLIMB_LEVEL_START);
			}
			_hillClimbLivesManager.OnChange += UpdateHead;
			Target.CloseClickedSignal += CloseByIconClick;
			Target.ClickedSignal += OnPlayClick;

			_loadPrefabHelpManager.LoadPrefab("TOPPANEL - HILLCLIMB WINDOWNAME", HeadLoadComplete);
		}

		public override void ShowStart() {
			base.ShowStart();
			SpawnCharacter();
		}

		private void InitializeBoosters() {
			_boosterItemMediators = new List<BoosterItemMediator>();
			_boosterItemVos = new List<BoosterItemVO>()
			{
                new BoosterItemVO(GeneralItemId.LineBooster, BoosterBuyClick, AttractLineBoosterStartDelay),
				new BoosterItemVO(GeneralItemId.BombBooster, BoosterBuyClick, AttractBombStartDelay),
				new BoosterItemVO(GeneralItemId.ColorBombBooster, BoosterBuyClick, AttractCompassStartDelay)
			};
			
			// VO i is paired with the view at index i, so BoosterItemViews must hold at least
			// three entries in the order line, bomb, color bomb. Each mediator is injected before
			// Mediate so its dependencies are present when it binds.
			for (var i = 0; i < _boosterItemVos.Count; i++) {
				var boosterItemMediator = new BoosterItemMediator() {
					Data = _boosterItemVos[i]
				};
				_injector.Inject(boosterItemMediator);
				var boosterItemView = Target.BoosterItemViews[i];
				boosterItemMediator.Mediate(boosterItemView);
				_boosterItemMediators.Add(boosterItemMediator);
			}
		}

		private void SpawnCharacter() {
			_characterManager.Spawn(new UnityEngine.Vector2(0f, -380f), Target.CharacterContainer);
			_characterManager.PlayAnimation(CharacterAnimationType.LevelStart);
		}

		private void HeadLoadComplete(PrefabResult result) {
			// Unlike the quit window, each target shows its full TargetGoal and none is marked
			// done.
			var vo = new LevelTargetsVO();
			foreach (var item in _match2Bridge.GoalsLevel) {
				var targetElementData = new TargetElementDataVO() {
					IsDone = false,
					GoalVO = item
				};

				targetElementData.IsDone = false;
				targetElementData.DisplayCount = item.TargetGoal;
				vo.Targets.Add(targetElementData);
			}

			vo.Level = _match2Bridge.Match2SelectedIndex + DorbeRo.Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL;
			
			_levelTargetsMediator = _loadPrefabHelpManager.InitView<HillClimbLevelTargetsMediator, HillClimbLevelTargetsView, LevelTargetsVO>(result, Target.AddHead,
				Target.SetHead, vo);
			UpdateHead();
		}
		
		private void UpdateHead(){
			Target.SetLivesText(_hillClimbLivesManager.LivesCount.ToString());
		}

		private void FooterLoadComplete(PrefabResult result) {
			_friendsTopScoresMediator = _loadPrefabHelpManager.InitView<FriendsTopScoresMediator, FriendsTopScoresView>(result, Target.AddFooter);
		}

		/// <summary>
		/// Closes this window before opening the buy window, handing over this window's id and its
		/// current data.
		/// </summary>
		private void BoosterBuyClick(GeneralItemId item) {
			CloseByIconClick();
			agg.Open(WindowId.BUY_BOOSTER,  new BuyBoosterWindowData(item, WindowId.HILL_CLIMB_LEVEL_START, Data));
		}
		
		private void OnPlayClick() {
			// With no lives, play is diverted to the more-lives window carrying the current
			// sequence, and no attempt, analytics or game start happens.
			if (_hillClimbLivesManager.IsNoLives) {
				agg.ForceOpen(WindowId.MORE_HILL_CLIMB_LIVES, new MoreLivesWindowData() {
					Sequence = Data?.Sequence
				}, false);
				return;
			}
			
			Data?.RaiseOnSequenceCompleted();
			// The attempt counter is indexed by the manager's current level and is raised before
			// the game task runs.
			_hillClimbManager.LevelsAttempts[_hillClimbManager.Level]++;
			_match2AnalyticsManager.SendLevelStartedAnalytics();
			_manageableTaskScheduler.ExecuteImmediately(new StartRegularGameTask(_injector, WindowId.HILL_CLIMB_LEVEL_START));
		}

		public override void HideEnd() {
			_characterManager.Despawn();
			base.HideEnd();
		}

		public override void UnMediate() {
			_hillClimbLivesManager.OnChange -= UpdateHead;
			Target.CloseClickedSignal -= CloseByIconClick;
			Target.ClickedSignal -= OnPlayClick;
			_uiLinkStorageManager.Unlink(UILinkKey.LevelStart_Body);
			foreach (var boosterItemMediator in _boosterItemMediators) {
				boosterItemMediator.UnMediate();
			}
			// The targets mediator is null if the head never loaded, and the friends mediator is
			// set only by FooterLoadComplete, hence the null checks.
			if (_levelTargetsMediator != null) {
				_levelTargetsMediator.UnMediate();
			}
			if (_friendsTopScoresMediator != null) {
				_friendsTopScoresMediator.UnMediate();
			}
			
			base.UnMediate();
		}

		/// <summary>
		/// Only icon-driven closes abort the sequence; a plain Close leaves it untouched.
		/// </summary>
		protected override void Close(bool byIconClick = false) {
			if (Data != null && byIconClick) {
				Data.RaiseOnSequenceAborted();
			}
			base.Close(byIconClick);
		}
	}
}
