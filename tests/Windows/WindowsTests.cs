using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using DorbeRo.Managers;
using MVC.Unity;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using Traveling.UI.Windows;
using Object = UnityEngine.Object;

namespace Tests.Windows
{
    /// <summary>
    /// Popups on a new player's map, the windows the first start's flow shows already set aside.
    /// </summary>
    public class WindowsTests
    {
        private Base.UI.BaseStartBehaviour _start;
        private GameObject _popups;

        /// <summary>A new player's first start, from the start scene, the binary configs handed in: the privacy dialog
        /// accepted, the map comes with the windows the flow shows first: the wheel's free spin, which the player closes,
        /// then the first level's start, which a new player cannot close (it is set aside through the windows manager).</summary>
        [SetUp]
        public void Start()
        {
            _start = GameStarts.StartAsNewUser();
            // Sixty frames let the privacy dialog come up before its button is clicked.
            FrameLoop.Run(60);
            Player.Program.Click("PrivacyPolicy.Button.NewUser");
            Assert.IsTrue(GameStarts.RunUntil(() => Windows.CurrentPopupId == WindowId.WHEEL_OF_FORTUNE));
            // The popup layer is the start's child named after UILayer.POPUP; Shown looks only
            // there.
            _popups = _start.transform.Find(UILayer.POPUP.ToString()).gameObject;
            // Frames for the wheel's window to finish opening before its close button is clicked.
            FrameLoop.Run(60);
            Click(Find(Shown("WINDOW - WHEELOFFORTUNE"), "closeButton"));
            Assert.IsTrue(GameStarts.RunUntil(() => Windows.CurrentPopupId == WindowId.LEVEL_START));
            FrameLoop.Run(60);
            Windows.CloseAll();
            Assert.IsTrue(GameStarts.RunUntil(() => Windows.TotalOpened == 0));
            // Frames for the closed windows to go, so each test starts with no popup shown.
            FrameLoop.Run(120);
        }

        [TearDown]
        public void Stop() => GameStarts.Stop(_start);

        /// <summary>What the tests' quits saved and the language a test chose stay out of the next test.</summary>
        [TearDown]
        public void ForgetSaves() => GameStarts.ForgetSaves();

        private IWindowsManager Windows => _start.Context.Get<IWindowsManager>();

        /// <summary>
        /// The last active child whose name starts with the prefab's name, as instances carry a
        /// "(Clone)" suffix; null once the window is closed or hidden behind another.
        /// </summary>
        private GameObject Shown(string prefab) =>
            _popups.transform.Cast<Transform>().Select(t => t.gameObject).LastOrDefault(go => go.activeInHierarchy && go.name.StartsWith(prefab));

