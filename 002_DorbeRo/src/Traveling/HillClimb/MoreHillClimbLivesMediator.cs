/*
 * Mediates the more-hill-climb-lives window, which shows the current lives count, a countdown to
 * the next free life, and either a play or a refill button depending on whether lives are full.
 * The lives manager's OnChange updates the count and buttons, and OnTimerChange updates the
 * countdown. ShowStart refreshes all three before spawning the idle character. Refill tries to buy
 * lives with coins and, if that fails, opens the bank and closes this window. Play opens the
 * level-start window.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils.Time;
using Traveling.UI.Windows;
using UnityEngine;

namespace Traveling.HillClimb
{
	public class MoreHillClimbLivesMediator : BaseWindowMediator<MoreHillClimbLivesView, WindowData>
	{
		[Inject] private IHillClimbLivesManager _hillClimbLivesManager;
		[Inject] private ITBLocalizationManager _tbLocalizationManager;
		[Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
		[Inject] private IHillClimbManager _hillClimbManager;
		[Inject] private IWindowsManager _windowsManager;
		[Inject] private ICoinsShopManager _coinsShopManager;
		[Inject] private ISoundManager _soundManager;
		[Inject] private ICharacterManager _characterManager;
		
		public override void Mediate(object value) {
			base.Mediate(value);
			_loadPrefabHelpManager.LoadPrefab("IMAGE - HILLCLIMBLIVESBIGICON", SetLivesIcon);
			Target.RefillClickedSignal += OnRefillClick;
			Target.PlayClickedSignal += OnPlayClick;
			Target.CLOSE_BUTTON_CLICK += CloseByIconClick;
			_hillClimbLivesManager.OnChange += UpdateLivesData;
			_hillClimbLivesManager.OnChange += UpdateButtonsState;
			_hillClimbLivesManager.OnTimerChange += UpdateTimer;
		}

		public override void ShowStart() {
			base.ShowStart();
			UpdateView();
			SpawnCharacter();
		}

		public override void HideEnd() {
			base.HideEnd();
			_characterManager.Despawn();
		}

		private void UpdateView(){
			UpdateButtonsState();
			UpdateLivesData();
			UpdateTimer();
		}
		
		/// <summary>
		/// FullText is set after FreeLifeInText, and its setter switches the description to the
		/// full-lives layout, so whichever of these setters or TimerText runs last decides which
		/// description shows.
		/// </summary>
		protected override void UpdateLocales() {
			Target.FreeLifeInText = _tbLocalizationManager.Localize("HillClimbFreeLivesIn", LocalesCategory.GameEvents);
			Target.TitleLabel = _tbLocalizationManager.Localize("HillClimbMoreLivesTitle", LocalesCategory.GameEvents);
			Target.RefillText = _tbLocalizationManager.Localize("HillClimbRefillLives", LocalesCategory.GameEvents);
			Target.FullText = _tbLocalizationManager.Localize("NoMoreLivesPopUpFullText", LocalesCategory.Default);
			Target.PlayText = _tbLocalizationManager.Localize("Play");
			Target.PriceText = _coinsShopManager.GetItemPrice(GeneralItemId.HillClimbLives).ToString();
		}
		
		/// <summary>
		/// With full lives, refill hides and play shows only while the hill-climb reward has not
		/// been received, so with full lives and the reward received neither button is visible.
		/// Otherwise refill shows and play hides.
		/// </summary>
		private void UpdateButtonsState(){
			if (_hillClimbLivesManager.IsFullLives()) {
				Target.PlayButtonEnabled = !_hillClimbManager.IsRewardReceived;
				Target.RefillButtonEnabled = false;
			}
			else {
				Target.PlayButtonEnabled = false;
				Target.RefillButtonEnabled = true;
			}
		}
		
		private void UpdateLivesData(){
			Target.LivesCount = _hillClimbLivesManager.LivesCount.ToString();
		}
		
		/// <summary>
		/// With full lives the timer text is left unchanged; the view's TimerText setter also
		/// switches the description back to the countdown layout.
		/// </summary>
		private void UpdateTimer(){
			if (_hillClimbLivesManager.IsFullLives()) {
				return;
			}
			Target.TimerText = _hillClimbLivesManager.ReceiveNewLifeTimeLeft.ToTimeString();
		}
		
		private void OnPlayClick() {
			_windowsManager.Open(WindowId.HILL_CLIMB_LEVEL_START);
			CloseByIconClick();
		}

		private void OnRefillClick() {
			_soundManager.Play(AudioNames.TapButtonSound);
			// After a successful purchase only the texts, including the price, are refreshed here,
			// and the window stays open.
			if (_coinsShopManager.TryBuyItem(GeneralItemId.HillClimbLives)) {
				UpdateLocales();
				return;
			}
			_windowsManager.Open(WindowId.BANK, new BankWindowData(GeneralItemId.HillClimbLives ,WindowId.MORE_HILL_CLIMB_LIVES, WindowId.MORE_HILL_CLIMB_LIVES,
				null, null, Locations.NoMoreHillClimbLives));
			Close();
		}

		private void SpawnCharacter() {
			_characterManager.Spawn(new UnityEngine.Vector2(0f, -380f), Target.CharacterContainer);
			_characterManager.PlayAnimation(CharacterAnimationType.Idle);
		}
		
		/// <summary>
		/// The count label lives inside the icon prefab, so the count is pushed again once the icon
		/// exists.
		/// </summary>
		private void SetLivesIcon(PrefabResult prefab){
			Target.SetLivesIcon(prefab);
			UpdateLivesData();
		}
		
		public override void UnMediate() {
			base.UnMediate();
			Target.RefillClickedSignal -= OnRefillClick;
			Target.PlayClickedSignal -= OnPlayClick;
			Target.CLOSE_BUTTON_CLICK -= CloseByIconClick;
			_hillClimbLivesManager.OnChange -= UpdateLivesData;
			_hillClimbLivesManager.OnChange -= UpdateButtonsState;
			_hillClimbLivesManager.OnTimerChange -= UpdateTimer;
		}
	}
}
