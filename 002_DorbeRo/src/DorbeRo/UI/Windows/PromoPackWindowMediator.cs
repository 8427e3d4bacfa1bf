/*
 * Fills the promo pack window from the pack currently offered by the promo pack manager and drives
 * it while visible. OnMediate copies the pack's title, price, quantities, discount and colour into
 * the view. ShowStart spawns the character, hooks the buy button and adds a once-per-second timer
 * refresh; HideEnd undoes those three and notifies the promo manager of the state change. Buying
 * hands the pack and the sequence data to the manager, then closes the window.
 */
using Base.Managers;
using Injection;
using Impl.Utils.Time;
using Managers;
using Traveling;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.ContainerScripts.Helpers;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.UI.Windows
{
	public class PromoPackWindowMediator : BaseWindowMediatorLight<PromoPackWindowView, PromoPackWindowData>
	{
		[Inject] private ISoundManager _soundManager;
		[Inject] private IPromoPackManager _promoPackManager;
		[Inject] private ICharacterManager _characterManager;
		[Inject] private PurchasingManager _purchasingManager;
		[Inject] private ITBLocalizationManager _localize;
		[Inject] private ITimer _timer;

		
		
		private BankProductItem _pack;
		
		public override void OnMediate()
		{
			if (Data != null)
				Data.SetWindow(WindowId.PROMO_PACK);
			
			_pack = _promoPackManager.Pack;
			// With no current pack, the view fields stay unset and UpdateTimer is not called from
			// here.
			if (_pack == null)
				return;

			Target.Title         = _localize.Localize(_pack.Title, LocalesCategory.Bank);
			Target.ButtonPrice   = _pack.LocalizePrice;
			Target.StaffCount    = _pack.QuantityToString(BankProductItem.EStuffType.Rocket);
			Target.ShowDiscount  = _pack.HasDiscount;
			Target.Discount      = _pack.DiscountToString;
			Target.Coins         = _pack.QuantityToString(BankProductItem.EStuffType.Coins);
			Target.LifeTime      = _pack.QuantityToString(BankProductItem.EStuffType.EndlessLife);
			Target.RoofColor     = _pack.Color;
			UpdateTimer();
		}

		private void UpdateTimer()
		{
			Target.ShowTimer = _pack != null;
			// Remaining time is the expiry timestamp minus the current UTC timestamp; for example,
			// an expiry 3600 ahead of now passes 3600 to FormatTimer.
			Target.TimerValue    = TimeHelper.FormatTimer(_promoPackManager.ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp());
		}

		private void OnSecondTick()
		{
			UpdateTimer();
		}

		public override void ShowStart()
		{
			base.ShowStart();
			
			_characterManager.Spawn(new Vector3(0, -170, 0), Target.CharacterContainer, -.65f);
			_characterManager.PlayAnimation(CharacterAnimationType.Idle2_promo);
			Target.BuyButtonClickSignal += OnClickBuy;
			_timer.ONE_SECOND_TICK += OnSecondTick;
			
		}

		public override void HideEnd()
		{
			base.HideEnd();
			
			_characterManager.Despawn();
			Target.BuyButtonClickSignal -= OnClickBuy;
			_timer.ONE_SECOND_TICK -= OnSecondTick;
			_promoPackManager.OnChangeState();
		}

		protected override void Close(bool byIconClick = false)
		{
			// Only a close from the close icon counts as aborting the window sequence; the buy
			// path calls Close() with the default false and raises no abort.
			if (Data != null && byIconClick)
			{
				Data.RaiseOnSequenceAborted();
			}
			
			base.Close(byIconClick);
		}
		
		public override void BackgroundClick()
		{
			//	ничего не делаем, тк окно нельзя закрыть кликом по фону
		}
		
		private void OnClickBuy()
		{
			_soundManager.Play(AudioNames.TapButtonSound);
			
			SequenceWindowData data = null;
			if (Data != null)
				data = Data;
			
			// Data may be null here, in which case BuyPromo receives no sequence data.
			if(_pack != null)
				_promoPackManager.BuyPromo(_pack, data);
			
			Close();
		}
	}
}
