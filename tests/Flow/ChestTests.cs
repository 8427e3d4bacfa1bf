using System.Linq;
using Base.Managers;
using Base.UI;
using DorbeRo.Managers;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tests.Flow
{
    /// <summary>The star chest and the treasure chest, as a player reaches them from the game's start.</summary>
    public class ChestTests
    {
        private BaseStartBehaviour _start;
        private IInventoryManager Inventory => _start.Context.Get<IInventoryManager>();
        private IWindowsManager Windows => _start.Context.Get<IWindowsManager>();

        [TearDown]
        public void Stop()
        {
            GameStarts.Stop(_start);
            System.IO.Directory.Delete(DorbeRo.Constants.CommonConstants.ModelsStoreFolder, true);
            PlayerPrefs.DeleteAll();
        }

        /// <summary>The star chest's tutorial and the treasure chest's event from the second level on.</summary>
        private static void FromTheSecondLevel(BinaryConfigs configs)
        {
            configs.Config.starChestOpen = 1;
            ((DorbeRo.VO.TreasureChestJson)configs.Files["TreasureChest"]).StartLevel = 1;
        }

        /// <summary>A second star chest after the first, with other rewards: the one that the first's opening moves on to.</summary>
        private static void WithANextStarChest(BinaryConfigs configs)
        {
            FromTheSecondLevel(configs);
            ((DorbeRo.VO.StarChestsJson)configs.Files["StarChests"]).AllChests.Add(new DorbeRo.VO.StarChestVO { Id = 1, PictureId = "1",
                Rewards = new System.Collections.Generic.List<DorbeRo.VO.RewardItem> { new DorbeRo.VO.RewardItem { Id = DorbeRo.Enums.GeneralItemId.Coin, Quantity = 80 } } });
        }

        private static void Click(GameObject target) =>
            ExecuteEvents.ExecuteHierarchy(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        private GameObject Shown(string name) =>
            _start.GetComponentsInChildren<Transform>().Select(t => t.gameObject).LastOrDefault(go => go.activeInHierarchy && go.name.StartsWith(name));

        /// <summary>A player back at the second level with the three stars a chest needs (the StarChests config's StarsNeed), saved
        /// by the quit of an earlier start: the map HUD's star chest panel is ready, and its click opens the chest's rewards, not the next chest's.</summary>
        [Test]
        public void TheStarChestOpensWithTheStarsItNeedsAndGivesItsRewards()
        {
            _start = GameStarts.StartIntoMain(WithANextStarChest);
            // As the first level's win leaves it: its point passed with three stars, the next one open, the player on it.
            var map = _start.Context.Get<Traveling.Managers.Map.IMapProgressManager>();
            var first = map.GetPoint(0);
            first.State = Traveling.Managers.Map.MapPointStates.Passed;
            first.StarsCount = 3;
            map.ReportPoint(first);
            var next = map.GetPoint(1);
            next.State = Traveling.Managers.Map.MapPointStates.Opened;
            map.ReportPoint(next);
            _start.Context.Get<IPlayerManager>().Level = 1;
            _start.Context.Get<IStarChestManager>().TotalStars = 3;
            GameStarts.Stop(_start);
            _start = GameStarts.StartWithSaves(WithANextStarChest);
            var flow = _start.Context.Get<IInitializationStateFlowManager>();
            Assert.IsTrue(GameStarts.RunUntil(() => flow.State >= InitializationFlowStates.ChangeStateToMain));
            FrameLoop.Run(300);
            var panel = _start.GetComponentInChildren<DorbeRo.UI.HUD.StarChestPanelView>(true);
            Assert.IsNotNull(panel);
            var coins = Inventory.Coins;

            Click(panel.transform.Find("button").gameObject);
            Assert.IsTrue(GameStarts.RunUntil(() => Windows.CurrentPopupId == WindowId.REWARDS));
            FrameLoop.Run(600);
            Click(Shown("WINDOW - REWARDS").transform.Find("openButton").gameObject);
            FrameLoop.Run(600);

            Assert.AreEqual(coins + 50, Inventory.Coins);
            Assert.AreEqual(1, _start.Context.Get<IStarChestManager>().StarChestsOpen);
        }

        /// <summary>The treasure chest event of the server's week (its end the server's answer) starts for a new player at the level up
        /// of the first level won (the TreasureChest config's StartLevel 1), and its first chest (LevelsDelta 0) opens at the next level
        /// won: its coins given, its reward waiting to be shown.</summary>
        [Test]
        public void TheTreasureChestsFirstChestOpensAtTheLevelWonAfterTheEventStartsAndGivesItsReward()
        {
            _start = GameStarts.StartIntoMain(FromTheSecondLevel);
            var chest = _start.Context.Get<DorbeRo.Traveling.TreasureChest.ITreasureChestManager>();
            var player = _start.Context.Get<IPlayerManager>();
            Assert.IsTrue(GameStarts.RunUntil(() => chest.ExpireTimeStamp > 0));
            Assert.IsFalse(chest.IsActive);

            // The level ups of the levels won.
            player.Level = 1;
            Assert.IsTrue(GameStarts.RunUntil(() => chest.IsActive));
            var coins = Inventory.Coins;
            player.Level = 2;

            Assert.AreEqual(1, chest.ReceivedChests);
            Assert.AreEqual(coins + 100, Inventory.Coins);
            Assert.AreEqual(DorbeRo.Enums.ChestType.TreasureWood, chest.PendingRewards.Keys.Single());
        }
    }
}
