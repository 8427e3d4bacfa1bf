using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Base.Managers;
using Base.UI.Components;
using Context;
using DorbeRo.Components;
using DorbeRo.Extensions;
using DorbeRo.Managers;
using DorbeRo.Traveling.TreasureChest;
using MVC.Managers;
using MVC.Unity;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using Traveling.UI.Windows;
using Object = UnityEngine.Object;

namespace Tests.Windows
{
    public class WindowsTests
    {
        private UnityStartBehaviour _start;
        private GameObject _popups;

        [SetUp]
        public void Start()
        {
            var root = new GameObject("Start");
            // As the scene holds them: the UI layers, a canvas a layer, and the blurred background.
            var layers = root.AddComponent<TravelingBlastUILayers>();
            var canvases = Enum.GetNames(typeof(UILayer)).Select(name => new GameObject(name)).ToArray();
            foreach (var canvas in canvases) canvas.transform.SetParent(root.transform, false);
            typeof(UILayers).GetField("_canvases", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layers, canvases);
            _popups = canvases[(int)UILayer.POPUP];
            var blur = root.AddComponent<BlurComponent>();

            _start = root.AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            // As the start behaviour and the game's extensions install them.
            _start.Context.Install(new Link(layers, typeof(IUILayers), "uiLayers"), blur, new Base.Extensions.BaseSpritePathProviderExtension(), new PrefabPathExtenstion(), new PrefabManager(),
                new Link<WindowsManager, IWindowsManager>(), new UILinkStorageManager(), new BasePopUpBlurManager(), new ExitManager(),
                new ActionManager(), new Link<Base.Managers.GameStateManager, IGameStateManager>(), new Link<AudioManager, IAudioManager>(), new Link<SoundManager, ISoundManager>(),
                new Link<TBLocalizationManager, ITBLocalizationManager>(), new Link<GameManager, IGameManager>(),
                new CharacterExtention(), new Link<LoadPrefabHelpManager, ILoadPrefabHelpManager>());
        }

        [TearDown]
        public void Stop()
        {
            Object.Destroy(_start.gameObject);
            _start.Context.Dispose();
            FrameLoop.Run(1);
        }

        /// <summary>What the tests' quits saved and the language a test chose stay out of the next test.</summary>
        [TearDown]
        public void ForgetSaves() => GameStarts.ForgetSaves();

        private IWindowsManager Windows => _start.Context.Get<IWindowsManager>();

        private GameObject Shown(string prefab) =>
            _popups.transform.Cast<Transform>().Select(t => t.gameObject).LastOrDefault(go => go.activeInHierarchy && go.name.StartsWith(prefab));

        private static void Click(GameObject target) =>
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
            Assert.AreEqual(WindowId.UNDEFINED, Windows.CurrentPopupId);
        }

        [Test]
        public void AWindowOpenedWhileAnotherIsOpenShowsAfterItCloses()
        {
            Windows.Open(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);
            Windows.Open(WindowId.CHANGE_EPISODE, new ChangeEpisodeData { NextEpisodesIds = new List<string>() });
            FrameLoop.Run(120);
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
            bool? hudVisible = null;
            _start.Context.Get<BasePopUpBlurManager>().HUD_VISIBLE += visible => hudVisible = visible;

            Windows.Open(WindowId.EPISODE_COMPLETED);
            FrameLoop.Run(120);
            Assert.AreEqual(false, hudVisible);

            Windows.CloseAll();
            FrameLoop.Run(120);
            Assert.AreEqual(true, hudVisible);
        }

        private static GameObject Find(GameObject root, string name) =>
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
            _start.Context.Install(new Link<DorbeRo.Traveling.Services.ConfirmationWindowService, DorbeRo.Traveling.Services.IConfirmationWindowService>());
            var closed = false;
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

        /// <summary>A tutorial as the game's level tutorials are built: steps queued in Do, run one after another.</summary>
        private sealed class WindowTutorial : DorbeRo.Tutorial.TutorialAction
        {
            public override bool Do()
            {
                AddAction(new DorbeRo.Tutorial.TutorialDIsableBack(true));
                AddAction(new DorbeRo.Tutorial.TutorialOpenWindowAction(WindowId.CHANGE_EPISODE,
                    new ChangeEpisodeData { NextEpisodesIds = new List<string>() }, true));
                AddAction(new DorbeRo.Tutorial.TutorialWaitForWindowClose(WindowId.CHANGE_EPISODE));
                AddAction(new DorbeRo.Tutorial.TutorialDIsableBack(false));
                Complete(true);
                return false;
            }
        }