        /// <summary>
        /// ExecuteHierarchy walks up from the target to the first click handler, so a button's
        /// child serves as the button.
        /// </summary>
        internal static void Click(GameObject target) =>
            ExecuteEvents.ExecuteHierarchy(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        [Test]
        public void AWindowOpensOnThePopupLayerShowsItsTextAndItsCloseButtonClosesIt()
        {
            Windows.Open(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);

            var window = Shown("WINDOW - EPISODECOMPLETED");
            Assert.IsNotNull(window);
            Assert.AreEqual(WindowId.EPISODE_COMPLETED, Windows.CurrentPopupId);
            var message = window.transform.Find("messageText").GetComponent<TMPro.TMP_Text>().text;
            Assert.AreEqual("A new city is open on your map!", message);

            Click(window.transform.Find("closeButton").gameObject);
            FrameLoop.Run(120);

            Assert.IsNull(Shown("WINDOW - EPISODECOMPLETED"));
            // UNDEFINED: no popup is current once the only one closes.
            Assert.AreEqual(WindowId.UNDEFINED, Windows.CurrentPopupId);
        }

        [Test]
        public void AWindowOpenedWhileAnotherIsOpenShowsAfterItCloses()
        {
            Windows.Open(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);
            Windows.Open(WindowId.CHANGE_EPISODE, new ChangeEpisodeData { NextEpisodesIds = new List<string>() });
            FrameLoop.Run(120);
            // A plain Open waits in line: the open window stays current and the second is not yet
            // shown.
            Assert.AreEqual(WindowId.EPISODE_COMPLETED, Windows.CurrentPopupId);
            Assert.IsNull(Shown("WINDOW - CHANGEEPISODE"));

            Windows.Close(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);

            Assert.AreEqual(WindowId.CHANGE_EPISODE, Windows.CurrentPopupId);
            Assert.IsNotNull(Shown("WINDOW - CHANGEEPISODE"));
        }
    
        [Test]
        public void AWindowOpenedOverAnotherGoesBackToItWhenItsButtonClosesItAsBack()
        {
            Windows.Open(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);
            // ForceOpen shows over the open window and hides it; CloseAsBack makes this window's
            // close return to the hidden one.
            Windows.ForceOpen(WindowId.CHANGE_EPISODE, new ChangeEpisodeData { NextEpisodesIds = new List<string>(), CloseAsBack = true });
            FrameLoop.Run(120);
            Assert.AreEqual(WindowId.CHANGE_EPISODE, Windows.CurrentPopupId);
            Assert.IsNull(Shown("WINDOW - EPISODECOMPLETED"));

            Click(Shown("WINDOW - CHANGEEPISODE").transform.Find("oneButton").gameObject);
            FrameLoop.Run(240);

            Assert.AreEqual(WindowId.EPISODE_COMPLETED, Windows.CurrentPopupId);
            Assert.IsNotNull(Shown("WINDOW - EPISODECOMPLETED"));
            Assert.IsNull(Shown("WINDOW - CHANGEEPISODE"));
        }

        [Test]
        public void TheHudHidesBehindAnOpenPopupAndComesBackWhenTheLastCloses()
        {
            // Null until the first event, so the asserts tell a false that was sent from none sent
            // at all.
            bool? hudVisible = null;
            _start.Context.Get<BasePopUpBlurManager>().HUD_VISIBLE += visible => hudVisible = visible;

            Windows.Open(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);
            Assert.AreEqual(false, hudVisible);

            Windows.CloseAll();
            FrameLoop.Run(120);
            Assert.AreEqual(true, hudVisible);
        }

        /// <summary>
        /// First match by exact name, the root included; inactive objects are left out, as
        /// GetComponentsInChildren skips them by default.
        /// </summary>
        internal static GameObject Find(GameObject root, string name) =>
            root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);

        [Test]
        public void TheQuitWindowShowsItsTextsAndItsQuitButtonClosesItAndQuitsTheApplication()
        {
            Windows.Open(WindowId.QUIT);
            FrameLoop.Run(120);

            var window = Shown("WINDOW - QUIT");
            Assert.IsNotNull(window);
            var quit = Find(window, "quitButton");
            Assert.AreEqual("Quit", quit.GetComponent<UnityEngine.UI.ButtonLabel>().Text);

            Click(quit);
            FrameLoop.Run(120);

            Assert.IsNull(Shown("WINDOW - QUIT"));
            Assert.IsTrue(Application.QuitRequested);
        }

        [Test]
        public void TheNoConnectionConfirmationShowsItsMessageAndItsCloseButtonClosesItAndCallsBack()
        {
            var closed = false;
            // The callback runs only when the window closes, which the assert after the click
            // checks.
            _start.Context.Get<DorbeRo.Traveling.Services.IConfirmationWindowService>().OpenNoInternetConnectionWindow(() => closed = true);
            FrameLoop.Run(120);

            var window = Shown("WINDOW - CONFIRMATION");
            Assert.IsNotNull(window);
            Assert.AreEqual("Check your internet connection and try again.", window.transform.Find("confirmationText").GetComponent<TMPro.TMP_Text>().text);

            Click(window.transform.Find("closeButton").gameObject);
            FrameLoop.Run(120);

            Assert.IsTrue(closed);
            Assert.IsNull(Shown("WINDOW - CONFIRMATION"));
        }

