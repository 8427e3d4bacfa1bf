using System.Linq;
using DorbeRo.Managers;
using Match2;
using Base.Managers;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Match2Board
{
/// <summary>A level played as a player reaches it from the game's start scene (BoardLevel): Match2Manager sets the board up and opens the windows.</summary>
public class LevelFlowTests : BoardLevel
{
    private static void Click(GameObject target) => UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(target,
        new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);

    /// <summary>The level in the Game state with its field HUD; the boosters given are open, the last one also held once, as the player's
    /// saved inventory.</summary>
    private DorbeRo.UI.HUD.GameFooterPanelView StartLevelWithHud(int level, params DorbeRo.Enums.GeneralItemId[] open)
    {
        // As a won tutorial level opens the boosters; one of them is held.
        StartLevel(level, saved: () =>
        {
            var inventory = Get<IInventoryManager>();
            inventory.OpenBoosters.AddRange(open);
            inventory.Add(open.Last(), 1, true);
        });
        return Object.FindObjectOfType<DorbeRo.UI.HUD.GameFooterPanelView>();
    }

    /// <summary>A player past the first levels, in level 1: the settings button opens the level settings, whose mute icon shows what it
    /// turns off, whose music button toggles it and whose quit (offered past the first levels) opens the level quit window; then a booster
    /// not held opens its purchase and a held one is selected.</summary>
    [Test]
    public void TheLevelHudsButtonsOpenLevelSettingsBuyAMissingBoosterAndSelectAHeldOne()
    {
        var footer = StartLevelWithHud(1, DorbeRo.Enums.GeneralItemId.Eraser, DorbeRo.Enums.GeneralItemId.ColorMagnet);
        var windows = Get<IWindowsManager>();
        var boosters = footer.BoostersContainer.GetComponentsInChildren<DorbeRo.UI.Windows.HudBoosterItemView>(true);
        // Each button pressed once the HUD shows again, after the windows before have closed.
        void Press(Transform button)
        {
            windows.CloseAll();
            RunUntil(() => footer.gameObject.activeInHierarchy);
            Click(button.gameObject);
        }

        var settings = Get<ISettings>();
        var music = settings.Music;
        Press(footer.transform.Find("settingsButton"));
        Assert.AreEqual(WindowId.LEVEL_SETTINGS, windows.CurrentPopupId);
        var view = Object.FindObjectOfType<Traveling.UI.Windows.LevelSettings.LevelSettingsWindowView>();
        Assert.AreEqual(!music, view.MuteMusic.gameObject.activeSelf);
        // Once its show has played out (on the clock): a window closes only then.
        RunUntil(() => !windows.PopupController.IsAnimationPlay);
        Player.Program.Click("WINDOW - LEVELSETTINGS(Clone)/musicButton");
        Assert.AreEqual(!music, settings.Music);
        Assert.AreEqual(music, view.MuteMusic.gameObject.activeSelf);
        Player.Program.Click("WINDOW - LEVELSETTINGS(Clone)/quitButton");
        RunUntil(() => windows.CurrentPopupId == WindowId.LEVEL_QUIT);

        Press(boosters[0].transform.Find("actibeButton"));
        Assert.AreEqual(WindowId.BUY_BOOSTER, windows.CurrentPopupId);
        Press(boosters[1].transform.Find("actibeButton"));
        Assert.AreEqual(DorbeRo.Enums.GeneralItemId.ColorMagnet, Get<IMatch2Bridge>().SelectedAbility);
    }

    /// <summary>A player whose saved settings have the sound off starts a level: the level's own sounds are muted too.</summary>
    [Test]
    public void ALevelStartedWithTheSoundOffKeepsItsSoundsMuted()
    {
        StartLevel(1, saved: () => Get<ISettings>().SetSound(false));

        Assert.IsTrue(Match2Events.IsSoundsMuted);
    }

    /// <summary>What stands on the field, all its rows.</summary>
    private static System.Collections.Generic.IEnumerable<GameEntity> Board() =>
        Contexts.sharedInstance.game.GetEntities().Where(e => e.hasItemPosition);

    [Test]
    public void ABoosterChosenBeforeTheLevelIsPlacedOnTheBoardOnceTheGoalsWindowCloses()
    {
        var placedBefore = true;
        StartLevel(0, saved: () =>
        {
            var inventory = Get<IInventoryManager>();
            inventory.OpenBoosters.Add(DorbeRo.Enums.GeneralItemId.LineBooster);
            inventory.Add(DorbeRo.Enums.GeneralItemId.LineBooster, 1, true);
        }, chosen: () =>
        {
            // The level start window's first booster, the line booster, chosen; AddBoostersToSpawnTask hands it to the board.
            Click(GameObject.Find("WINDOW - LEVELSTART(Clone)").GetComponentsInChildren<DorbeRo.UI.Windows.BoosterItemView>(true)[0].transform.Find("actibeButton").gameObject);
            Get<IWindowsManager>().CLOSE += id => placedBefore &= id != WindowId.LEVEL_GOAL || Board().Any(e => e.hasPowerUp);
        });
        Assert.IsFalse(placedBefore);
        // Until it is placed and taken off the list (after its 0.3 s on the clock): the list outlives the level.
        RunUntil(() => Board().Any(e => e.hasPowerUp) && TakesTaps());

        var placed = Board().Single(e => e.hasPowerUp);
        Assert.IsTrue(placed.elementType.Value == global::Match2.Data.ElementTypes.LineHor || placed.elementType.Value == global::Match2.Data.ElementTypes.LineVert);
    }

    /// <summary>The board has settled and takes a tap: its touch lock is off, which it writes to the input context's touch-began flag,
    /// the one the touch system reads before it takes a tap.</summary>
    private static bool TakesTaps() => BoardWaits.Settled() && Contexts.sharedInstance.input.isTouchBegan;

    [Test]
    public void TheSixthLevelsTutorialPointsAnArrowAtEachCactusUntilItsContinue()
    {
        // A player on level 5 (the sixth) plays it: its tutorial marks the three cactuses of the top row, one arrow each, while its pop-up waits.
        StartLevel(5, own: 5);
        Transform[] Arrows() => Object.FindObjectsOfType<Transform>().Where(t => t.name == "TutorialArrowView(Clone)").ToArray();
        RunUntil(() => Arrows().Length == 3);
        var cactuses = Enumerable.Range(0, Config.Columns).Where(x => At(x, 0).elementType.Value == global::Match2.Data.ElementTypes.DropElement);
        CollectionAssert.AreEquivalent(cactuses.Select(x => Mathf.Round(BoardWaits.Cell(new Vector2Int(x, 0)).x * 100)), Arrows().Select(a => Mathf.Round(a.position.x * 100)));
        RunUntil(() =>
        {
            Player.Program.Click("Tutorial - Popup - Small(Clone)/button");
            return GameObject.Find("Tutorial - Popup - Small(Clone)") == null;
        });
        Assert.IsEmpty(Arrows());
    }

    [Test]
    public void RunningOutOfMovesInTheFirstLevelsLosesAtOnce()
    {
        // A player on the first level, the initial flow's levels not done yet, plays it: first the red pair that its tutorial has the
        // player match, and its goals' explanation, continued.
        StartLevel(0, own: 0);
        Tap(4, 4, () => GameObject.Find("Tutorial - Popup - Small(Clone)") != null);
        RunUntil(() =>
        {
            Player.Program.Click("Tutorial - Popup - Small(Clone)/button");
            return GameObject.Find("Tutorial - Popup - Small(Clone)") == null;
        });
        // Then pairs of any colour but the goal's until no move is left.
        for (var moves = Match2Events.CountMove; moves > 0; moves--)
        {
            var pair = (from x in Enumerable.Range(0, 9) from y in Enumerable.Range(0, 9)
                        let e = At(x, y)
                        where e.hasColor && e.color.Value != global::Match2.Data.ElementColors.Red && e.elementType.Value == global::Match2.Data.ElementTypes.Cell
                              && (x < 8 && At(x + 1, y).hasColor && At(x + 1, y).color.Value == e.color.Value || y < 8 && At(x, y + 1).hasColor && At(x, y + 1).color.Value == e.color.Value)
                        select (x, y)).First();
            RunUntil(TakesTaps);
            Tap(pair.x, pair.y, () => Match2Events.CountMove == moves - 1);
        }
        RunUntil(() => Get<ILastLevelResultManager>().Moves > 0 && Get<IWindowsManager>().CurrentPopupId != WindowId.UNDEFINED);
        // LoseLevelAction reports the loss and the retry window opens: no window offers more moves.
        Assert.AreEqual(WindowId.LEVEL_RETRY, Get<IWindowsManager>().CurrentPopupId);
        Assert.AreEqual(20, Get<ILastLevelResultManager>().Moves);
    }

    /// <summary>A player past the initial flow runs out of moves in level 2, on pairs that are not the goal's colour; the no more moves
    /// window's play-on: with too few coins it opens the bank for five moves, whose close brings the window back; with enough it buys them
    /// (900 coins in ShopData.json), closes the window and the level plays on.</summary>
    [Test]
    public void TheNoMoreMovesWindowsPlayOnOpensTheBankWithTooFewCoinsAndWithEnoughBuysFiveMovesAndPlaysOn()
    {
        StartLevel(2);
        var goal = Match2Events.LevelGoal.Single();
        while (Match2Events.CountMove > 0)
        {
            GameStarts.RunUntil(BoardWaits.Settled);
            BoardWaits.Tap(BoardWaits.Pair(e => e.color.Value != goal.Color));
        }
        var windows = Get<IWindowsManager>();
        bool Shown(WindowId id) => windows.CurrentPopupId == id && !windows.PopupController.IsAnimationPlay;
        RunUntil(() => Shown(WindowId.NO_MORE_MOVES));
        Assert.AreEqual("+5", Tests.Windows.WindowsTests.Find(GameObject.Find("WINDOW - NOMOREMOVES(Clone)"), "movesCount").GetComponent<TMPro.TMP_Text>().text);
        DorbeRo.UI.Windows.BankWindowData bank = null;
        windows.OPEN += (id, data) => bank = id == WindowId.BANK ? (DorbeRo.UI.Windows.BankWindowData)data : bank;
        const string playOn = "WINDOW - NOMOREMOVES(Clone)/bodyContainer/NoMoreMoves - Body(Clone)/button";
        var inventory = Get<IInventoryManager>();
        Assert.Less(inventory.Coins, 900);

        Player.Program.Click(playOn);
        RunUntil(() => Shown(WindowId.BANK));
        Assert.AreEqual(DorbeRo.Enums.GeneralItemId.Steps5, bank.ItemToAutoBuy);
        Assert.AreEqual(Locations.NoMoreMoves, bank.Location);
        Assert.AreEqual(0, Match2Events.CountMove);
        // Closed with nothing bought, the bank opens the window again.
        Player.Program.Click("WINDOW - BANK(Clone)/closeButton");
        RunUntil(() => Shown(WindowId.NO_MORE_MOVES));

        // The player then holds 1,500 coins, as the inventory manager keeps those a pack bought gives.
        inventory.AddCoins(1500 - inventory.Coins);
        Player.Program.Click(playOn);
        RunUntil(() => windows.TotalOpened == 0 && TakesTaps());
        Assert.AreEqual(600, inventory.Coins);
        Assert.AreEqual(5, Match2Events.CountMove);
        BoardWaits.Tap(BoardWaits.Pair(e => true));
        Assert.AreEqual(4, Match2Events.CountMove);
    }

    private static readonly DorbeRo.Enums.GeneralItemId[] HudBoosters =
        { DorbeRo.Enums.GeneralItemId.Eraser, DorbeRo.Enums.GeneralItemId.ColorMagnet, DorbeRo.Enums.GeneralItemId.RollingPin, DorbeRo.Enums.GeneralItemId.BoxOfSoda };

    /// <summary>The booster held picked from the HUD as a player does, then a tap on the first board cell that is its target; frames until
    /// it has played out, seen called at each look. The booster held is spent, no move is.</summary>
    private void UseBooster(DorbeRo.UI.HUD.GameFooterPanelView footer, DorbeRo.Enums.GeneralItemId item, System.Func<GameEntity, bool> target, System.Action seen = null)
    {
        Get<IWindowsManager>().CloseAll();
        RunUntil(() => footer.gameObject.activeInHierarchy && TakesTaps());
        Click(footer.BoostersContainer.GetComponentsInChildren<DorbeRo.UI.Windows.HudBoosterItemView>(true)[System.Array.IndexOf(HudBoosters, item)].transform.Find("actibeButton").gameObject);
        var moves = Match2Events.CountMove;
        var (column, row) = (from y in Enumerable.Range(0, 9) from x in Enumerable.Range(0, 9) where target(At(x, y)) select (x, y)).First();
        Tap(column, row, () => { seen?.Invoke(); return !Match2Events.IsAbilitySelect && !Match2Events.IsAbilityActive && BoardWaits.Settled(); });
        Assert.AreEqual(0, Get<IInventoryManager>().Inventory[item].Count);
        Assert.AreEqual(moves, Match2Events.CountMove);
        Assert.AreEqual(DorbeRo.Enums.GeneralItemId.None, Get<IMatch2Bridge>().SelectedAbility);
    }

    private static bool Red(GameEntity e) => e.hasColor && e.color.Value == global::Match2.Data.ElementColors.Red;
    private static bool Blue(GameEntity e) => e.hasColor && e.color.Value == global::Match2.Data.ElementColors.Blue;

    [Test]
    public void TheHammerBreaksTheTappedPieceAlone()
    {
        UseBooster(StartLevelWithHud(0, DorbeRo.Enums.GeneralItemId.Eraser), DorbeRo.Enums.GeneralItemId.Eraser, Red);
        var goal = Match2Events.LevelGoal[0];
        RunUntil(() => goal.CountGoal < 10);
        Assert.AreEqual(9, goal.CountGoal);
    }

    [Test]
    public void TheHammerOnAColouredEggFreesItsCellForThePieceAbove()
    {
        // Level 5's blue egg at (5, 8); the yellow cell above it falls into its cell.
        var footer = StartLevelWithHud(5, DorbeRo.Enums.GeneralItemId.Eraser);
        var above = At(5, 7);
        UseBooster(footer, DorbeRo.Enums.GeneralItemId.Eraser,
            e => e.hasElementType && e.elementType.Value == global::Match2.Data.ElementTypes.ColoredBall2);
        Assert.AreEqual(above, At(5, 8));
    }

    [Test]
    public void TheColorMagnetCollectsEveryPieceOfTheTappedColour()
    {
        var footer = StartLevelWithHud(0, DorbeRo.Enums.GeneralItemId.ColorMagnet);
        var blues = Contexts.sharedInstance.game.GetEntities().Count(Blue);
        var collected = 0;
        System.Action<DailyTaskTypeEvent> count = t => collected += t == DailyTaskTypeEvent.CollectBlueItems ? 1 : 0;
        Match2DailyTasksEvents.OnTaskProgressChange += count;
        UseBooster(footer, DorbeRo.Enums.GeneralItemId.ColorMagnet, Blue);
        Match2DailyTasksEvents.OnTaskProgressChange -= count;
        Assert.AreEqual(blues, collected);
        Assert.AreEqual(10, Match2Events.LevelGoal[0].CountGoal);
    }

    [Test]
    public void CrossFireworksFireAHorizontalAndAVerticalRocketFromTheTappedPiece()
    {
        var rockets = new System.Collections.Generic.HashSet<(Direction, Vector2)>();
        UseBooster(StartLevelWithHud(0, DorbeRo.Enums.GeneralItemId.RollingPin), DorbeRo.Enums.GeneralItemId.RollingPin, Red,
            () => rockets.UnionWith(Contexts.sharedInstance.game.GetEntities().Where(e => e.hasRocket).Select(e => (e.rocket.Direction, e.rocket.BornPosition))));
        CollectionAssert.AreEquivalent(new[] { (Direction.Horizontal, Vector2.zero), (Direction.Vertical, Vector2.zero) }, rockets);
        // The tapped red counts at once, then the rockets take the reds of its row and column.
        RunUntil(() => Match2Events.LevelGoal[0].CountGoal < 9);
        Assert.Less(Match2Events.LevelGoal[0].CountGoal, 9);
    }

    [Test]
    public void TheRocketMakerTurnsEveryPieceOfTheTappedColourIntoARocketAndFiresThem()
    {
        var footer = StartLevelWithHud(0, DorbeRo.Enums.GeneralItemId.BoxOfSoda);
        var blues = Contexts.sharedInstance.game.GetEntities().Count(Blue);
        var most = 0;
        UseBooster(footer, DorbeRo.Enums.GeneralItemId.BoxOfSoda, Blue, () => most = System.Math.Max(most, Board().Count(e => e.hasRocket)));
        Assert.AreEqual(blues, most);
        Assert.IsFalse(Board().Any(e => e.hasPowerUp));
    }

    [Test]
    public void AWonLevelsCompleteWindowShowsItsScoreAndItsNextButtonGoesBackToTheMapBehindTheLoadingScreenWhereTheNextLevelOpens()
    {
        // Level 2, the player's own (past the initial flow): its tutorial's bomb made from the group at (4, 5) and fired, then its goal met by taps.
        // The board's random refill seeded, so these taps win past the first star's score (unseeded, such wins scored 80 to 250).
        UnityEngine.Random.InitState(3);
        StartLevel(2, own: 2);
        BoardWaits.Tap(At(4, 5));
        BoardWaits.Tap(Board().First(e => e.hasBomb));
        BoardWaits.MeetTheGoal(Match2Events.LevelGoal.Single());
        var windows = Get<IWindowsManager>();
        RunUntil(() => windows.CurrentPopupId == WindowId.LEVEL_COMPLETE && !windows.PopupController.IsAnimationPlay);
        var window = GameObject.Find("WINDOW - LEVELCOMPLETE(Clone)");
        GameObject Find(string name) => Tests.Windows.WindowsTests.Find(window, name);
        var score = Get<ILastLevelResultManager>().Score;
        Assert.Greater(score, 0);
        Assert.AreEqual(score.ToString(), Find("scoresText").GetComponent<TMPro.TMP_Text>().text);
        Assert.AreEqual("Your score", Find("yourScoresText").GetComponent<TMPro.TMP_Text>().text);
        // A plain win reaches the level's first star score, and the window shows that star.
        Assert.GreaterOrEqual(Get<ILastLevelResultManager>().StarsInThisTry, 1);
        Assert.IsNotNull(Find("stasGO0"));

        var states = Get<IGameStateManager>();
        var loading = Get<Traveling.UI.Components.LoadingComponent>().LoadingView.gameObject;
        Assert.IsFalse(loading.activeInHierarchy);
        Click(Find("button"));
        var loadingFirst = false;
        RunUntil(() =>
        {
            loadingFirst |= states.Current == DorbeRo.Managers.GameState.Game && loading.activeInHierarchy;
            return states.Current == DorbeRo.Managers.GameState.Main;
        });
        Assert.IsTrue(loadingFirst);
        Assert.IsFalse(window.activeInHierarchy);
        // On the map, before its pop-ups, the win is played out: the level's point passed, the next one opened, the player on it and the
        // win no longer pending.
        RunUntil(() => Get<IMainStateFlowManager>().State is MainFlowStates.HierarchyPopUpsOpen or MainFlowStates.Idle);
        var progress = Get<Traveling.Managers.Map.IMapProgressManager>();
        Assert.AreEqual(Traveling.Managers.Map.MapPointStates.Passed, progress.GetPoint(2).State);
        Assert.AreEqual(Traveling.Managers.Map.MapPointStates.Opened, progress.GetPoint(3).State);
        Assert.AreEqual(3, Get<IPlayerManager>().Level);
        Assert.IsFalse(Get<ILastLevelResultManager>().IsHavePendingVictory);
    }

    /// <summary>An earlier level played again and won, its complete window left open as the game quits: the next start plays the pending
    /// win out on the map's progress, and the points after it that were passed stay passed, the player's own level the one open.</summary>
    [Test]
    public void AnEarlierLevelWonAgainAndLeftAtItsCompleteWindowKeepsThePointsAfterItPassedAtTheNextStart()
    {
        StartLevel(0, own: 2);
        BoardWaits.MeetTheGoal(Match2Events.LevelGoal.Single());
        var windows = Get<IWindowsManager>();
        RunUntil(() => windows.CurrentPopupId == WindowId.LEVEL_COMPLETE && !windows.PopupController.IsAnimationPlay);
        Assert.IsTrue(Get<ILastLevelResultManager>().IsHavePendingVictory);
        // The board unloaded as the process's end leaves none of it to the next start (its systems hold the shared board events).
        Get<IGameStateFlowManager>().UnLoad();
        GameStarts.Stop(Game);

        Game = GameStarts.StartWithSaves();
        RunUntil(() => Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen);
        var progress = Get<Traveling.Managers.Map.IMapProgressManager>();
        Assert.AreEqual(Traveling.Managers.Map.MapPointStates.Passed, progress.GetPoint(1).State);
        Assert.AreEqual(2, progress.MaxOpenedPoint.LevelIndex);
        Assert.AreEqual(2, Get<IPlayerManager>().Level);
    }
}
}
