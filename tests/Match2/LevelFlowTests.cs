using System.Linq;
using Base.UI;
using DorbeRo.Managers;
using Match2;
using Match2.Managers;
using Base.Managers;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Match2Board
{
/// <summary>A level played in the game's own context, as the start builds it: Match2Manager sets the board up and opens the windows.</summary>
public class LevelFlowTests
{
    private GameObject _root;
    private BaseStartBehaviour _start;
    private bool _autoIncrement;

    private T Get<T>() where T : class => _start.Context.Get<T>();

    [SetUp]
    public void StartGame()
    {
        BoardWaits.StartTest();
        _autoIncrement = Match2Events.AutoIncrement;
        _root = Player.Program.MakeStartScene();
        _start = _root.GetComponent<BaseStartBehaviour>();
        FrameLoop.Run(60);
        // The initialization flow stops before it loads the models (no Config ships): load them as it would.
        Get<IManageableTaskScheduler>().QueueTask(new Traveling.Enumerators.ModelStore.LoadModelsTask(_start.Context.Injector));
        FrameLoop.Run(5);
        // A player past the first level, which the tests play again: its tutorial (GameTutorialManager's case 0) does not run.
        Get<IPlayerManager>().Level = 1;
    }

    /// <summary>The game state flow of a level: Match2Manager sets the board up, the goals window opens; closing it starts play.</summary>
    private void StartLevel(int level, bool inGameState = false)
    {
        // As the initialization flow's cameras and PreloadMatch2 steps do (the flow stops before them: no Config ships).
        global::Match2.Utilities.CameraHelper.SetUICamera(Camera.main);
        global::Match2.Utilities.CameraHelper.SetWorldCamera(Camera.main);
        Match2Events.AutoIncrement = false;
        Config.PrefabPaths = new PrefabPathLibrary();
        Config.SetLevelConfigServiceType<Traveling.Match2.Services.TravelingLevelConfigService>();
        global::Match2.Services.LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", global::Match2.Services.DirectoryLoad.Resources);
        Get<IMatch2Bridge>().Match2SelectedIndex = level;
        if (inGameState)
        {
            // As StartRegularGameTask ends: the Game state loads the level and shows the field HUD, which hands Match2Manager its goals.
            Get<IGameStateManager>().Current = DorbeRo.Managers.GameState.Game;
            FrameLoop.Run(120);
            return;
        }
        Get<IGameStateFlowManager>().Load();
        // As the game HUD hands Match2Manager its goals view.
        var hud = new GameObject("Hud").AddComponent<global::Match2.Views.ViewHud>();
        Get<Match2Manager>().SetupGoals(hud, Match2Events.LevelGoal.Select(g => new global::Match2.Services.GoalInfo { LevelGoalInfo = g, obj = new GameObject("Goal") }).ToList());
        FrameLoop.Run(120);
    }

    private static void Click(GameObject target) => UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(target,
        new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);

    /// <summary>The level in the Game state with its field HUD; the boosters given are open, the last one also held once.</summary>
    private DorbeRo.UI.HUD.GameFooterPanelView StartLevelWithHud(int level, params DorbeRo.Enums.GeneralItemId[] open)
    {
        // As a won tutorial level opens the boosters; one of them is held.
        var inventory = Get<IInventoryManager>();
        inventory.OpenBoosters.AddRange(open);
        inventory.Add(open.Last(), 1, true);
        StartLevel(level, inGameState: true);
        return _root.GetComponentInChildren<DorbeRo.UI.HUD.GameFooterPanelView>(true);
    }

    [Test]
    public void TheLevelHudsButtonsOpenLevelSettingsBuyAMissingBoosterAndSelectAHeldOne()
    {
        var footer = StartLevelWithHud(0, DorbeRo.Enums.GeneralItemId.Eraser, DorbeRo.Enums.GeneralItemId.ColorMagnet);
        var windows = Get<IWindowsManager>();
        var boosters = footer.BoostersContainer.GetComponentsInChildren<DorbeRo.UI.Windows.HudBoosterItemView>(true);
        foreach (var (button, opens) in new[] { (footer.transform.Find("settingsButton"), WindowId.LEVEL_SETTINGS), (boosters[0].transform.Find("actibeButton"), WindowId.BUY_BOOSTER) })
        {
            // The HUD shows again once the window before has closed.
            windows.CloseAll();
            RunUntil(() => footer.gameObject.activeInHierarchy);
            Click(button.gameObject);
            Assert.AreEqual(opens, windows.CurrentPopupId);
        }
        windows.CloseAll();
        RunUntil(() => footer.gameObject.activeInHierarchy);
        Click(boosters[1].transform.Find("actibeButton").gameObject);
        Assert.AreEqual(DorbeRo.Enums.GeneralItemId.ColorMagnet, Get<IMatch2Bridge>().SelectedAbility);
    }

    [TearDown]
    public void Stop()
    {
        Get<IGameStateFlowManager>().UnLoad();
        _start.Context.Dispose();
        Object.Destroy(_root);
        FrameLoop.Run(1);
        Match2Events.AutoIncrement = _autoIncrement;
        BoardWaits.ForgetLevelReader();
    }

    private static GameEntity At(int column, int row) => Contexts.sharedInstance.game.GetEntityWithItemPosition(new Vector2Int(column, row));

    /// <summary>What stands on the field, all its rows.</summary>
    private static System.Collections.Generic.IEnumerable<GameEntity> Board() =>
        Contexts.sharedInstance.game.GetEntities().Where(e => e.hasItemPosition);

    private static void RunUntil(System.Func<bool> done) => BoardWaits.RunUntil(done);

    [Test]
    public void ABoosterChosenBeforeTheLevelIsPlacedOnTheBoardOnceTheGoalsWindowCloses()
    {
        StartLevel(0);
        // As AddBoostersToSpawnTask ends (Match2Manager queues it; it stops before, at the crown rush's config, which is not shipped).
        Get<IMatch2Bridge>().SetBonusPowerUps(new System.Collections.Generic.List<global::Match2.PowerUp> { global::Match2.PowerUp.LinePowerUp });
        FrameLoop.Run(60);
        Assert.IsFalse(Board().Any(e => e.hasPowerUp));

        Get<IWindowsManager>().Close(WindowId.LEVEL_GOAL);
        // Until it is placed and taken off the list (after its 0.3 s on the clock): the list outlives the level.
        RunUntil(() => Board().Any(e => e.hasPowerUp) && !Services().GameBoard.LockTouch);

        var placed = Board().Single(e => e.hasPowerUp);
        Assert.IsTrue(placed.elementType.Value == global::Match2.Data.ElementTypes.LineHor || placed.elementType.Value == global::Match2.Data.ElementTypes.LineVert);
    }

    private static global::Match2.Services.ServicesContext Services() => (global::Match2.Services.ServicesContext)typeof(Match2StartBehaviour)
        .GetProperty("Services", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameObject.Find("Match2Container").GetComponent<Match2StartBehaviour>());

    /// <summary>A tap at the screen point of a board cell's view, then frames until the board settles.</summary>
    private void Tap(int column, int row, System.Func<bool> settled)
    {
        var screen = Camera.main.WorldToScreenPoint(Services().ItemViews.Pool.Get(At(column, row)).transform.position);
        Input.Tap(new Vector2(screen.x, screen.y));
        RunUntil(settled);
    }

    /// <summary>A level from the goals window on; the windows closed from then on are listed.</summary>
    private System.Collections.Generic.List<WindowId> PlayLevel(int level)
    {
        StartLevel(level);
        Get<IWindowsManager>().Close(WindowId.LEVEL_GOAL);
        RunUntil(() => !Match2Events.IsInputBlock);
        var closed = new System.Collections.Generic.List<WindowId>();
        Get<IWindowsManager>().CLOSE += closed.Add;
        return closed;
    }

    [Test]
    public void MeetingTheGoalsShowsTheLogoThenFinishesTheLevelWithTheMovesLeftAsBonuses()
    {
        var finished = 0;
        System.Action onFinish = () => finished++;
        Match2Events.OnFinishGame += onFinish;
        var closed = PlayLevel(0);
        var goal = Match2Events.LevelGoal[0];
        // Five red pairs, each with no red next to it: ten reds.
        foreach (var (column, row) in new[] { (0, 0), (4, 0), (2, 4), (4, 4), (1, 6) })
        {
            var left = goal.CountGoal - 2;
            // The board takes touches once its own start (timed on the clock) lets them through.
            RunUntil(() => !Services().GameBoard.LockTouch);
            Tap(column, row, () => goal.CountGoal == left);
        }
        RunUntil(() => finished > 0);
        Match2Events.OnFinishGame -= onFinish;
        // Then Match2Manager.WinLevel's action stops at the crown rush's config (not shipped) before LEVEL_COMPLETE opens.
        Assert.AreEqual(new[] { WindowId.GAME_LOGO }, closed);
        Assert.AreEqual(1, finished);
        Assert.AreEqual(0, Match2Events.CountMove);
    }

    /// <summary>Taps on pairs of any colour but the goal's until no move is left.</summary>
    private void RunOutOfMoves(System.Func<bool> ended)
    {
        for (var moves = Match2Events.CountMove; moves > 0; moves--)
        {
            var pair = (from x in Enumerable.Range(0, 9) from y in Enumerable.Range(0, 9)
                        let e = At(x, y)
                        where e.hasColor && e.color.Value != global::Match2.Data.ElementColors.Red && e.elementType.Value == global::Match2.Data.ElementTypes.Cell
                              && (x < 8 && At(x + 1, y).hasColor && At(x + 1, y).color.Value == e.color.Value || y < 8 && At(x, y + 1).hasColor && At(x, y + 1).color.Value == e.color.Value)
                        select (x, y)).First();
            RunUntil(() => !Services().GameBoard.LockTouch);
            Tap(pair.x, pair.y, () => Match2Events.CountMove == moves - 1);
        }
        RunUntil(ended);
    }

    [Test]
    public void RunningOutOfMovesPastTheFirstLevelsOpensNoMoreMoves()
    {
        Get<IPlayerManager>().Level = 2;
        PlayLevel(0);
        RunOutOfMoves(() => Get<IWindowsManager>().CurrentPopupId != WindowId.UNDEFINED);
        Assert.AreEqual(WindowId.NO_MORE_MOVES, Get<IWindowsManager>().CurrentPopupId);
    }

    [Test]
    public void RunningOutOfMovesInTheFirstLevelsLosesAtOnce()
    {
        // A player on the second level: the initial flow's levels are not done yet.
        Get<IPlayerManager>().Level = 1;
        PlayLevel(0);
        RunOutOfMoves(() => Get<ILastLevelResultManager>().Moves > 0);
        // LoseLevelAction reports the loss, then stops at the crown rush's config (not shipped) before LEVEL_RETRY opens: no window
        // offers more moves, none opens.
        Assert.AreEqual(WindowId.UNDEFINED, Get<IWindowsManager>().CurrentPopupId);
        Assert.AreEqual(20, Get<ILastLevelResultManager>().Moves);
    }

    private static readonly DorbeRo.Enums.GeneralItemId[] HudBoosters =
        { DorbeRo.Enums.GeneralItemId.Eraser, DorbeRo.Enums.GeneralItemId.ColorMagnet, DorbeRo.Enums.GeneralItemId.RollingPin, DorbeRo.Enums.GeneralItemId.BoxOfSoda };

    /// <summary>The booster held picked from the HUD as a player does, then a tap on the first board cell that is its target; frames until
    /// it has played out, seen called at each look. The booster held is spent, no move is.</summary>
    private void UseBooster(DorbeRo.UI.HUD.GameFooterPanelView footer, DorbeRo.Enums.GeneralItemId item, System.Func<GameEntity, bool> target, System.Action seen = null)
    {
        Get<IWindowsManager>().CloseAll();
        RunUntil(() => footer.gameObject.activeInHierarchy && !Services().GameBoard.LockTouch);
        Click(footer.BoostersContainer.GetComponentsInChildren<DorbeRo.UI.Windows.HudBoosterItemView>(true)[System.Array.IndexOf(HudBoosters, item)].transform.Find("actibeButton").gameObject);
        var (board, moves) = (Services().GameBoardEvents, Match2Events.CountMove);
        var (column, row) = (from y in Enumerable.Range(0, 9) from x in Enumerable.Range(0, 9) where target(At(x, y)) select (x, y)).First();
        Tap(column, row, () => { seen?.Invoke(); return !Match2Events.IsAbilitySelect && !Match2Events.IsAbilityActive && !board.IsMovingItems && !board.IsPlayPowerUp; });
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
}
}
