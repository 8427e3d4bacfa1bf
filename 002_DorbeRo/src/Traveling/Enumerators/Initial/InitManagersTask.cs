/*
 * Initialises the game's service managers in one synchronous pass, as a step of the startup task
 * chain. The constructor resolves each manager from the injector, so each one must already be
 * registered when the task is built. Execute then calls Init on each of them in the order written
 * and marks the task complete straight away.
 */
using System;
using Injection;
using Traveling.Managers;
using DorbeRo.Managers;
using DorbeRo.Managers.LocalNotifications;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Managers.SocialServiceConnection;
using DorbeRo.Traveling.Managers.Ads;

namespace Traveling.Enumerators.Initial
{
    public class InitManagersTask : AsyncTaskBase
    {
        private readonly ICDNManager _cdnManager;
        private readonly IAdsManager _adsManager;
        private readonly ILivesManager _livesManager;
        private readonly PurchasingManager _purchasingManager;
        private readonly IRuntimeSaveManager _runtimeSaveManager;
        private readonly ISystemRewardManager _systemRewardManager;
        private readonly HillClimb.IHillClimbLivesManager _hillClimbLivesManager;
        private readonly ISocialServiceConnection _socialServiceConnection;
        private readonly IInventoryManager _inventoryManager;
        private readonly LoadingManager _loadingManager;
        private readonly LocalNotificationsManager _localNotificationsManager;

        /// <summary>
        /// Resolution happens at construction, not in Execute, so the task uses whatever instances
        /// the injector returns at that moment.
        /// </summary>
        public InitManagersTask(IInjector injector)
        {
            _cdnManager = injector.Get<ICDNManager>();
            _adsManager = injector.Get<IAdsManager>();
            _livesManager = injector.Get<ILivesManager>();
            _purchasingManager = injector.Get<PurchasingManager>();
            _runtimeSaveManager = injector.Get<IRuntimeSaveManager>();
            _systemRewardManager = injector.Get<ISystemRewardManager>();
            _hillClimbLivesManager = injector.Get<HillClimb.IHillClimbLivesManager>();
            _socialServiceConnection = injector.Get<ISocialServiceConnection>();
            _localNotificationsManager = injector.Get<LocalNotificationsManager>();
            _inventoryManager = injector.Get<IInventoryManager>();
            _loadingManager = injector.Get<LoadingManager>();
        }

        protected override void Execute()
        {
            base.Execute();

            _cdnManager.Init();
            _adsManager.Init();
            _livesManager.Init();
            _purchasingManager.Init();
            _runtimeSaveManager.Init();
            _systemRewardManager.Init();
            _hillClimbLivesManager.Init();
            _socialServiceConnection.Init();
            _localNotificationsManager.Init();
            _inventoryManager.Init();
            // Completion is set as soon as the last Init returns, so the task does not wait for
            // any work an Init leaves running. An exception from any Init stops the remaining
            // calls before this line is reached.
            IsCompleted = true;
        }
    }
}
