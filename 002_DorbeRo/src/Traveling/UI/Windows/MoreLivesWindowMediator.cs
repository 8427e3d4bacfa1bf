using Base.Managers;
using Injection;
using Localization;
using Managers;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils.Time;

namespace Traveling.UI.Windows
{
	/// <summary>
	/// Mediator for the window that opens when a level is to start with no lives: it shows the lives
	/// and the time to the next free one, refills them for coins, and once there are lives its play
	/// button goes back to the window that opened it.
	/// </summary>
	public class MoreLivesWindowMediator : BaseWindowMediator<MoreLivesWindowView, MoreLivesWindowData>
	{
		[Inject] private ILivesManager _livesManager;
		[Inject] private ICoinsShopManager _coinsShopManager;
		[Inject] private ISoundManager _soundManager;
		[Inject] private ICharacterManager _characterManager;
		[Inject] private ITimer _timer;

		public override void Mediate(object value) {
			base.Mediate(value);
			Target.RefillClickedSignal += OnRefillClick;
			Target.PlayClickedSignal += OnPlayClick;
			Target.CLOSE_BUTTON_CLICK += CloseByIconClick;
			_livesManager.OnChange += UpdateView;
			_timer.ONE_SECOND_TICK += UpdateTimer;
		}

		public override void ShowStart() {
			base.ShowStart();
			UpdateView();
			_characterManager.Spawn(new Vector2(0f, -380f), Target.CharacterContainer, 1);
			_characterManager.PlayAnimation(CharacterAnimationType.Idle);
		}

		public override void HideEnd() {
			base.HideEnd();
			_characterManager.Despawn();
		}

		protected override void UpdateLocales() {
			Target.TitleLabel = LocalizationManager.Localize(Locales.NoMoreLivesPopUpTitle);
			Target.FreeLifeInText = LocalizationManager.Localize(Locales.NoMoreLivesPopUpFreeLife);
			Target.FullText = LocalizationManager.Localize(Locales.NoMoreLivesPopUpFullText);
			Target.RefillText = LocalizationManager.Localize(Locales.NoMoreLivesPopUpRefill);
			Target.PlayText = LocalizationManager.Localize("Play");
			Target.PriceText = _coinsShopManager.GetItemPrice(GeneralItemId.FillLives).ToString();
			// The view shows the text set last: the timer when lives are not full.
			UpdateTimer();
		}

		private void UpdateView() {
			Target.LivesCount = _livesManager.LivesCount.ToString();
			if (_livesManager.IsFullLives) {
				Target.FullText = LocalizationManager.Localize(Locales.NoMoreLivesPopUpFullText);
			}
			Target.RefillButtonEnabled = !_livesManager.IsFullLives;
			Target.PlayButtonEnabled = !_livesManager.IsNoLives;
			UpdateTimer();
		}

		private void UpdateTimer() {
			if (_livesManager.IsFullLives) {
				return;
			}
			Target.TimerText = _livesManager.GetReceiveNewLifeTimeLeft().ToTimeString();
		}

		/// <summary>
		/// Goes back to the window that opened this one, with its data, and closes this one.
		/// </summary>
		private void OnPlayClick() {
			_soundManager.Play(AudioNames.TapButtonSound);
			if (Data != null && Data.CallerWindowId != WindowId.UNDEFINED) {
				agg.Open(Data.CallerWindowId, Data.CallerWindowData);
			}
			Close();
		}

		/// <summary>
		/// Refills the lives for coins; without enough coins the bank opens.
		/// </summary>
		private void OnRefillClick() {
			_soundManager.Play(AudioNames.TapButtonSound);
			if (_coinsShopManager.TryBuyItem(GeneralItemId.FillLives)) {
				UpdateView();
				return;
			}
			agg.Open(WindowId.BANK);
		}

		public override void UnMediate() {
			base.UnMediate();
			Target.RefillClickedSignal -= OnRefillClick;
			Target.PlayClickedSignal -= OnPlayClick;
			Target.CLOSE_BUTTON_CLICK -= CloseByIconClick;
			_livesManager.OnChange -= UpdateView;
			_timer.ONE_SECOND_TICK -= UpdateTimer;
		}
	}
}
