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
        private GameObject _root;
        private BaseStartBehaviour _start;

        [SetUp]
        public void Start()
        {
            _root = Player.Program.MakeStartScene();
            _start = _root.GetComponent<BaseStartBehaviour>();
            FrameLoop.Run(60);
        }

        [TearDown]
        public void Stop()
        {
            _start.Context.Dispose();
            Object.Destroy(_root);
            FrameLoop.Step();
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

        private static MapNode InfoPoint(float x, MapInfoPointStates state) =>
            new MapNode("Node_E1_1", new Bounds(new Vector3(x, 500, 0), Vector3.one),
                new MapInfoPoint(new MapInfoPointMeta { Id = "E1_1", Facts = new List<string> { "E1_FACT_1" } },
                    new MapInfoPointProgress { Id = "E1_1", State = state, VisibleOpenLevelNumber = 3 }) { EpisodeOffset = new Vector3(540, 0, 0) });

        [Test]
        public void AnInfoPointTappedOnTheMapOpensItsWindowOnTheSideAwayFromIt()
        {
            var windows = Get<IWindowsManager>();
            var localization = Get<ITBLocalizationManager>();

            // A locked point in the left half: the right window tells at which level it opens.
            Get<IMapManager>().RaiseOnInfoPointClicked(InfoPoint(100, MapInfoPointStates.Closed));
            Assert.IsTrue(RunUntil(() => windows.CurrentPopupId == WindowId.INFO_POINT_RIGHT), windows.CurrentPopupId.ToString());
            var right = Object.FindObjectOfType<InfoPointWindowRightSideView>();
            Assert.IsTrue(RunUntil(() => Message(right) == "This place opens at level 3."), Message(right));
            // Skip shows the whole text, then closes the window.
            Assert.IsTrue(RunUntil(() => { Click(right, "skipButton"); return windows.TotalOpened == 0; }));

            // An opened point in the right half: the left window tells its fact.
            Get<IMapManager>().RaiseOnInfoPointClicked(InfoPoint(900, MapInfoPointStates.Opened));
            Assert.IsTrue(RunUntil(() => windows.CurrentPopupId == WindowId.INFO_POINT_LEFT), windows.CurrentPopupId.ToString());
            var left = Object.FindObjectOfType<InfoPointWindowLeftSideView>();
            var fact = localization.Localize("E1_FACT_1", LocalesCategory.InfoPoints);
            Assert.IsTrue(RunUntil(() => Message(left) == fact), Message(left));
        }
    
        [Test]
        public void TheLevelSettingsWindowShowsTheMuteIconOfWhatItTurnsOffAndItsQuitOpensTheLevelQuitWindow()
        {
            var settings = Get<ISettings>();
            var music = settings.Music;
            // A player past the first levels: the window offers quit.
            Get<IPlayerManager>().CheatSetLevel(2);
            Get<IWindowsManager>().Open(WindowId.LEVEL_SETTINGS);
            Wait(600);
            var view = Object.FindObjectOfType<Traveling.UI.Windows.LevelSettings.LevelSettingsWindowView>();
            Assert.AreEqual(!music, view.MuteMusic.gameObject.activeSelf);

            Click(view, "musicButton");
            Assert.AreEqual(!music, settings.Music);
            Assert.AreEqual(music, view.MuteMusic.gameObject.activeSelf);

            Click(view, "quitButton");
            Assert.IsTrue(RunUntil(() => Get<IWindowsManager>().CurrentPopupId == WindowId.LEVEL_QUIT));
        }
    
        [Test]
        public void TheHillClimbRulesWindowOpensAndClosingItMarksTheEventIntroduced()
        {
            var hillClimb = Get<Traveling.HillClimb.IHillClimbManager>();
            Assert.IsFalse(hillClimb.IsEventIntroduced);
            Get<IWindowsManager>().Open(WindowId.HILL_CLIMB_RULES);
            Wait(600);
            var view = Object.FindObjectOfType<Traveling.HillClimb.HillClimbRulesWindowView>();
            Assert.AreEqual(WindowId.HILL_CLIMB_RULES, Get<IWindowsManager>().CurrentPopupId);

            Click(view, "closeButton");
            Assert.IsTrue(RunUntil(() => Get<IWindowsManager>().TotalOpened == 0));
            Assert.IsTrue(hillClimb.IsEventIntroduced);
        }
    }
}
