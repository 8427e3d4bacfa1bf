/*
 * Mediates the hill-climb level-complete window. Mediate hooks the continue button to closing and
 * loads a decor prefab into the view's decor container. Each ShowStart plays the completion sound,
 * reports the win to the hill-climb manager and spawns the character with its win animation. After
 * the window finishes hiding, HideEnd switches to the hill-climb map and despawns the character.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using Traveling.UI.Windows;

namespace Traveling.HillClimb
{
	public class HillClimbLevelCompleteWindowMediator : BaseWindowMediator<HillClimbLevelCompleteWindowView, WindowData>
	{
		[Inject] private ITBLocalizationManager _tbLocalizationManager;
		[Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
		[Inject] private IHillClimbManager _hillClimbManager;
		[Inject] private ICharacterManager _characterManager;
		[Inject] private ISoundManager _soundManager;

		private FriendsTopScoresMediator _friendsTopScoresMediator;

		public override void Mediate(object value) {
			base.Mediate(value);
			Target.OnContinueClick += CloseByIconClick;
			_loadPrefabHelpManager.LoadPrefab("IMAGE - HILLCLIMBDECOR", HillClimbDecorLoaded);
		}

		public override void ShowStart() {
			base.ShowStart();
			// ReportWin runs on every ShowStart, so showing this window again reports the win
			// again.
			_soundManager.Play(AudioNames.LevelCompleteSound, 0.5f);
			_hillClimbManager.ReportWin();
			SpawnCharacter();
		}

		private void FooterLoadComplete(PrefabResult result) {
			_friendsTopScoresMediator = _loadPrefabHelpManager.InitView<FriendsTopScoresMediator, FriendsTopScoresView>(result, Target.AddFooter);
		}

		private void HillClimbDecorLoaded(PrefabResult result) {
			var go = result.Instantiate();
			// Parenting with worldPositionStays false keeps the decor's local transform values, so
			// it follows the container's layout.
			go.transform.SetParent(Target.DecorContainer, false);
		}

		public override void HideEnd() {
			base.HideEnd();
			_hillClimbManager.SwitchToHillClimbMap();
			_characterManager.Despawn();
		}

		protected override void UpdateLocales() {
			Target.ContinueButtonText = _tbLocalizationManager.Localize("Next");
		}

		private void SpawnCharacter() {
			_characterManager.Spawn(new UnityEngine.Vector2(0f, -380f), Target.CharacterContainer);
			_characterManager.PlayAnimation(CharacterAnimationType.LevelWin);
		}

		public override void UnMediate() {
			Target.OnContinueClick -= CloseByIconClick;
			base.UnMediate();
		}
	}
}
