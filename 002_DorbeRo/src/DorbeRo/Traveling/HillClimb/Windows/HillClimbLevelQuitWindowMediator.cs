/*
 * Drives the hill-climb quit-confirmation window. Mediate wires the view's close, play and quit
 * signals and loads two prefabs: a top panel with level targets and lives, and a body with the
 * spawned character. Play just closes the window. Quit, when the base TryQuit allows it, first
 * shows a loading screen and only after that task completes closes the window and reports the
 * level lost with a Quit result. HideEnd despawns the character after hiding finishes.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using Tasks;
using Traveling.Enumerators;
using Traveling.HillClimb;
using DorbeRo.Enums;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.VO;
using Match2.Managers;
using UnityEngine;

namespace DorbeRo.Traveling.HillClimb.Windows
{
	public class HillClimbLevelQuitWindowMediator : LoseWarningBaseWindowMediator<HillClimbLevelQuitWindowView, WindowData>
	{
		[Inject] private IManageableTaskScheduler _manageableTaskScheduler;
		[Inject] private ITBLocalizationManager _tbLocalizationManager;
		[Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
		[Inject] private IHillClimbLivesManager _hillClimbLivesManager;
		[Inject] private ICharacterManager _characterManager;
		[Inject] private Match2Manager _match2Manager;
		[Inject] private ISoundManager _soundManager;
		[Inject] private IMatch2Bridge _match2Bridge;
		[Inject] private IHintManager _hintManager;
		[Inject] private IInjector _injector;
		
		/// <summary>
		/// Set only once the head prefab has loaded and stays null otherwise, which is why
		/// UnMediate checks it.
		/// </summary>
		private HillClimbLevelTargetsMediator _levelTargetsMediator;
		
		public override void Mediate(object value) {
			base.Mediate(value);
			Target.CloseClickedSignal += CloseByIconClick;
			Target.PlayClickedSignal += OnPlayClick;
			Target.QuitClickedSignal += OnQuitClick;
			_loadPrefabHelpManager.LoadPrefab("TOPPANEL - HILLCLIMB WINDOWNAME", HeadLoadComplete);
			_loadPrefabHelpManager.LoadPrefab("LEVELQUIT - POPUP", BodyLoadComplete);
		}
		
		/// <summary>
		/// Targets come from the remaining goal counts: a goal with CountGoal 0 or less is marked
		/// done, so goals with 3 and 0 left show one open target and one finished one.
		/// </summary>
		private void HeadLoadComplete(PrefabResult result) {
			// The visible level number is the bridge's selected index shifted by a shared
			// constant.
			var vo = new LevelTargetsVO() {
				Level = _match2Bridge.Match2SelectedIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL
			};
			
			foreach (var item in _match2Bridge.GoalsLevel) {
				var targetElementData = new TargetElementDataVO() {
					IsDone = false,
					GoalVO = item
				};

				targetElementData.IsDone = item.CountGoal <= 0;
				targetElementData.DisplayCount = item.CountGoal;
				vo.Targets.Add(targetElementData);
			}
			
			_levelTargetsMediator = _loadPrefabHelpManager.InitView<HillClimbLevelTargetsMediator, HillClimbLevelTargetsView, LevelTargetsVO>(result, Target.AddHead,
				Target.SetHead, vo);
			UpdateHead();
		}
		
		private void UpdateHead(){
			Target.SetLivesText(_hillClimbLivesManager.LivesCount.ToString());
			UpdateLocales();
		}

		/// <summary>
		/// The character is spawned only after the body exists, 380 units below the container's
		/// origin, and locales are applied again so the newly added body gets its texts.
		/// </summary>
		private void BodyLoadComplete(PrefabResult result) {
			_loadPrefabHelpManager.InitView<LevelQuitBodyView>(result, Target.AddBody, Target.SetBody);
			_characterManager.Spawn(new Vector3(0f, -380f, 0f), Target.GetCharacterContainer());
			_characterManager.PlayAnimation(CharacterAnimationType.Idle);
			UpdateLocales();
		}

		private void OnPlayClick() {
			CloseByIconClick();
		}

		/// <summary>
		/// TryQuit comes from the base class; when it refuses, no sound plays and no loading
		/// starts.
		/// </summary>
		private void OnQuitClick() {
			if (!TryQuit()) {
				return;
			}
			_soundManager.Play(AudioNames.TapButtonSound);
			
			var task = new ShowLoadingAsyncTask(_injector);
			task.Complete += OnShowLoadingDoneCallback;
			_manageableTaskScheduler.ExecuteImmediately(task);
		}

		/// <summary>
		/// Runs once the loading screen is up, so the window closes and the loss is reported behind
		/// it; the handler removes itself from the task first.
		/// </summary>
		private void OnShowLoadingDoneCallback(ITask task) {
			task.Complete -= OnShowLoadingDoneCallback;
			Close();
			_match2Manager.LoseLevel(LevelEndResult.Quit, false, false);
		}
		
		protected override void UpdateLocales() {
			Target.SetQuitText(_tbLocalizationManager.Localize("LevelExitPopUpButtonQuit"));
			Target.SetPlayText(_tbLocalizationManager.Localize("LevelExitPopUpButtonPlayOn"));
			Target.SetBodyText(_tbLocalizationManager.Localize("LevelExitPopUpMessage"));
		}

		public override void UnMediate() {
			base.UnMediate();
			_hintManager.HideNotification();
			Target.CloseClickedSignal -= CloseByIconClick;
			Target.PlayClickedSignal -= OnPlayClick;
			Target.QuitClickedSignal -= OnQuitClick;
			if (_levelTargetsMediator != null) {
				_levelTargetsMediator.UnMediate();
			}
		}

		public override void HideEnd() {
			base.HideEnd();
			_characterManager.Despawn();
		}
	}
}