        [Test]
        public void ATutorialLocksBackWhileItsWindowIsUpAndReleasesItStepByStep()
        {
            var tutorial = new WindowTutorial();
            bool? completed = null;
            tutorial.COMPLETE += success => completed = success;

            _start.Context.Get<ActionManager>().AddAction(tutorial);
            FrameLoop.Run(120);
            Assert.IsTrue(Windows.BackDisabled);
            Assert.IsNotNull(Shown("WINDOW - CHANGEEPISODE"));
            Assert.IsNull(completed);

            Click(Shown("WINDOW - CHANGEEPISODE").transform.Find("oneButton").gameObject);
            FrameLoop.Run(120);

            Assert.IsFalse(Windows.BackDisabled);
            Assert.AreEqual(true, completed);
        }

        /// <summary>The network as when the player is offline: no connection, nothing sent.</summary>
        public class Offline : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }

        /// <summary>A prefab as the window loads it.</summary>
        private T Prefab<T>(string prefab) where T : Component =>
            ((GameObject) _start.Context.Get<PrefabManager>().Get(prefab, true).Asset).GetComponentInChildren<T>(true);

        /// <summary>What a prefab holds and its blank placeholder leaves empty (lists of its parts).</summary>
        private static void Holds(object part, string field, object value)
        {
            var type = part.GetType();
            while (type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance) == null) type = type.BaseType;
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(part, value);
        }

        /// <summary>As the level header prefab holds them: its four goal slots.</summary>
        private void HeaderHoldsItsGoalSlots() => Holds(Prefab<DorbeRo.UI.Windows.LevelTargetsView>("TOPPANEL - WINDOWNAME"), "_targetElementViews",
            Enumerable.Range(0, 4).Select(i => new GameObject("target" + i).AddComponent<DorbeRo.UI.Windows.TargetElementView>()).ToList());

        private void InstallLives(int count)
        {
            HeaderHoldsItsGoalSlots();
            _start.Context.Install(new Link<ManageableTaskScheduler, IManageableTaskScheduler>(), new Link<PlayerManager, IPlayerManager>(),
                new Link<InitialFlowManager, IInitialFlowManager>(), new Link(DispatchProxy.Create<INetworkManager, Offline>(), typeof(INetworkManager)), new Link<LivesManager, ILivesManager>(), new Link<Match2Bridge, IMatch2Bridge>(),
                new Link<DorbeRo.Traveling.Managers.Ads.AdsManager, DorbeRo.Traveling.Managers.Ads.IAdsManager>());
            // The lives as a save gives them back at a start.
            ((ISavableManager) _start.Context.Get<ILivesManager>()).ApplySaveDTO(new LifeSaveDTO { LivesCount = count });
        }

        [Test]
        public void TheLevelRetryWindowsRetryWithNoLivesLeftOpensMoreLivesInItsPlace()
        {
            InstallLives(0);
            Windows.Open(WindowId.LEVEL_RETRY);
            FrameLoop.Run(120);
            var window = Shown("WINDOW - LEVELRETRY");
            Assert.IsNotNull(window);

            Click(Find(window, "retryButton"));
            FrameLoop.Run(240);

            Assert.IsNull(Shown("WINDOW - LEVELRETRY"));
            Assert.AreEqual(WindowId.MORE_LIVES, Windows.CurrentPopupId);
        }

        [Test]
        public void TheLevelRetryWindowsCloseButtonGoesBackToTheMapBehindTheLoadingScreen()
        {
            InstallLives(1);
            ((ISavableManager) _start.Context.Get<IPlayerManager>()).ApplySaveDTO(new PlayerSaveDTO { Level = 5 });
            _start.Context.Install(_start.gameObject.AddComponent<Traveling.UI.Components.LoadingComponent>(), new LoadingManager());
            var states = (Base.Managers.GameStateManager) _start.Context.Get<IGameStateManager>();
            // The main state's own flow (the map) waits on data that is not shipped: the state stands empty here.
            states.Map<Traveling.Actions.States.TemporaryState>(DorbeRo.Managers.GameState.Main);
            Windows.Open(WindowId.LEVEL_RETRY);
            FrameLoop.Run(120);

            Click(Find(Shown("WINDOW - LEVELRETRY"), "closeButton"));
            FrameLoop.Run(240);

            Assert.IsNull(Shown("WINDOW - LEVELRETRY"));
            Assert.AreEqual(DorbeRo.Managers.GameState.Main, states.Current);
        }

        [Test]
        public void TheGameLogoShowsAndClosesItselfOnceShown()
        {
            _start.Context.Install(new Link<PlayerManager, IPlayerManager>());
            var events = new List<string>();
            Windows.SHOW += id => events.Add("show " + id);
            Windows.HIDE += id => events.Add("hide " + id);

            Windows.Open(WindowId.GAME_LOGO);
            FrameLoop.Run(240);

            CollectionAssert.AreEqual(new[] { "show GAME_LOGO", "hide GAME_LOGO" }, events);
            Assert.IsNull(Shown("WINDOW - GAMELOGO"));
        }

        [Test]
        public void TheRewardsWindowsOpenButtonGivesItsRewardsAndClaimClosesIt()
        {
            _start.Context.Install(new Link<ManageableTaskScheduler, IManageableTaskScheduler>(), new Link<AnalyticManager, IAnalyticManager>(),
                new Link<CryptoManager, ICryptoManager>(), new Link<LocalDataManager, ILocalDataManager>(), new Link<InventoryManager, IInventoryManager>(),
                new Link<ServerDictionaryManager, IServerDictionaryManager>(), new Link<PlayerManager, IPlayerManager>(), new Link<IdentityManager, IIdentityManager>(),
                new Link(DispatchProxy.Create<INetworkManager, Offline>(), typeof(INetworkManager)));
            var inventory = _start.Context.Get<IInventoryManager>();
            var coins = inventory.Coins;
            // The window's area for one reward, with its one slot.
            var area = new GameObject("area").AddComponent<DorbeRo.UI.Windows.RewardsWindowAreaView>();
            Holds(area, "_slots", new List<RectTransform> { new GameObject("slot").AddComponent<RectTransform>() });
            Holds(Prefab<DorbeRo.UI.Windows.RewardsWindowView>("WINDOW - REWARDS").RewardsAnimator, "_areaViews", new List<DorbeRo.UI.Windows.RewardsWindowAreaView> { area });
            Windows.Open(WindowId.REWARDS, new DorbeRo.UI.Windows.RewardsWindowData { Type = DorbeRo.Enums.ChestType.Star,
                Rewards = new List<DorbeRo.VO.RewardItem> { new DorbeRo.VO.RewardItem { Id = DorbeRo.Enums.GeneralItemId.Coin, Quantity = 50 } } });
            FrameLoop.Run(600);
            var window = Shown("WINDOW - REWARDS");
            Assert.IsNotNull(window);

            Click(Find(window, "openButton"));
            FrameLoop.Run(600);
            Assert.AreEqual(coins + 50, inventory.Coins);

            Click(Find(window, "climeButton"));
            FrameLoop.Run(600);
            Assert.IsNull(Shown("WINDOW - REWARDS"));
            Assert.AreEqual(WindowId.ACHIEVE_REWARD, Windows.CurrentPopupId);
        }

        [Test]
        public void TheDailyBonusWheelsFreeSpinShowsAndGivesThePrizeItStopsOn()
        {
            _start.Context.Install(new Link<ManageableTaskScheduler, IManageableTaskScheduler>(), new Link<AnalyticManager, IAnalyticManager>(),
                new Link<CryptoManager, ICryptoManager>(), new Link<LocalDataManager, ILocalDataManager>(), new Link<InventoryManager, IInventoryManager>(),
                new Link<ServerDictionaryManager, IServerDictionaryManager>(), new Link<PlayerManager, IPlayerManager>(), new Link<IdentityManager, IIdentityManager>(),
                new Link(DispatchProxy.Create<INetworkManager, Offline>(), typeof(INetworkManager)),
                new Link<WheelOfFortuneManager, IWheelOfFortuneManager>(),
                new Link<BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon.IconService, BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon.IIconService>());
            var wheel = _start.Context.Get<IWheelOfFortuneManager>();
            ((IInitializeManager) wheel).Init();
            var inventory = _start.Context.Get<IInventoryManager>();
            Windows.Open(WindowId.WHEEL_OF_FORTUNE, new DorbeRo.Traveling.WheelOfFortune.WheelOfFortuneWindowData());
            FrameLoop.Run(120);
            var window = Shown("WINDOW - WHEELOFFORTUNE");

            Click(Find(window, "freeSpinButton"));
            FrameLoop.Run(300);
            // The stop clip's animation event, which the wheel's animator sends when it comes to rest.
            new GameObject("wheel").AddComponent<DorbeRo.Traveling.WheelOfFortune.WheelAnimationEvents>().SpinEnd();
            FrameLoop.Run(10);

            var prize = wheel.GetIntervalConfig(DorbeRo.Traveling.WheelOfFortune.SpinType.Free).rewardsValues.Single(value => value == inventory.Coins);
            Assert.IsTrue(Find(window, "rewardWindow").activeSelf);
            Assert.AreEqual(prize.ToString(), Find(window, "rewardText").GetComponent<UnityEngine.UI.TextOverride>().text);
            Assert.AreEqual(DorbeRo.Traveling.WheelOfFortune.WheelOfFortuneState.FreeSpinSpent, wheel.State);
        }

        [Test]
        public void TheHudsCoinsPanelShowsTheCoinsFollowsThemAndOfflineItsButtonOpensTheNoConnectionWindow()
        {
            _start.Context.Install(new Link<ManageableTaskScheduler, IManageableTaskScheduler>(), new Link<PlayerManager, IPlayerManager>(),
                new Link<AnalyticManager, IAnalyticManager>(), new Link<CryptoManager, ICryptoManager>(),
                new Link<LocalDataManager, ILocalDataManager>(), new Link<InventoryManager, IInventoryManager>(),
                new Link<ServerDictionaryManager, IServerDictionaryManager>(), new Link<IdentityManager, IIdentityManager>(),
                new Link<WheelOfFortuneManager, IWheelOfFortuneManager>(), new Link(DispatchProxy.Create<INetworkManager, Offline>(), typeof(INetworkManager)),
                new Link<DorbeRo.Traveling.Services.ConfirmationWindowService, DorbeRo.Traveling.Services.IConfirmationWindowService>());
            var inventory = _start.Context.Get<IInventoryManager>();
            // As the HUD's top panel binds its coins (the HUD itself gets no further than its event icons and lives, which ask for Config, which is not shipped).
            var panel = _start.Context.Get<PrefabManager>().Get("COINS - PANEL", true).Instantiate();
            var coins = new DorbeRo.UI.HUD.CoinsPanelMediator();
            _start.Context.Injector.Inject(coins);
            coins.Mediate(panel.GetComponent<DorbeRo.UI.HUD.CoinsPanelView>());
            coins.Show();

            var text = Find(panel, "coinsText").GetComponent<TMPro.TMP_Text>();
            Assert.AreEqual(inventory.VisibleCoins.ToString(), text.text);
            inventory.AddCoins(25);
            Assert.AreEqual(inventory.VisibleCoins.ToString(), text.text);

            Click(Find(panel, "button"));
            FrameLoop.Run(120);
            Assert.AreEqual(WindowId.CONFIRMATION, Windows.CurrentPopupId);
            Object.Destroy(panel);
        }

        [Test]
        public void TheLanguagesWindowListsTheLanguagesAndARowClickedSwitchesTheGameToItsLanguage()
        {
            _start.Context.Install(new Link<SettingsManager, ISettings>(), new DorbeRo.Traveling.Services.LanguageService());
            var localization = _start.Context.Get<ITBLocalizationManager>();
            Windows.Open(WindowId.LANGUAGES);
            FrameLoop.Run(120);

            var window = Shown("WINDOW - LANGUAGES");
            Assert.AreEqual("Choose a language", Find(window, "title").GetComponent<TMPro.TMP_Text>().text);
            var rows = window.GetComponentsInChildren<Casino.UI.Windows.LanguagesWindowItemView>();
            Assert.AreEqual(Enum.GetValues(typeof(GameLanguage)).Length, rows.Length);

            Click(rows[2].GetComponentInChildren<UnityEngine.UI.Toggle>().gameObject);
            FrameLoop.Run(10);
            Assert.AreEqual((GameLanguage) Enum.GetValues(typeof(GameLanguage)).GetValue(2), _start.Context.Get<ISettings>().Language);
            Assert.AreEqual(_start.Context.Get<ISettings>().Language, localization.Language);
        }

        [Test]
        public void TheSystemRewardWindowShowsTheSupportsMessageAndItsClaimGivesTheRewardAndOpensTheAchieveReward()
        {
            // The context the player's start builds, its network on the game server's stand-in, the player registered.
            var start = Player.Program.MakeStartScene().GetComponent<Base.UI.BaseStartBehaviour>();
            FrameLoop.Run(60);
            var registered = false;
            var register = new Traveling.Enumerators.Initial.CreateUserTask(start.Context.Injector);
            register.Complete += t => registered = true;
            start.Context.Get<IManageableTaskScheduler>().ExecuteImmediately(register);
            for (var i = 0; i < 600 && !registered; i++) { System.Threading.Thread.Sleep(5); FrameLoop.Step(); }
            var windows = start.Context.Get<IWindowsManager>();
            var inventory = start.Context.Get<IInventoryManager>();
            var coins = inventory.Coins;
            // The reward as the server's personal reward check answers it.
            start.Context.Get<Traveling.Managers.ISystemRewardManager>().ProcessResponse(new DorbeRo.DTO.PersonalReward.CheckPersonalRewardResponse {
                Rewards = new List<DorbeRo.DTO.PersonalReward.PersonalRewardDTO> { new DorbeRo.DTO.PersonalReward.PersonalRewardDTO {
                    ID = "r1", Boosters = new Dictionary<int, int> { { (int) DorbeRo.Enums.GeneralItemId.Coin, 40 } } } } });
            windows.Open(WindowId.SYSTEM_REWARD, new SequenceWindowData());
            FrameLoop.Run(120);

            var window = Find(start.gameObject, "WINDOW - SYSTEMREWARD(Clone)");
            Assert.AreEqual("A gift for you from our support team!", window.GetComponent<Traveling.UI.Windows.SystemReward.SystemRewardWindowView>().MessageText.text);
            Assert.AreEqual("40", window.GetComponentInChildren<Traveling.UI.Windows.Confirmation.ConfirmationItemWithText>().CountText.text);

            Click(Find(window, "closeButton"));
            for (var i = 0; i < 600 && windows.CurrentPopupId == WindowId.SYSTEM_REWARD; i++) { System.Threading.Thread.Sleep(5); FrameLoop.Step(); }
            FrameLoop.Run(120);

            Assert.AreEqual(coins + 40, inventory.Coins);
            Assert.AreEqual(WindowId.ACHIEVE_REWARD, windows.CurrentPopupId);
            Assert.IsNull(Find(start.gameObject, "WINDOW - SYSTEMREWARD(Clone)"));
            start.Context.Dispose();
            Object.Destroy(start.gameObject);
        }

        [Test]
        public void TheLevelCompleteWindowShowsTheScoreAndItsNextButtonGoesBackToTheMapBehindTheLoadingScreen()
        {
            // The first level won: the initial flow's last level, no friends' scores below the window yet.
            InstallLives(1);
            ((ISavableManager) _start.Context.Get<IPlayerManager>()).ApplySaveDTO(new PlayerSaveDTO { Level = 1 });
            _start.Context.Install(_start.gameObject.AddComponent<Traveling.UI.Components.LoadingComponent>(), new LoadingManager(),
                new Link<LastLevelResultManager, ILastLevelResultManager>(), new Link<AnalyticManager, IAnalyticManager>(), new DorbeRo.Managers.Analytics.TutorialAnalyticsManager(),
                new Link<Traveling.Managers.Map.MapAnimationManager, Traveling.Managers.Map.IMapAnimationManager>(), new Match2.Managers.Match2Manager());
            var states = (Base.Managers.GameStateManager) _start.Context.Get<IGameStateManager>();
            // The main state's own flow (the map) waits on data that is not shipped: the state stands empty here.
            states.Map<Traveling.Actions.States.TemporaryState>(DorbeRo.Managers.GameState.Main);
            _start.Context.Get<ILastLevelResultManager>().Score = 1234;
            // As Match2Manager.WinLevel opens it at the end of a won level.
            Windows.Open(WindowId.LEVEL_COMPLETE);
            FrameLoop.Run(120);
            var window = Shown("WINDOW - LEVELCOMPLETE");
            Assert.AreEqual("1234", Find(window, "scoresText").GetComponent<TMPro.TMP_Text>().text);
            Assert.AreEqual("Your score", Find(window, "yourScoresText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "button"));
            FrameLoop.Run(240);

            Assert.IsNull(Shown("WINDOW - LEVELCOMPLETE"));
            Assert.AreEqual(DorbeRo.Managers.GameState.Main, states.Current);
        }

        [Test]
        public void TheTopScoresRulesWindowShowsTheRulesAndItsContinueGoesOnWithTheSequenceThatOpenedIt()
        {
            _start.Context.Install(new Link<TopScoresManager, ITopScoresManager>());
            var completed = false;
            // As the top scores' pop-up sequence opens it.
            Windows.Open(WindowId.TOPSCORES_RULES, new DorbeRo.UI.Windows.TopScoresRulesWindowData { Sequence = new SequenceData { COMPLETED = () => completed = true } });
            FrameLoop.Run(120);
            var window = Shown("WINDOW - TOPSCORESRULES");
            Assert.AreEqual("Collect tickets to win competition", Find(window, "mainRulesDescriptionText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "continueButton"));
            FrameLoop.Run(120);

            Assert.IsTrue(completed);
            Assert.IsNull(Shown("WINDOW - TOPSCORESRULES"));
        }

        [Test]
        public void TheWelcomeMessageShowsTheGreetingAndItsContinueHandsOnToTheFirstSession()
        {
            _start.Context.Install(new Link<Match2Bridge, IMatch2Bridge>(), new Link<AnalyticManager, IAnalyticManager>(), new DorbeRo.Managers.Analytics.TutorialAnalyticsManager());
            var done = false;
            // As the first session's task opens it; its callback starts the first level.
            Windows.Open(WindowId.WELCOME_MESSAGE, new DorbeRo.UI.Windows.WelcomeMessageData { doneCallback = () => done = true });
            FrameLoop.Run(600);
            var window = Shown("WINDOW - WELCOMEMESSAGE");
            // The greeting fits one page, typed out in full by now.
            Assert.AreEqual("Welcome, traveller! Tap groups of one colour to clear them, meet each level's goals and travel on.",
                Find(window, "messageText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "continueButton"));
            FrameLoop.Run(120);

            Assert.IsTrue(done);
            Assert.AreEqual(WindowId.WELCOME_MESSAGE, Windows.CurrentPopupId);
        }

        [Test]
        public void TheBuyBoosterWindowShowsThePriceAndItsBuyButtonSpendsTheCoinsAddsTheBoosterAndClosesIt()
        {
            var start = Player.Program.MakeStartScene().GetComponent<Base.UI.BaseStartBehaviour>();
            FrameLoop.Run(60);
            var windows = start.Context.Get<IWindowsManager>();
            var inventory = start.Context.Get<IInventoryManager>();
            var price = start.Context.Get<ICoinsShopManager>().GetShopItem(DorbeRo.Enums.GeneralItemId.LineBooster).cost;
            inventory.Add(DorbeRo.Enums.GeneralItemId.Coin, price + 10);
            var boosters = inventory.Count(DorbeRo.Enums.GeneralItemId.LineBooster);
            // As the game HUD opens it when a booster it has none of is tapped.
            windows.Open(WindowId.BUY_BOOSTER, new DorbeRo.UI.Windows.BuyBoosterWindowData(DorbeRo.Enums.GeneralItemId.LineBooster, WindowId.UNDEFINED));
            FrameLoop.Run(120);
            var window = Find(start.gameObject, "WINDOW - BUYBOOSTER(Clone)");
            Assert.AreEqual(price.ToString(), Find(window, "priceText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "buyButton"));
            FrameLoop.Run(120);

            Assert.AreEqual(10, inventory.Coins);
            Assert.AreEqual(boosters + 1, inventory.Count(DorbeRo.Enums.GeneralItemId.LineBooster));
            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            start.Context.Dispose();
            Object.Destroy(start.gameObject);
        }

        [Test]
        public void TheBackKeyOverTheHudAsksToQuitAndPressedAgainClosesTheQuitWindow()
        {
            var start = GameStarts.Start();
            var windows = start.Context.Get<IWindowsManager>();
            // The main HUD of a first session (its edge panels come with the initial flow's last level).
            ((ISavableManager) start.Context.Get<IPlayerManager>()).ApplySaveDTO(new PlayerSaveDTO { Level = 0 });
            var hud = new DorbeRo.UI.HUD.MainHUDMediator();
            start.Context.Injector.Inject(hud);
            hud.Mediate(new GameObject("hud").AddComponent<DorbeRo.UI.HUD.MainHUDView>());
            var back = start.Context.Get<ExitManager>();

            back.Press();
            FrameLoop.Run(120);
            Assert.AreEqual(WindowId.QUIT, windows.CurrentPopupId);

            back.Press();
            FrameLoop.Run(120);
            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            hud.UnMediate();
            GameStarts.Stop(start);
        }

        [Test]
        public void TheTopScoresIconsFirstClickShowsTheWelcomeAndItsContinueOpensTheLevelStart()
        {
            var start = GameStarts.Start();
            var windows = start.Context.Get<IWindowsManager>();
            // As the HUD's top scores icon runs it when clicked.
            start.Context.Get<IManageableTaskScheduler>().ExecuteImmediately(new Traveling.Enumerators.TopScores.IconClickTopScoresHierarchyPopUpsOpenTask(start.Context.Injector));
            FrameLoop.Run(120);
            var window = Find(start.gameObject, "WINDOW - TOPSCORESWELCOME(Clone)");
            Assert.AreEqual("Welcome Text", Find(window, "welcomeText").GetComponent<TMPro.TMP_Text>().text);
            // The event's end is past: the timer stands at zero.
            Assert.AreEqual("00:00:00", Find(window, "timerText").GetComponent<TMPro.TMP_Text>().text);

            Click(Find(window, "continueButton"));
            FrameLoop.Run(120);

            Assert.AreEqual(WindowId.LEVEL_START, windows.CurrentPopupId);
            GameStarts.Stop(start);
        }

        [Test]
        public void OnceIntroducedTheTopScoresIconShowsTheLeaderboardAndItsRulesButtonOpensTheRules()
        {
            var start = GameStarts.Start();
            var windows = start.Context.Get<IWindowsManager>();
            start.Context.Get<ITopScoresManager>().ReportIntroduced(true);
            start.Context.Get<IManageableTaskScheduler>().ExecuteImmediately(new Traveling.Enumerators.TopScores.IconClickTopScoresHierarchyPopUpsOpenTask(start.Context.Injector));
            FrameLoop.Run(120);
            var window = Find(start.gameObject, "WINDOW - TOPSCORESLEADERBOARD(Clone)");
            var names = window.GetComponentsInChildren<Transform>().Where(t => t.name == "playerNameText").Select(t => t.GetComponent<TMPro.TMP_Text>().text).ToList();
            Assert.AreEqual(50, names.Count);
            Assert.AreEqual("Player_1", names[0]);

            Click(Find(window, "rulesButton"));
            FrameLoop.Run(120);

            Assert.AreEqual(WindowId.TOPSCORES_RULES, windows.CurrentPopupId);
            GameStarts.Stop(start);
        }

        [Test]
        public void TheHudsTeamButtonOpensTheClansWindowWithItsClanPagesAndItsCloseButtonClosesIt()
        {
            var start = GameStarts.Start();
            var windows = start.Context.Get<IWindowsManager>();
            // The HUD's bottom panel, as the main HUD binds it.
            var panel = new GameObject("bottom").AddComponent<DorbeRo.UI.HUD.MainHUDBottomPanelView>();
            var bottom = new DorbeRo.UI.HUD.MainHUDBottomPanelMediator();
            start.Context.Injector.Inject(bottom);
            bottom.Mediate(panel);
            bottom.Show();
            FrameLoop.Run(10);

            Click(Find(Find(panel.gameObject, "Button - Team(Clone)"), "button"));
            FrameLoop.Run(120);
            var window = Find(start.gameObject, "WINDOW - CLANS(Clone)");
            Assert.AreEqual(WindowId.CLANS, windows.CurrentPopupId);
            Assert.IsTrue(Find(window, "clanSystemPopup").activeSelf);

            Click(Find(window, "closeButton"));
            FrameLoop.Run(120);

            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            Object.Destroy(panel.gameObject);
            GameStarts.Stop(start);
        }

        [Test]
        public void TheAchieveRewardWindowFliesTheNewCoinsToTheHudsCoinsThenCallsBackAndCloses()
        {
            var start = GameStarts.Start();
            var windows = start.Context.Get<IWindowsManager>();
            var inventory = start.Context.Get<IInventoryManager>();
            // As the initialization flow's cameras step registers it, and the HUD's top panel links its coins.
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.SetParent(start.transform);
            start.Context.Get<ICamerasManager>().RegisterUICamera(Camera.main);
            var coins = start.Context.Get<PrefabManager>().Get("COINS - PANEL", true).Instantiate();
            var hud = new DorbeRo.UI.HUD.CoinsPanelMediator();
            start.Context.Injector.Inject(hud);
            hud.Mediate(coins.GetComponent<DorbeRo.UI.HUD.CoinsPanelView>());
            hud.Show();
            start.Context.Get<UILinkStorageManager>().Link(UILinkKey.BaseHudTopPanel_Coins, coins.GetComponent<DorbeRo.UI.HUD.CoinsPanelView>());
            inventory.Add(DorbeRo.Enums.GeneralItemId.Coin, 40);
            var text = Find(coins, "coinsText").GetComponent<TMPro.TMP_Text>();
            Assert.AreNotEqual(inventory.Coins.ToString(), text.text);
            var called = false;
            // As the bank opens it once a purchase is granted.
            windows.Open(WindowId.ACHIEVE_REWARD, new AnimateAchieveRewardWindowData(() => called = true));
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (windows.CurrentPopupId == WindowId.ACHIEVE_REWARD && clock.ElapsedMilliseconds < 10000) { FrameLoop.Step(); System.Threading.Thread.Sleep(2); }

            Assert.IsTrue(called);
            Assert.AreEqual(WindowId.UNDEFINED, windows.CurrentPopupId);
            Assert.AreEqual(inventory.Coins, inventory.VisibleCoins);
            Assert.AreEqual(inventory.Coins.ToString(), text.text);
            Object.Destroy(coins);
            GameStarts.Stop(start);
        }

        private IMapTutorialManager InstallMapTutorials(UnityStartBehaviour start)
        {
            // As the game's manager extension installs them: the save manager before the processor.
            start.Context.Install(new Link<SaveManager, ISaveManager>(), new Link<ManageableTaskScheduler, IManageableTaskScheduler>(),
                new DorbeRo.Processors.SerializableProcessorManager(), new Link<StarChestManager, IStarChestManager>());
            // As the start scene carries them: its main camera, and on its object the fade and the tutorial cameras.
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.SetParent(start.transform);
            var fade = start.gameObject.AddComponent<Traveling.UI.Components.FadeComponent>();
            var camera = start.gameObject.AddComponent<Traveling.UI.Components.TutorialCameraComponent>();
            start.Context.Install(fade, camera, new Link<PlayerManager, IPlayerManager>(), new Link<AnalyticManager, IAnalyticManager>(),
                new DorbeRo.Managers.Analytics.TutorialAnalyticsManager(), new Link<Dorbero.Managers.Fade.FadeManager, Dorbero.Managers.Fade.IFadeManager>(),
                new Link<Traveling.Managers.Tutorials.TutorialCleanupManager, Traveling.Managers.Tutorials.ITutorialCleanupManager>(),
                new Link<MapTutorialManager, IMapTutorialManager>());
            // Past level 2, where the star chest tutorial comes first.
            ((ISavableManager) start.Context.Get<IPlayerManager>()).ApplySaveDTO(new PlayerSaveDTO { Level = 5 });
            return start.Context.Get<IMapTutorialManager>();
        }

        [Test]
        public void AMapTutorialLocksTheUiPointsAtItsTargetReleasesItWhenTheTargetIsTappedAndDoesNotComeBackOnTheNextStart()
        {
            var tutorials = InstallMapTutorials(_start);
            ((ISavableManager) tutorials).ApplySaveDTO(null);
            var fade = _start.GetComponent<Traveling.UI.Components.FadeComponent>();
            // The HUD's star chest icon, as its right panel links it.
            var chest = new GameObject("chest").AddComponent<DorbeRo.UI.HUD.StarChestPanelView>();
            chest.transform.SetParent(_popups.transform.parent, false);
            chest.transform.localPosition = new Vector3(300, 500, 0);
            _start.Context.Get<UILinkStorageManager>().Link(UILinkKey.BaseHudRightPanel_StarChest, chest);

            tutorials.StartTutorial();
            FrameLoop.Run(120);

            Assert.IsTrue(fade.Fade.raycastTarget);
            Assert.IsTrue(Windows.BackDisabled);
            var arrow = Find(_start.gameObject, "TUTORIALARROWVIEW(Clone)");
            Assert.AreEqual(chest.transform.TransformPoint(new Vector3(-160f, 11f, 0)), arrow.transform.position);
            var popup = _start.GetComponentsInChildren<DorbeRo.UI.Tutorial.TutorialPopupView>().Single();
            Assert.AreEqual("Earn stars on the levels to fill the star chest.", popup.Text);

            Click(chest.gameObject);
            FrameLoop.Run(120);

            Assert.IsFalse(fade.Fade.raycastTarget);
            Assert.IsFalse(Windows.BackDisabled);
            Assert.IsNull(Find(_start.gameObject, "TUTORIALARROWVIEW(Clone)"));
            CollectionAssert.AreEqual(new[] { TutorialIDS.StarChest }, tutorials.CompletedTutorials);

            _start.GetComponent<UnityApplicationBehaviour>().FireApplicationQuit();
            var next = new GameObject("Start").AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            var nextTutorials = InstallMapTutorials(next);
            next.Context.Get<IManageableTaskScheduler>().QueueTask(new Traveling.Enumerators.ModelStore.LoadModelsTask(next.Context.Injector));
            FrameLoop.Run(5);
            // The star chest tutorial is done; the next one (opening the chest) is up.
            Assert.AreEqual(TutorialIDS.StarChestOpen, nextTutorials.GetCurrentTutorial());
            Object.Destroy(next.gameObject);
            next.Context.Dispose();
        }
}
}