        [Test]
        public void TheLevelRetryWindowsRetryWithNoLivesLeftOpensMoreLivesInItsPlace()
        {
            var lives = _start.Context.Get<ILivesManager>();
            // Adding the negative of the count leaves no lives, whatever the start gave: with 5,
            // AddLives(-5) leaves 0.
            lives.AddLives(-lives.LivesCount);
            Windows.Open(WindowId.LEVEL_RETRY);
            FrameLoop.Run(120);
            var window = Shown("WINDOW - LEVELRETRY");
            Assert.IsNotNull(window);

            Click(Find(window, "retryButton"));
            FrameLoop.Run(240);

            Assert.IsNull(Shown("WINDOW - LEVELRETRY"));
            // With no lives a retry opens MORE_LIVES in the retry window's place.
            Assert.AreEqual(WindowId.MORE_LIVES, Windows.CurrentPopupId);
        }

        [Test]
        public void TheGameLogoShowsAndClosesItselfOnceShown()
        {
            var events = new List<string>();
            Windows.SHOW += id => events.Add("show " + id);
            Windows.HIDE += id => events.Add("hide " + id);

            Windows.Open(WindowId.GAME_LOGO);
            // Nothing closes the logo here: both events come from the window itself within these
            // frames.
            FrameLoop.Run(240);

            // Exactly one show and one hide, in that order.
            CollectionAssert.AreEqual(new[] { "show GAME_LOGO", "hide GAME_LOGO" }, events);
            Assert.IsNull(Shown("WINDOW - GAMELOGO"));
        }

        [Test]
        public void TheLanguagesWindowListsTheLanguagesAndARowClickedSwitchesTheGameToItsLanguage()
        {
            var localization = _start.Context.Get<ITBLocalizationManager>();
            Windows.Open(WindowId.LANGUAGES);
            FrameLoop.Run(120);

            var window = Shown("WINDOW - LANGUAGES");
            Assert.AreEqual("Choose a language", Find(window, "title").GetComponent<TMPro.TMP_Text>().text);
            var rows = window.GetComponentsInChildren<Casino.UI.Windows.LanguagesWindowItemView>();
            // One row per GameLanguage value.
            Assert.AreEqual(Enum.GetValues(typeof(GameLanguage)).Length, rows.Length);

            // The third row's toggle; the rows follow the enum's order, as the next assert reads
            // its third value.
            Click(rows[2].GetComponentInChildren<UnityEngine.UI.Toggle>().gameObject);
            FrameLoop.Run(10);
            Assert.AreEqual((GameLanguage) Enum.GetValues(typeof(GameLanguage)).GetValue(2), _start.Context.Get<ISettings>().Language);
            // The localization manager follows the language the settings took.
            Assert.AreEqual(_start.Context.Get<ISettings>().Language, localization.Language);
        }

