/*
 * HUD mediator for an analytics cheat panel. It listens to two view events. One toggles the panel
 * open or closed through the view's animations, and the other sends a test real-payment event to
 * the analytics manager. Show and Hide are empty, so the panel's visibility follows only the
 * toggle.
 */
using Injection;
using Managers;
using Tasks;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Extensions;
using DorbeRo.Managers;
using DorbeRo.Processors;

namespace Traveling.UI.Map.Cheats
{
    public class AnalyticCheatsMediator : Base.UI.BaseHudMediator<AnalyticsCheatsView>
    {
        [Inject]
        private IAnalyticManager _analyticManager;
        [Inject]
        private MVC.Managers.ActionManager _actionManager;
        [Inject]
        private SerializableProcessorManager _serializableProcessorManager;
        [Inject]
        private IInjector _injector;
        [Inject]
        private ITaskScheduler _taskScheduler;

        /// <summary>
        /// Starts false, so the first toggle shows the panel.
        /// </summary>
        private bool _isActive;
        private int _currentCurrencyIndex;
        private CheatCurrency _currentCurrency;

        public override void Mediate(object value)
        {
            // Sets Target directly without calling base.Mediate; UnMediate mirrors this by only
            // removing the two handlers.
            Target = value as AnalyticsCheatsView;

            Target.ChanceActivity += OnChangeActivity;
            Target.OnFirstDepositEvent += OnFirstDeposit;
        }

        private void OnFirstDeposit()
        {
            // Reports a test payment of 1.99 USD with the Bank location.
            _analyticManager.RealPayment("test", 0, 1.99, "test", "USD", Locations.Bank);
        }

        public override void UnMediate()
        {
            Target.ChanceActivity -= OnChangeActivity;
            Target.OnFirstDepositEvent -= OnFirstDeposit;
        }

        public override void Show()
        {

        }

        public override void Hide()
        {

        }

        private void OnChangeActivity()
        {
            // Each activity event flips the state, so alternate presses show and hide the panel.
            _isActive = !_isActive;

            if (_isActive)
            {
                Target.ShowCheatPanel();
            }
            else
            {
                Target.HideCheatPanel();
            }
        }
    }
}
