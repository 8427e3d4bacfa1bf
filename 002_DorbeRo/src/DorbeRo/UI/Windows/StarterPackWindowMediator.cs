/*
 * Shows the current promotional pack. On mediate it copies the pack's price, discount and item
 * quantities into the view, and while the window is shown it refreshes a countdown every second. A
 * buy click hands the pack and the sequence data to the promo pack manager and then closes the
 * window. Closing by icon click aborts the window sequence; closing after a buy does not.
 */
using System;
using Base.Managers;
using Injection;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.UI.Windows
{
    public class StarterPackWindowMediator : BaseWindowMediatorLight<StarterPackWindowView, StarterPackWindowData>
    {
        [Inject] private ISoundManager _soundManager;
        [Inject] private IPromoPackManager _promoPackManager;
        [Inject] private ICharacterManager _characterManager;
        [Inject] private PurchasingManager _purchasingManager;
        [Inject] private ITBLocalizationManager _localize;
        [Inject] private global::Managers.ITimer _timer;
        
        private BankProductItem _pack;

        public override void OnMediate()
        {
            {
                if (Data != null)
                {
                    Data.SetWindow(WindowId.STARTER_PACK);
                }

                // The pack is read once here and kept; the timer and the buy handler use this copy
                // even if the manager's pack changes later.
                _pack = _promoPackManager.Pack;
                if (_pack == null)
                {
                    // With no pack, no text is filled in. OnSecondTick then keeps the timer
                    // hidden.
                    return;
                }
                
                Target.ButtonPrice = _pack.LocalizePrice;
                Target.Title = _localize.Localize("SpecialOffer", LocalesCategory.Bank);
                // The Rocket quantity string is written to all three stuff labels.
                Target.StaffCount = _pack.QuantityToString(BankProductItem.EStuffType.Rocket);
                Target.ShowDiscount = _pack.HasDiscount;
                Target.Discount = _pack.DiscountToString;
                Target.Coins = _pack.QuantityToString(BankProductItem.EStuffType.Coins);
                Target.LifeTime = _pack.QuantityToString(BankProductItem.EStuffType.EndlessLife);
            }
        }

        public override void ShowStart()
        {
            base.ShowStart();
            _characterManager.Spawn(new Vector3(0, -170, 0), Target.CharacterContainer, -0.65f);
            _characterManager.PlayAnimation(CharacterAnimationType.Idle2_promo);
            Target.BuyButtonClickSignal += OnClickBuy;
            _timer.ONE_SECOND_TICK += OnSecondTick;
            OnSecondTick();
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _characterManager.Despawn();
            Target.BuyButtonClickSignal -= OnClickBuy;
            _timer.ONE_SECOND_TICK -= OnSecondTick;
            // Runs last, after the character is despawned and both handlers are removed.
            _promoPackManager.OnChangeState();
        }
        
        private void OnSecondTick()
        {
            // The timer shows only while the manager still offers the same pack this window opened
            // with; a null or replaced pack hides it, but the text is still refreshed.
            Target.ShowTimer = _pack != null && _pack.Equals(_promoPackManager.Pack);
            // Remaining time is the expiry stamp minus the current UTC time converted to the same
            // timestamp form.
            Target.TimerText =
                TimeHelper.FormatTimer(_promoPackManager.ExpireTimeStamp -
                                       DateOptions.ConvertToTimestamp(TimeHelper.UtcNow()));
        }

        protected override void Close(bool byIconClick = false)
        {
            // Data is read before base.Close runs; the abort below is raised only for an
            // icon-click close with data present.
            var tmp = Data;
            base.Close(byIconClick);

            if (tmp == null || !byIconClick)
            {
                return;
            }
            tmp.RaiseOnSequenceAborted();
        }

        public override void BackgroundClick()
        {
        }

        private void OnClickBuy()
        {
            _soundManager.Play(AudioNames.TapButtonSound, 1f, false);
            
            SequenceWindowData data = null;
            if (Data != null)
            {
                data = Data;
            }
            
            if (_pack != null)
            {
                _promoPackManager.BuyPromo(_pack, data);
            }

            // Close is called with byIconClick false, so a buy never raises the sequence abort.
            Close();
        }
    }
}
