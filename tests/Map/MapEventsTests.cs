using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using Base.UI;
using DorbeRo.Managers;
using NUnit.Framework;
using Traveling.Managers.Map;
using Traveling.UI.Windows;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tests.Map
{
    /// <summary>The map's events through the context the player's start builds.</summary>
    public class MapEventsTests
    {
        private BaseStartBehaviour _start;

        /// <summary>A returning player on the map (as the HUD tests start) and two info points beside the second level's, left and right
        /// of the episode's middle, that open at levels 3 and 4.</summary>
        [SetUp]
        public void Start() => _start = Tests.Windows.HudTests.OnTheMap(configs =>
        {
            var episode = (MapEpisodeMeta)configs.Files["UIElements/Map/Episodes/Meta/Amsterdam"];
            episode.InfoPoints = new List<MapInfoPointMeta>
            {
                new MapInfoPointMeta { Id = "E1_1", OpenLevelNumber = 3, Facts = new List<string> { "E1_FACT_1" }, Bounds = new MapBoundsMeta(new Vector3(-2, -8, 0), Vector3.one) },
                new MapInfoPointMeta { Id = "E1_2", OpenLevelNumber = 4, Facts = new List<string> { "E1_FACT_2" }, Bounds = new MapBoundsMeta(new Vector3(2, -8, 0), Vector3.one) },
            };
        });

        [TearDown]
        public void Stop()
        {
            GameStarts.Stop(_start);
            GameStarts.ForgetSaves();
        }

        private T Get<T>() where T : class => _start.Context.Get<T>();

        /// <summary>Frames for that long: the windows' delayed steps wait on the clock.</summary>
        private static void Wait(int milliseconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            do { FrameLoop.Step(); System.Threading.Thread.Sleep(2); } while (clock.ElapsedMilliseconds < milliseconds);
        }

        /// <summary>Frames until done, for at most 5 seconds.</summary>
        private static bool RunUntil(System.Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > 5000) return false;
                Wait(50);
            }
            return true;
        }

        private static void Click(Component view, string child) =>
            ExecuteEvents.ExecuteHierarchy(view.GetComponentsInChildren<Transform>().First(t => t.name == child).gameObject,
                new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        private static string Message(Component view) =>
            view.GetComponentsInChildren<TMPro.TMP_Text>().First(t => t.name == "messageText").text;

        /// <summary>A tap on the info point's place on the map, as the player's finger makes it.</summary>
        private void TapInfoPoint(string id)
        {
            var nodes = new List<MapNode>();
            Get<IMapNodeManager>().RootNode.FindChildrenWideRecursive(n => n.Model is MapInfoPoint point && point.Meta.Id == id, 0, nodes);
            var screen = Get<ICamerasManager>().MapCamera.WorldToScreenPoint(nodes.Single().Bounds.center);
            Input.Tap(new Vector2(screen.x, screen.y));
        }

        [Test]
        public void AnInfoPointTappedOnTheMapOpensItsWindowOnTheSideAwayFromIt()
        {
            var windows = Get<IWindowsManager>();

            // The point in the left half: the right window tells at which level it opens.
            TapInfoPoint("E1_1");
            Assert.IsTrue(RunUntil(() => windows.CurrentPopupId == WindowId.INFO_POINT_RIGHT), windows.CurrentPopupId.ToString());
            var right = Object.FindObjectOfType<InfoPointWindowRightSideView>();
            Assert.IsTrue(RunUntil(() => Message(right) == "This place opens at level 3."), Message(right));
            // Skip shows the whole text, then closes the window.
            Assert.IsTrue(RunUntil(() => { Click(right, "skipButton"); return windows.TotalOpened == 0; }));

            // The point in the right half, tapped once the closed window's fade has played out: the left window.
            Wait(600);
            TapInfoPoint("E1_2");
            Assert.IsTrue(RunUntil(() => windows.CurrentPopupId == WindowId.INFO_POINT_LEFT), windows.CurrentPopupId.ToString());
            var left = Object.FindObjectOfType<InfoPointWindowLeftSideView>();
            Assert.IsTrue(RunUntil(() => Message(left) == "This place opens at level 4."), Message(left));
        }
    
        [Test]
        public void AHillClimbEventOnTheServerOpensItsRulesAtTheStartAndClosingThemMarksTheEventIntroduced()
        {
            // The server has a hill climb event for the player, who comes back: after the wheel, the start's popups show its rules.
            var player = Get<IIdentityManager>().PlayerId;
            GameStarts.Stop(_start);
            GameServer.LocalGameServer.AddHillClimbEvent(player, "hc1", 1, 0, System.TimeSpan.FromDays(1));
            try
            {
                _start = GameStarts.StartWithSaves();
                var windows = Get<IWindowsManager>();
                Assert.IsTrue(GameStarts.RunUntil(() => Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
                Assert.IsTrue(GameStarts.RunUntil(() => windows.CurrentPopupId == WindowId.WHEEL_OF_FORTUNE));
                Wait(600);
                Player.Program.Click("WINDOW - WHEELOFFORTUNE(Clone)/closeButton");
                Assert.IsTrue(RunUntil(() => windows.CurrentPopupId == WindowId.HILL_CLIMB_RULES), windows.CurrentPopupId.ToString());
                var hillClimb = Get<Traveling.HillClimb.IHillClimbManager>();
                Assert.IsFalse(hillClimb.IsEventIntroduced);

                Wait(600);
                Click(Object.FindObjectOfType<Traveling.HillClimb.HillClimbRulesWindowView>(), "closeButton");
                Assert.IsTrue(RunUntil(() => windows.TotalOpened == 0));
                Assert.IsTrue(hillClimb.IsEventIntroduced);
            }
            // The event ends: the next tests' player, on this device, has the same id.
            finally { GameServer.LocalGameServer.AddHillClimbEvent(player, "hc1", 1, 0, System.TimeSpan.Zero); }
        }
    }
}
