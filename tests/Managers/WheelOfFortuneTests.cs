using System.Collections.Generic;
using System.Reflection;
using Base.Managers;
using Context;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.Traveling.WheelOfFortune;
using MVC.Unity;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class WheelOfFortuneTests
    {
        /// <summary>Keeps the windows the wheel asks to open.</summary>
        public class Windows : DispatchProxy
        {
            public readonly List<object> Opened = new List<object>();
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IWindowsManager.Open)) Opened.Add(args[0]);
                return null;
            }
        }

        [Test]
        public void AFreeSpinGrantsThePrizeOfTheSectorItLandsOn()
        {
            var root = new GameObject("Start");
            var start = root.AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            var windows = DispatchProxy.Create<IWindowsManager, Windows>();
            // As the game's manager extension installs them; the spin configs come from StreamingAssets.
            start.Context.Install(new Link<ManageableTaskScheduler, IManageableTaskScheduler>(), new Link<AnalyticManager, IAnalyticManager>(),
                new Link<CryptoManager, ICryptoManager>(), new Link<LocalDataManager, ILocalDataManager>(), new Link(windows, typeof(IWindowsManager)),
                new Link<Base.Managers.GameStateManager, IGameStateManager>(), new Link<WheelOfFortuneManager, IWheelOfFortuneManager>(),
                new Link<InventoryManager, IInventoryManager>(), new Link<ServerDictionaryManager, IServerDictionaryManager>(),
                new Link<PlayerManager, IPlayerManager>(), new Link<IdentityManager, IIdentityManager>(), new Link<NetworkManager, INetworkManager>());
            var wheel = start.Context.Get<IWheelOfFortuneManager>();
            var inventory = start.Context.Get<IInventoryManager>();
            ((IInitializeManager) wheel).Init();

            Assert.AreEqual(WheelOfFortuneState.FreeSpinIsAvailable, wheel.State);
            var index = wheel.TryMakeSpin(SpinType.Free);

            Assert.AreEqual(wheel.GetIntervalConfig(SpinType.Free).rewardsValues[index], inventory.Coins);
            CollectionAssert.AreEqual(new object[] { WindowId.ACHIEVE_REWARD }, ((Windows) windows).Opened);
            Assert.AreEqual(WheelOfFortuneState.FreeSpinSpent, wheel.State);
            Assert.AreEqual(-1, wheel.TryMakeSpin(SpinType.Free));

            Object.Destroy(root);
            start.Context.Dispose();
        }
    }
}
