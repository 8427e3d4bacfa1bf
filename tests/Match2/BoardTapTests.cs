using System.Collections.Generic;
using System.Linq;
using Match2;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Match2Board
{
/// <summary>A level on the board as the game sets it up (Match2Manager's setup, the HUD's goals), played by taps.</summary>
public abstract class BoardLevel
{
    private GameObject _camera, _events, _container, _hud, _root;
    private MVC.Unity.UnityStartBehaviour _start;
    private Traveling.TravelingMatch2StartBehaviour _board;

    protected void StartLevel(int level)
    {
        _camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // Sized as the start scene's camera: the whole board on the screen.
        _camera.AddComponent<Camera>().orthographicSize = Player.Program.BoardViewSize;
        _events = new GameObject("EventSystem");
        _events.AddComponent<UnityEngine.EventSystems.EventSystem>();
        Config.PrefabPaths = new PrefabPathLibrary();
        Config.SetLeftUpPosField(new Vector2(-5.1f, 3.7f));
        Config.DeltaPosField = new Vector2(0, Config.HeightCell);
        LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", DirectoryLoad.StreamingAssets);
        Match2Events.SetLevel(level);
        _container = new GameObject("Match2Container");
        _board = _container.AddComponent<Traveling.TravelingMatch2StartBehaviour>();
        _board.InitializedMatch2();
        // As Match2Manager.InitializeMatch2: the animation preferences from the animation settings manager.
        _root = new GameObject("Start");
        _start = _root.AddComponent<MVC.Unity.UnityStartBehaviour>();
        FrameLoop.Run(10);
        _start.Context.Install(new MVC.MVCBundle());
        _start.Context.Install(new Context.Link<DorbeRo.Managers.ManageableTaskScheduler, DorbeRo.Managers.IManageableTaskScheduler>(),
            new Context.Link<DorbeRo.Managers.AnimationSettingsManager, DorbeRo.Managers.IAnimationSettingsManager>());
        FrameLoop.Run(5);
        var animations = _start.Context.Get<DorbeRo.Managers.IAnimationSettingsManager>();
        _board.SetLevelAbilityAnimationPreferences(animations.GetSettings<Traveling.LevelAbilityAnimationPreferences>());
        _board.SetGoalAnimationPreferences(animations.GetSettings<Traveling.GoalAnimationPreferences>());
        _hud = new GameObject("Hud");
        var view = _hud.AddComponent<ViewHud>();
        _board.SetMatch2FinalizationView(view);
        view.Initialized();
        view.ListTarget = Match2Events.LevelGoal.Select(g => new GoalInfo { LevelGoalInfo = g, obj = new GameObject("Goal") }).ToList();
        FrameLoop.Run(60);
        Match2Events.IsInputBlock = false;
    }

    [SetUp]
    public void StartTheWaitsBound() => BoardWaits.StartTest();

    [TearDown]
    public void EndLevel()
    {
        _board.Dispose();
        foreach (var go in new[] { _camera, _events, _container, _hud, _root }) Object.Destroy(go);
        _start.Context.Dispose();
        FrameLoop.Run(1);
        BoardWaits.ForgetLevelReader();
    }

    protected static GameEntity At(int column, int row) => Contexts.sharedInstance.game.GetEntityWithItemPosition(new Vector2Int(column, row));

    /// <summary>A tap at the screen point of a board cell's view, then frames until the board settles.</summary>
    protected void Tap(int column, int row, System.Func<bool> settled = null)
    {
        var screen = Camera.main.WorldToScreenPoint(View(column, row).transform.position);
        Input.Tap(new Vector2(screen.x, screen.y));
        RunUntil(settled ?? (() => true));
    }

    protected BaseItemView View(int column, int row)
    {
        var services = (ServicesContext)typeof(Match2StartBehaviour).GetProperty("Services", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_board);
        return services.ItemViews.Pool.Get(At(column, row));
    }

    protected static long RunUntil(System.Func<bool> done) => BoardWaits.RunUntil(done);

    /// <summary>A plain cell with a same-colour neighbour: a tap there is a match.</summary>
    protected static bool Pair(int x, int y) => At(x, y).hasColor && At(x, y).elementType.Value == ElementTypes.Cell
        && new[] { (x - 1, y), (x + 1, y), (x, y - 1), (x, y + 1) }.Any(n => n.Item1 >= 0 && n.Item1 < 9 && n.Item2 >= 0 && n.Item2 < 9 && At(n.Item1, n.Item2).hasColor && At(n.Item1, n.Item2).color.Value == At(x, y).color.Value);
}

public class BoardTapTests : BoardLevel
{
    [Test]
    public void TapOnAGroupRemovesItRefillsTheColumnAndCountsDown()
    {
        StartLevel(0);
        var goal = Match2Events.LevelGoal[0];
        // Column 2 from the top: green, green, yellow, yellow, red, red; the red pair is the goal's colour.
        Tap(2, 4, () => goal.CountGoal == 8);
        Assert.AreEqual(19, Match2Events.CountMove);
        Assert.AreEqual(8, goal.CountGoal);
        Assert.AreEqual(ElementColors.Green, At(2, 2).color.Value);
        Assert.AreEqual(ElementColors.Yellow, At(2, 5).color.Value);
        Assert.AreEqual(View(1, 5).transform.position.y, View(2, 5).transform.position.y, 0.01f);
        Assert.IsTrue(At(2, 0).hasColor && At(2, 1).hasColor);
    }

    [Test]
    public void TapOnALoneElementChangesNothing()
    {
        StartLevel(0);
        // The top right element is green between a yellow and a red one.
        var lone = At(8, 0).creationIndex;
        Tap(8, 0);
        Assert.AreEqual(20, Match2Events.CountMove);
        Assert.AreEqual(lone, At(8, 0).creationIndex);
    }

    [Test]
    public void AHintShowsOnAGroupAfterTheIdleTime()
    {
        StartLevel(0);
        var board = (from x in Enumerable.Range(0, Config.Columns) from y in Enumerable.Range(0, Config.Rows) select (x, y)).ToList();
        // As Match2Manager does once the level's intro is over.
        Match2Events.IsRehafl = true;
        var idle = RunUntil(() => board.Any(c => ((ItemView)View(c.x, c.y)).ParticleMoveTip.isPlaying));
        var shown = board.Where(c => ((ItemView)View(c.x, c.y)).ParticleMoveTip.isPlaying).Select(c => At(c.x, c.y).color.Value).ToList();
        Assert.GreaterOrEqual(idle, CubePossibleMatchesService.MOVE_TIP_DELAY * 1000);
        Assert.GreaterOrEqual(shown.Count, 2);
        Assert.AreEqual(1, shown.Distinct().Count());
    }

    [Test]
    public void PairsNextToAnObstacleHitItUntilItBreaks()
    {
        StartLevel(1);
        var goal = Match2Events.LevelGoal[0];
        // Column 6, rows 2 to 6: five butterfly blockers of two generations; the red pair right of the top two hits both.
        Tap(7, 2, () => At(6, 2).gradation.RemainingCount == 1);
        Assert.AreEqual(new[] { 1, 1, 2 }, new[] { 2, 3, 4 }.Select(y => At(6, y).gradation.RemainingCount).ToArray());
        // Two more hits on the top one (a pair touching it, found on the refilled board) break it: its cell falls in.
        for (var hits = 0; hits < 2; hits++)
        {
            var moves = Match2Events.CountMove;
            var pair = new[] { (5, 2), (7, 2), (6, 1) }.First(c => Pair(c.Item1, c.Item2));
            Tap(pair.Item1, pair.Item2, () => Match2Events.CountMove == moves - 1 && At(6, 2).elementType.Value != ElementTypes.StaticBlocker || hits == 0 && At(6, 2).gradation.RemainingCount == 0);
        }
        Assert.AreEqual(ElementTypes.Cell, At(6, 2).elementType.Value);
        Assert.AreEqual(Enumerable.Range(2, 5).Count(y => At(6, y).elementType.Value == ElementTypes.StaticBlocker), goal.CountGoal);
    }

}
}
