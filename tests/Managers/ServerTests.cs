using Base.UI;
using DorbeRo.Managers;
using MVC.Unity;
using NUnit.Framework;
using Tasks;
using Traveling.Enumerators.Initial;
using Traveling.Enumerators.ModelStore;
using UnityEngine;

namespace Tests.Managers
{
    public class ServerTests
    {
        private static BaseStartBehaviour Start() => GameStarts.Start();

        private static void Stop(BaseStartBehaviour start) => GameStarts.Stop(start);

        [Test]
        public void AFirstStartRegistersThePlayerWithTheServer()
        {
            var first = Start();
            var identity = first.Context.Get<IIdentityManager>();
            Assert.IsTrue(first.Context.Get<INetworkManager>().IsInternetAvailable);

            // As the initialization flow's CreateUser state runs it.
            var done = false;
            var task = new CreateUserTask(first.Context.Injector);
            task.Complete += t => done = true;
            first.Context.Get<IManageableTaskScheduler>().ExecuteImmediately(task);
            for (var i = 0; i < 600 && !done; i++) { System.Threading.Thread.Sleep(5); FrameLoop.Step(); }

            Assert.IsTrue(done);
            Assert.Greater(identity.DeviceId, 0);
            var playerId = identity.PlayerId;
            var deviceId = identity.DeviceId;
            Stop(first);

            var second = Start();
            Assert.AreEqual(playerId, second.Context.Get<IIdentityManager>().PlayerId);
            Assert.AreEqual(deviceId, second.Context.Get<IIdentityManager>().DeviceId);
            Stop(second);
        }
    }
}
