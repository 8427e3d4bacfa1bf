using System.Linq;
using Base.Managers;
using Base.UI;
using DorbeRo.Managers;
using Match2;
using NUnit.Framework;
using Traveling.UI.Map;
using UnityEngine;
using static Tests.Match2Board.BoardWaits;

namespace Tests.Flow
{
    /// <summary>A new user's first level, from the game's start scene and flow: the map, the level windows and the board.</summary>
    public class FirstLevelTests
    {
        private BaseStartBehaviour _start;

        private T Get<T>() where T : class => _start.Context.Get<T>();

        [TearDown]
        public void Stop()
        {
            // A level still on is unloaded as leaving it does: its board's systems hold on to the shared board events.
            if (Get<IGameStateManager>().Current == DorbeRo.Managers.GameState.Game) Get<IGameStateFlowManager>().UnLoad();
            GameStarts.Stop(_start);
            // The level's start set its episode's drop element skins, a static of the board's Config that outlives the start here.
            Config.ClearConfig();
        }

        /// <summary>A new user's start, the privacy dialog accepted, until the map's flow opens its pop-ups.</summary>
        private void StartOnTheMap(System.Action<BinaryConfigs> configure = null)
        {
            _start = GameStarts.StartAsNewUser(configure);
            FrameLoop.Run(60);
            Player.Program.Click("PrivacyPolicy.Button.NewUser");
            Assert.IsTrue(GameStarts.RunUntil(() => Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
        }

        /// <summary>The point views the map shows: bound to their points, not parked in the pool.</summary>
        private static string[] PointsShown() => Object.FindObjectsOfType<MapPointView>()
            .Where(p => p.Bounds.center.x > -10000).Select(p => p.GetComponentInChildren<TMPro.TextMeshPro>().text).ToArray();

        /// <summary>The map's camera shows the episode's first points, from the first level on.</summary>
        private static void AssertTheFirstPointsShow()
        {
            var shown = PointsShown();
            Assert.Greater(shown.Length, 1);
            CollectionAssert.AreEquivalent(Enumerable.Range(1, shown.Length).Select(n => n.ToString()), shown);
        }

        [Test]
        public void TheMapShowsTheFirstEpisodesPoints()
        {
            StartOnTheMap();

            AssertTheFirstPointsShow();
            Assert.AreEqual(1, Object.FindObjectsOfType<MapEpisodeView>().Count(e => e.Bounds.center.x > -10000));
        }

        private bool Shows(WindowId id) => Get<IWindowsManager>().CurrentPopupId == id || Get<IWindowsManager>().CurrentWindowId == id;

        /// <summary>Frames until the pop-up shows and its show animation has ended, so that it takes clicks.</summary>
        private bool Shown(WindowId id) => GameStarts.RunUntil(() => Shows(id) && !Get<IWindowsManager>().PopupController.IsAnimationPlay);

        /// <summary>The first pop-ups of a new user's map: the free wheel spin, closed, then the level start window.</summary>
        private void OpenTheFirstLevelsStart()
        {
            StartOnTheMap();
            Assert.IsTrue(Shown(WindowId.WHEEL_OF_FORTUNE));
            Player.Program.Click("WINDOW - WHEELOFFORTUNE(Clone)/closeButton");
            Assert.IsTrue(Shown(WindowId.LEVEL_START));
        }

        /// <summary>The first level played from the map until its goals are met and the level complete window shows.</summary>
        private void WinTheFirstLevel()
        {
            OpenTheFirstLevelsStart();
            Play();
            var goal = Match2Events.LevelGoal.Single();
            // First the red pair that the first level's tutorial has the player match, and its goals' explanation, continued.
            Tap(At(4, 4));
            Assert.IsTrue(GameStarts.RunUntil(() => GameObject.Find("Tutorial - Popup - Small(Clone)") != null));
            Assert.IsTrue(GameStarts.RunUntil(() =>
            {
                Player.Program.Click("Tutorial - Popup - Small(Clone)/button");
                FrameLoop.Run(30);
                return GameObject.Find("Tutorial - Popup - Small(Clone)") == null;
            }));
            MeetTheGoal(goal);
            Assert.IsTrue(Shown(WindowId.LEVEL_COMPLETE));
        }

        [Test]
        public void MeetingTheGoalsCompletesTheLevelAndOpensTheNextLevelsStart()
        {
            WinTheFirstLevel();
            // The moves left were played out as bonuses before the window.
            Assert.AreEqual(0, Match2Events.CountMove);
            Player.Program.Click("LevelCompleted - Popup(Clone)/button");

            Assert.IsTrue(Shown(WindowId.LEVEL_START));
            Assert.AreEqual(1, Get<IPlayerManager>().Level);
            Assert.AreEqual(1, Get<IMatch2Bridge>().Match2SelectedIndex);
        }

        /// <summary>A player past the initial flow's levels, lives full, starts the first level from the map.</summary>
        private ILivesManager PlayPastTheInitialFlow(System.Action<BinaryConfigs> configure)
        {
            StartOnTheMap(configure);
            Get<IPlayerManager>().Level = 2;
            Assert.IsTrue(Shown(WindowId.WHEEL_OF_FORTUNE));
            Player.Program.Click("WINDOW - WHEELOFFORTUNE(Clone)/closeButton");
            Assert.IsTrue(Shown(WindowId.LEVEL_START));
            Play();
            var lives = Get<ILivesManager>();
            Assert.AreEqual(5, lives.LivesCount);
            return lives;
        }

        /// <summary>A player past the initial flow's levels (where a lost level takes a life) plays the first level until no move is
        /// left, on pairs that are not the goal's colour, then gives up in the no more moves window.</summary>
        private ILivesManager LoseALevel(System.Action<BinaryConfigs> configure = null)
        {
            var lives = PlayPastTheInitialFlow(configure);
            var goal = Match2Events.LevelGoal.Single();
            while (Match2Events.CountMove > 0)
            {
                GameStarts.RunUntil(Settled);
                Tap(Pair(e => e.color.Value != goal.Color));
            }
            Assert.IsTrue(Shown(WindowId.NO_MORE_MOVES));
            Player.Program.Click("WINDOW - NOMOREMOVES(Clone)/headContainer/TopPanel - WindowName(Clone)/closeButton");
            Assert.IsTrue(Shown(WindowId.LEVEL_RETRY));
            return lives;
        }

        [Test]
        public void BackOnTheMapAfterALostLevelTheMapShowsItsPointsAgain()
        {
            LoseALevel();
            Player.Program.Click("WINDOW - LEVELRETRY(Clone)/closeButton");

            Assert.IsTrue(GameStarts.RunUntil(() => Get<IMainStateFlowManager>().State >= MainFlowStates.HierarchyPopUpsOpen));
            Assert.IsTrue(GameStarts.RunUntil(() => PointsShown().Contains("1")));
            AssertTheFirstPointsShow();
        }

        [Test]
        public void RunningOutOfMovesLosesTheLevelAndALifeWhichRefillsOnItsTimer()
        {
            // A refill time longer than the loss takes to show on a busy machine, shorter than a wait's ten seconds.
            var lives = LoseALevel(configs => configs.Config.singleLifeTimeRegeneration = System.TimeSpan.FromSeconds(6));

            Assert.AreEqual(4, lives.LivesCount);
            Assert.IsTrue(GameStarts.RunUntil(() => lives.LivesCount == 5));
        }

        /// <summary>A player past the first levels, whose lives stood full for longer than two refills, quits the game in a level: the
        /// next start counts the level lost and takes a life.</summary>
        [Test]
        public void ALevelLeftByQuittingTheGameCostsALifeAtTheNextStartThoughTheLivesStoodFullForLongerThanARefill()
        {
            // A refill time that the wait below, the player away, passes twice over.
            System.Action<BinaryConfigs> configure = configs => configs.Config.singleLifeTimeRegeneration = System.TimeSpan.FromSeconds(2);
            PlayPastTheInitialFlow(configure);
            System.Threading.Thread.Sleep(5000);
            // The board unloaded as the process's end leaves none of it to the next start (its systems hold the shared board events).
            Get<IGameStateFlowManager>().UnLoad();
            GameStarts.Stop(_start);

            _start = GameStarts.StartWithSaves(configure);
            var flow = Get<IInitializationStateFlowManager>();
            Assert.IsTrue(GameStarts.RunUntil(() => flow.State > InitializationFlowStates.ProcessLastSession));
            Assert.AreEqual(4, Get<ILivesManager>().LivesCount);
        }

        [Test]
        public void ALifeThatFellDueWhileTheAppWasPausedIsCountedOnResume()
        {
            var lives = LoseALevel(configs => configs.Config.singleLifeTimeRegeneration = System.TimeSpan.FromSeconds(6));
            Assert.AreEqual(4, lives.LivesCount);

            // Away past the next life's time: no frame, so no one-second tick, runs meanwhile.
            FrameLoop.SendToAll("OnApplicationPause", true);
            System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(7));
            FrameLoop.SendToAll("OnApplicationPause", false);

            Assert.AreEqual(5, lives.LivesCount);
        }

        [Test]
        public void TheFirstLevelsStartWindowOpensAndItsPlayButtonStartsTheBoard()
        {
            OpenTheFirstLevelsStart();
            Assert.AreEqual(0, Get<IMatch2Bridge>().Match2SelectedIndex);

            Play();

            // The first level's own moves and goal: ten reds in twenty moves.
            Assert.AreEqual(20, Match2Events.CountMove);
            Assert.AreEqual(10, Match2Events.LevelGoal.Single().CountGoal);
        }

        /// <summary>The level start window's play button, then frames until the board is set and the goals window has shown and gone.</summary>
        private void Play()
        {
            var goalsShown = false;
            Get<IWindowsManager>().CLOSE += id => goalsShown |= id == WindowId.LEVEL_GOAL;
            Player.Program.Click("WINDOW - LEVELSTART(Clone)/body/playButton");
            Assert.IsTrue(GameStarts.RunUntil(() => Get<IGameStateManager>().Current == DorbeRo.Managers.GameState.Game && Board().Any() && goalsShown));
        }

        /// <summary>What stands on the field.</summary>
        private static System.Collections.Generic.IEnumerable<GameEntity> Board() => Contexts.sharedInstance.game.GetEntities().Where(e => e.hasItemPosition);
    }
}
