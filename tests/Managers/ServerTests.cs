using System.IO;
using Base.UI;
using DorbeRo.Managers;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class ServerTests
    {
        private static string DeviceFile => Path.Combine(Application.persistentDataPath, "device-id");
        private string _device;

        /// <summary>A device the server has not seen: its id is new, nothing is saved on it.</summary>
        [SetUp]
        public void NewDevice()
        {
            _device = File.Exists(DeviceFile) ? File.ReadAllText(DeviceFile) : null;
            File.Delete(DeviceFile);
            GameStarts.ForgetSaves();
        }

        [TearDown]
        public void BackToTheDevice()
        {
            GameStarts.ForgetSaves();
            if (_device != null) File.WriteAllText(DeviceFile, _device);
        }

        /// <summary>The players the game server's stand-in keeps, by id.</summary>
        private static JObject ServerUsers()
        {
            var kept = Path.Combine(System.Environment.GetEnvironmentVariable("PLAYER_DATA_DIR"), "server", "server.json");
            return File.Exists(kept) ? (JObject)JObject.Parse(File.ReadAllText(kept))["users"] : new JObject();
        }

        /// <summary>The privacy dialog accepted, as a new user does: the initialization flow's CreateUser state registers the player.</summary>
        private static void Register(BaseStartBehaviour start)
        {
            FrameLoop.Run(60);
            Player.Program.Click("PrivacyPolicy.Button.NewUser");
            var flow = start.Context.Get<IInitializationStateFlowManager>();
            Assert.IsTrue(GameStarts.RunUntil(() => flow.State >= InitializationFlowStates.ChangeStateToMain));
        }

        [Test]
        public void AFirstStartRegistersANewPlayerAndAReinstallOnTheSameDeviceGetsItsRegistrationBack()
        {
            var first = GameStarts.StartAsNewUser();
            FrameLoop.Run(60);
            var identity = first.Context.Get<IIdentityManager>();
            Assert.IsTrue(first.Context.Get<INetworkManager>().IsInternetAvailable);
            var players = ServerUsers().Count;
            Register(first);

            // A new player on the server, under this device's id, with the device id the game now holds.
            var users = ServerUsers();
            Assert.AreEqual(players + 1, users.Count);
            Assert.Greater(identity.DeviceId, 0);
            Assert.AreEqual(identity.DeviceId, (long)users[identity.PlayerId]["did"]);
            var deviceId = identity.DeviceId;
            GameStarts.Stop(first);

            // Reinstalled: nothing saved (no device id yet), the same device.
            var second = GameStarts.StartAsNewUser();
            Assert.AreEqual(-1, second.Context.Get<IIdentityManager>().DeviceId);
            Register(second);

            Assert.AreEqual(players + 1, ServerUsers().Count);
            Assert.AreEqual(deviceId, second.Context.Get<IIdentityManager>().DeviceId);
            GameStarts.Stop(second);
        }
    }
}