        [Test]
        public void TheSystemRewardWindowShowsTheSupportsMessageAndItsClaimGivesTheRewardAndOpensTheAchieveReward()
        {
            // Support puts a reward of 40 coins on the server for the player, who comes back: the start's flow asks for it and shows it first.
            var player = _start.Context.Get<IIdentityManager>().PlayerId;
            // The player's saves are written before the reward goes on the server, so the next
            // start's flow finds it.
            GameStarts.Stop(_start);
            GameServer.LocalGameServer.AddPersonalReward(player, "r1", new Dictionary<int, int> { { (int) DorbeRo.Enums.GeneralItemId.Coin, 40 } });
            _start = GameStarts.StartWithSaves();
            Assert.IsTrue(GameStarts.RunUntil(() => _start.Context.Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
            Assert.IsTrue(GameStarts.RunUntil(() => Windows.CurrentPopupId == WindowId.SYSTEM_REWARD));
            FrameLoop.Run(120);
            var coins = _start.Context.Get<IInventoryManager>().Coins;

            // Searched from the new start, not the popup layer: _popups belongs to the stopped
            // start.
            var window = Find(_start.gameObject, "WINDOW - SYSTEMREWARD(Clone)");
            Assert.AreEqual("A gift for you from our support team!", window.GetComponent<Traveling.UI.Windows.SystemReward.SystemRewardWindowView>().MessageText.text);
            Assert.AreEqual("40", window.GetComponentInChildren<Traveling.UI.Windows.Confirmation.ConfirmationItemWithText>().CountText.text);

            Click(Find(window, "closeButton"));
            // Claiming opens the achieve reward window next.
            Assert.IsTrue(GameStarts.RunUntil(() => Windows.CurrentPopupId == WindowId.ACHIEVE_REWARD));

            // The claim adds the reward: coins read before the click plus 40.
            Assert.AreEqual(coins + 40, _start.Context.Get<IInventoryManager>().Coins);
            Assert.IsNull(Find(_start.gameObject, "WINDOW - SYSTEMREWARD(Clone)"));
        }

        [Test]
        public void TheWelcomeMessageShowsTheGreetingAndItsContinueHandsOnToTheFirstSession()
        {
            var done = false;
            // As the first session's task opens it; its callback starts the first level.
            Windows.Open(WindowId.WELCOME_MESSAGE, new DorbeRo.UI.Windows.WelcomeMessageData { doneCallback = () => done = true });
            // Six hundred frames, as the text check below needs the whole greeting typed.
            FrameLoop.Run(600);
            var window = Shown("WINDOW - WELCOMEMESSAGE");
            // The greeting fits one page, typed out in full by now.
            Assert.AreEqual("Welcome, traveller! Tap groups of one colour to clear them, meet each level's goals and travel on.",
                Find(window, "messageText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "continueButton"));
            FrameLoop.Run(120);

            Assert.IsTrue(done);
            // Continue hands on through the callback; the welcome window itself stays current.
            Assert.AreEqual(WindowId.WELCOME_MESSAGE, Windows.CurrentPopupId);
        }

        [Test]
        public void TheBuyBoosterWindowShowsThePriceAndItsBuyButtonSpendsTheCoinsAddsTheBoosterAndClosesIt()
        {
            var start = _start;
            var windows = start.Context.Get<IWindowsManager>();
            var inventory = start.Context.Get<IInventoryManager>();
            var coins = inventory.Coins;
            var price = start.Context.Get<ICoinsShopManager>().GetShopItem(DorbeRo.Enums.GeneralItemId.LineBooster).cost;
            // Coins topped up to cover the price with 10 over: with 100 coins and a price of 50,
            // 160 before the buy and 110 after it.
            inventory.Add(DorbeRo.Enums.GeneralItemId.Coin, price + 10);
            var boosters = inventory.Count(DorbeRo.Enums.GeneralItemId.LineBooster);
            // As the game HUD opens it when a booster it has none of is tapped.
            windows.Open(WindowId.BUY_BOOSTER, new DorbeRo.UI.Windows.BuyBoosterWindowData(DorbeRo.Enums.GeneralItemId.LineBooster, WindowId.UNDEFINED));
            FrameLoop.Run(120);
            var window = Find(start.gameObject, "WINDOW - BUYBOOSTER(Clone)");
            Assert.AreEqual(price.ToString(), Find(window, "priceText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "buyButton"));
            FrameLoop.Run(120);

            Assert.AreEqual(coins + 10, inventory.Coins);
            Assert.AreEqual(boosters + 1, inventory.Count(DorbeRo.Enums.GeneralItemId.LineBooster));
            // The buy closes the window; no popup is current after it.
            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
        }

    }

    /// <summary>The map HUD's parts, as a returning player finds them on the running game's map.</summary>
    public class HudTests
    {
        private static GameObject Find(GameObject root, string name) => WindowsTests.Find(root, name);
        private static void Click(GameObject target) => WindowsTests.Click(target);

        /// <summary>What the tests' quits saved stays out of the next test.</summary>
        [TearDown]
        public void ForgetSaves() => GameStarts.ForgetSaves();

        /// <summary>A returning player past the first level (a new player's map HUD shows its edge panels from the second level on): a first
        /// start sets that progress through the game's managers and quits, which saves it; the next start's flow shows the wheel, then the
        /// level's start window, which the player closes, and leaves the map with its HUD.</summary>
        internal static Base.UI.BaseStartBehaviour OnTheMap(System.Action<BinaryConfigs> configure = null)
        {
            var start = GameStarts.StartAsNewUser(configure);
            FrameLoop.Run(60);
            Player.Program.Click("PrivacyPolicy.Button.NewUser");
            Assert.IsTrue(GameStarts.RunUntil(() => start.Context.Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
            var progress = start.Context.Get<Traveling.Managers.Map.IMapProgressManager>();
            // Levels 0 and 1: level 0 passed and level 1 opened, so the player stands on the
            // second level.
            foreach (var point in progress.Episodes.SelectMany(e => e.Points).Where(p => p.LevelIndex <= 1))
            {
                point.State = point.LevelIndex < 1 ? Traveling.Managers.Map.MapPointStates.Passed : Traveling.Managers.Map.MapPointStates.Opened;
                progress.ReportPoint(point);
            }
            start.Context.Get<IPlayerManager>().Level = 1;
            // Shown on the map once a player reaches level 2.
            start.Context.Get<IMapTutorialManager>().CompleteTutorial(TutorialIDS.StarChest);
            // The quit saves the progress, the level and the finished tutorial for the next start.
            GameStarts.Stop(start);

            start = GameStarts.StartWithSaves(configure);
            var windows = start.Context.Get<IWindowsManager>();
            Assert.IsTrue(GameStarts.RunUntil(() => start.Context.Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
            Assert.IsTrue(GameStarts.RunUntil(() => windows.CurrentPopupId == WindowId.WHEEL_OF_FORTUNE));
            FrameLoop.Run(60);
            Player.Program.Click("WINDOW - WHEELOFFORTUNE(Clone)/closeButton");
            Assert.IsTrue(GameStarts.RunUntil(() => windows.CurrentPopupId == WindowId.LEVEL_START));
            FrameLoop.Run(60);
            Player.Program.Click("WINDOW - LEVELSTART(Clone)/closeButton");
            // Idle with no window open: the map and its HUD are free to use.
            Assert.IsTrue(GameStarts.RunUntil(() => start.Context.Get<IMainStateFlowManager>().State == MainFlowStates.Idle && windows.TotalOpened == 0));
            FrameLoop.Run(60);
            return start;
        }

        /// <summary>
        /// The first active HUD view of type T under the start; a missing one fails here with a
        /// null reference rather than at an assert.
        /// </summary>
        private static GameObject Hud<T>(Base.UI.BaseStartBehaviour start) where T : Component => start.GetComponentInChildren<T>().gameObject;

        [Test]
        public void TheHudsCoinsPanelShowsTheCoinsFollowsThemAndOfflineItsButtonOpensTheNoConnectionWindow()
        {
            var start = OnTheMap();
            var inventory = start.Context.Get<IInventoryManager>();
            var panel = Hud<DorbeRo.UI.HUD.CoinsPanelView>(start);

            var text = Find(panel, "coinsText").GetComponent<TMPro.TMP_Text>();
            Assert.AreEqual(inventory.VisibleCoins.ToString(), text.text);
            inventory.AddCoins(25);
            // No frame runs in between: the text follows AddCoins at once.
            Assert.AreEqual(inventory.VisibleCoins.ToString(), text.text);

            // The device offline.
            Application.internetReachability = NetworkReachability.NotReachable;
            // Reachability is set back in finally, so a failing click leaves the device online for
            // later tests.
            try
            {
                Click(Find(panel, "button"));
                FrameLoop.Run(120);
            }
            finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
            // Offline, the coins button opens the no-connection confirmation.
            Assert.AreEqual(WindowId.CONFIRMATION, start.Context.Get<IWindowsManager>().CurrentPopupId);
            GameStarts.Stop(start);
        }

        [Test]
        public void TheBackKeyOverTheHudAsksToQuitAndPressedAgainClosesTheQuitWindow()
        {
            var start = OnTheMap();
            var windows = start.Context.Get<IWindowsManager>();
            var back = start.Context.Get<ExitManager>();

            // The first press over the map opens the quit window; the second closes it instead of
            // quitting.
            back.Press();
            FrameLoop.Run(120);
            Assert.AreEqual(WindowId.QUIT, windows.CurrentPopupId);

            back.Press();
            FrameLoop.Run(120);
            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            GameStarts.Stop(start);
        }

        [Test]
        public void TheHudsTeamButtonOpensTheClansWindowWithItsClanPagesAndItsCloseButtonClosesIt()
        {
            var start = OnTheMap();
            var windows = start.Context.Get<IWindowsManager>();

            Click(Find(Hud<DorbeRo.UI.HUD.TeamPanelView>(start), "button"));
            FrameLoop.Run(120);
            var window = Find(start.gameObject, "WINDOW - CLANS(Clone)");
            Assert.AreEqual(WindowId.CLANS, windows.CurrentPopupId);
            Assert.IsTrue(Find(window, "clanSystemPopup").activeSelf);

            Click(Find(window, "closeButton"));
            FrameLoop.Run(120);

            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            GameStarts.Stop(start);
        }

        [Test]
        public void TheAchieveRewardWindowFliesTheNewCoinsToTheHudsCoinsThenCallsBackAndCloses()
        {
            var start = OnTheMap();
            var windows = start.Context.Get<IWindowsManager>();
            var inventory = start.Context.Get<IInventoryManager>();
            inventory.Add(DorbeRo.Enums.GeneralItemId.Coin, 40);
            var text = Find(Hud<DorbeRo.UI.HUD.CoinsPanelView>(start), "coinsText").GetComponent<TMPro.TMP_Text>();
            // Add changes the coins but not the HUD's text, which waits for the window's flying
            // coins.
            Assert.AreNotEqual(inventory.Coins.ToString(), text.text);
            var called = false;
            // As the bank opens it once a purchase is granted.
            windows.Open(WindowId.ACHIEVE_REWARD, new AnimateAchieveRewardWindowData(() => called = true));
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Frames stepped with real time passing between them, until the window closes itself
            // or ten seconds go by; after that the asserts fail.
            while (windows.CurrentPopupId == WindowId.ACHIEVE_REWARD && clock.ElapsedMilliseconds < 10000) { FrameLoop.Step(); System.Threading.Thread.Sleep(2); }

            Assert.IsTrue(called);
            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            // Once the coins have flown, the visible count has caught up with the real one.
            Assert.AreEqual(inventory.Coins, inventory.VisibleCoins);
            Assert.AreEqual(inventory.Coins.ToString(), text.text);
            GameStarts.Stop(start);
        }
    }

    /// <summary>The daily wheel, as the map's flow shows it to a new player first.</summary>
    public class WheelTests
    {
        private Base.UI.BaseStartBehaviour _start;

        [SetUp]
        public void Start()
        {
            _start = GameStarts.StartAsNewUser();
            FrameLoop.Run(60);
            Player.Program.Click("PrivacyPolicy.Button.NewUser");
            Assert.IsTrue(GameStarts.RunUntil(() => _start.Context.Get<IWindowsManager>().CurrentPopupId == WindowId.WHEEL_OF_FORTUNE));
            FrameLoop.Run(60);
        }

        [TearDown]
        public void Stop()
        {
            GameStarts.Stop(_start);
            GameStarts.ForgetSaves();
        }

        [Test]
        public void TheDailyBonusWheelsFreeSpinShowsAndGivesThePrizeItStopsOn()
        {
            var wheel = _start.Context.Get<IWheelOfFortuneManager>();
            var inventory = _start.Context.Get<IInventoryManager>();
            var coins = inventory.Coins;
            var spins = inventory.Count(DorbeRo.Enums.GeneralItemId.Spin);
            var window = WindowsTests.Find(_start.gameObject, "WINDOW - WHEELOFFORTUNE(Clone)");

            WindowsTests.Click(WindowsTests.Find(window, "freeSpinButton"));
            FrameLoop.Run(300);
            // The stop clip's animation event, which the wheel's animator sends when it comes to rest.
            new GameObject("wheel").AddComponent<DorbeRo.Traveling.WheelOfFortune.WheelAnimationEvents>().SpinEnd();
            FrameLoop.Run(10);

            // The prize is not known beforehand: it is the one free-spin value equal to the coins
            // gained; none or two matching fail Single.
            var prize = wheel.GetIntervalConfig(DorbeRo.Traveling.WheelOfFortune.SpinType.Free).rewardsValues.Single(value => value == inventory.Coins - coins);
            Assert.IsTrue(WindowsTests.Find(window, "rewardWindow").activeSelf);
            Assert.AreEqual(prize.ToString(), WindowsTests.Find(window, "rewardText").GetComponent<UnityEngine.UI.TextOverride>().text);
            // The free spin uses up one Spin item.
            Assert.AreEqual(spins - 1, inventory.Count(DorbeRo.Enums.GeneralItemId.Spin));
        }
    }
}
