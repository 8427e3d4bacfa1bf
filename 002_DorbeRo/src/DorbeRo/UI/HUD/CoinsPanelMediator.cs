/*
 * Drives the coins panel of the top HUD. It shows the visible coin count, mirrors the
 * wheel-of-fortune state as free-spin, paid-spin and bonus-text flags, and opens the bank on
 * click. Wheel changes are followed from Mediate until UnMediate. Inventory changes are followed
 * only between Show and Hide. Both refresh paths end in the wheel icon update. The bank opens at
 * once when the network is up and purchasing is initialized; otherwise it opens through the
 * no-internet window's retry callback.
 */
using Base.Managers;
using Base.UI;
using Traveling.Managers.Community.Common;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using Dorbero.Managers.Purchasing;
using DorbeRo.Traveling.Services;
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.UI.Windows;
using DorbeRo.UI.WindowsBase;

namespace DorbeRo.UI.HUD
{
    public class CoinsPanelMediator : BaseHudMediator<CoinsPanelView>
    {
        [Injection.Inject] private IConfirmationWindowService _confirmationWindowService;
        [Injection.Inject] private IWheelOfFortuneManager _wheelOfFortuneManager;
        [Injection.Inject] private UILinkStorageManager _uiLinkStorageManager;
        [Injection.Inject] private PurchasingManager _purchasingManager;
        [Injection.Inject] private IInventoryManager _inventoryManager;
        [Injection.Inject] private INetworkManager _networkManager;
        [Injection.Inject] private IWindowsManager _windowsManager;
        [Injection.Inject] private ISoundManager _soundManager;
        [Injection.Inject] private IGameManager _gameManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            
            Target.ClickedSignal += OnCoinsPanelClick;
            _wheelOfFortuneManager.OnChange += UpdateWheelOfFortuneIcon;

            UpdateView();
            UpdateWheelOfFortuneIcon();
            _uiLinkStorageManager.Link(UILinkKey.BaseHudTopPanel_Coins, Target);
        }

        public override void UnMediate()
        {
            _wheelOfFortuneManager.OnChange -= UpdateWheelOfFortuneIcon;
            Target.ClickedSignal -= OnCoinsPanelClick;
            base.UnMediate();
        }

        public override void Show()
        {
            _inventoryManager.OnChange += UpdateView;
            // The panel refreshes here because inventory changes made while it was hidden were not
            // observed.
            UpdateView();
        }

        public override void Hide()
        {
            _inventoryManager.OnChange -= UpdateView;
        }

        void UpdateView()
        {
            Target.SetCoinsText(_inventoryManager.VisibleCoins.ToString());
            // The wheel icon is therefore refreshed on every inventory change as well as on wheel
            // changes.
            UpdateWheelOfFortuneIcon();
        }

        void OnCoinsPanelClick()
        {
            // The tap sound plays even when the click is then ignored because the game state is
            // busy.
            _soundManager.Play(AudioNames.TapButtonSound, 1, false);

            if (_gameManager.StateIsBusy) {
                return;
            }

            if (_networkManager.IsInternetAvailable && _purchasingManager.IsInit)
            {
                _windowsManager.Open(WindowId.BANK, new BankWindowData(Managers.Locations.Map));
            }
            else
            {
                _confirmationWindowService.OpenNoInternetConnectionWindow(TryOpenBankWindow);   
            }
        }
        
        /// <summary>
        /// Retry callback for the no-internet window. It checks both conditions again and opens the
        /// bank at the map location only if they now hold.
        /// </summary>
        private void TryOpenBankWindow()
        {
            if (_networkManager.IsInternetAvailable && _purchasingManager.IsInit)
            {
                _windowsManager.Open(WindowId.BANK, new BankWindowData(Managers.Locations.Map));
            }
        }

        void UpdateWheelOfFortuneIcon()
        {
            // FreeSpinIsAvailable shows the free icon and the bonus text. PaidSpinIsAvailable
            // shows the paid icon and the bonus text. Any other state hides all three.
            switch (_wheelOfFortuneManager.State)
            {
                case WheelOfFortuneState.FreeSpinIsAvailable:
                    Target.FreeSpinIconAvailable = true;
                    Target.PaidSpinIconAvailable = false;
                    Target.BonusTextAvailable = true;
                    break;
                case WheelOfFortuneState.PaidSpinIsAvailable:
                    Target.FreeSpinIconAvailable = false;
                    Target.PaidSpinIconAvailable = true;
                    Target.BonusTextAvailable = true;
                    break;
                default:
                    Target.FreeSpinIconAvailable = false;
                    Target.PaidSpinIconAvailable = false;
                    Target.BonusTextAvailable = false;
                    break;
            }
        }
    }
}
