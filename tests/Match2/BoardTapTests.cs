using System.Collections.Generic;
using System.Linq;
using Match2;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using DorbeRo.Managers;
using Traveling.Actions.Map;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Match2Board
{
/// <summary>A level on the board as a player reaches it: from the game's start scene, a player back whose saved progress is past the
/// level picks its point on the map, then the level start window's play button; the board is played by taps on the screen.</summary>
public abstract class BoardLevel
{
    protected Base.UI.BaseStartBehaviour Game;

    protected T Get<T>() where T : class => Game.Context.Get<T>();

    /// <summary>The level played by a player whose saved progress stands at the level after it, or at the level given (a player's own level
    /// runs its tutorial; the last shipped level, 11, has none and is played as the player's own). A first start
    /// sets that progress through the game's managers, and what saved sets, and quits, which saves it; the player's next start closes the
    /// daily wheel, picks the level on the map unless the flow has opened it (the player's own), makes the level start window's choices and
    /// plays it.</summary>
    protected void StartLevel(int level, int? own = null, System.Action saved = null, System.Action chosen = null)
    {
        var player = own ?? System.Math.Min(level + 1, 11);
        Game = GameStarts.StartAsNewUser();
        FrameLoop.Run(60);
        Player.Program.Click("PrivacyPolicy.Button.NewUser");
        Assert.IsTrue(GameStarts.RunUntil(() => Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
        var progress = Get<Traveling.Managers.Map.IMapProgressManager>();
        foreach (var point in progress.Episodes.SelectMany(e => e.Points).Where(p => p.LevelIndex <= player))
        {
            point.State = point.LevelIndex < player ? Traveling.Managers.Map.MapPointStates.Passed : Traveling.Managers.Map.MapPointStates.Opened;
            progress.ReportPoint(point);
        }
        Get<IPlayerManager>().Level = player;
        // Shown on the map once a player reaches level 2.
        Get<IMapTutorialManager>().CompleteTutorial(TutorialIDS.StarChest);
        saved?.Invoke();
        GameStarts.Stop(Game);

        Game = GameStarts.StartWithSaves();
        var windows = Get<Base.Managers.IWindowsManager>();
        Assert.IsTrue(GameStarts.RunUntil(() => Get<IMainStateFlowManager>().State == MainFlowStates.HierarchyPopUpsOpen));
        Assert.IsTrue(GameStarts.RunUntil(() => windows.CurrentPopupId == Base.Managers.WindowId.WHEEL_OF_FORTUNE));
        FrameLoop.Run(60);
        Player.Program.Click("WINDOW - WHEELOFFORTUNE(Clone)/closeButton");
        Assert.IsTrue(GameStarts.RunUntil(() => windows.CurrentPopupId == Base.Managers.WindowId.LEVEL_START));
        if (level != player)
        {
            FrameLoop.Run(60);
            Player.Program.Click("WINDOW - LEVELSTART(Clone)/closeButton");
            Assert.IsTrue(GameStarts.RunUntil(() => Get<IMainStateFlowManager>().State == MainFlowStates.Idle && windows.TotalOpened == 0));
            var point = Get<Traveling.Managers.Map.IMapNodeManager>().FindPoint(level);
            var camera = Get<ICamerasManager>().MapCamera;
            // A point out of the screen is first scrolled to, as a player drags the map.
            var y = camera.WorldToScreenPoint(point.Bounds.center).y;
            if (y < 0 || y > Screen.height)
                camera.transform.position = new Vector3(camera.transform.position.x, point.Bounds.center.y, camera.transform.position.z);
            var screen = camera.WorldToScreenPoint(point.Bounds.center);
            Input.Tap(new Vector2(screen.x, screen.y));
            Assert.IsTrue(GameStarts.RunUntil(() => windows.CurrentPopupId == Base.Managers.WindowId.LEVEL_START));
        }
        Assert.AreEqual(level, Get<IMatch2Bridge>().Match2SelectedIndex);
        FrameLoop.Run(60);
        chosen?.Invoke();
        var goalsShown = false;
        windows.CLOSE += id => goalsShown |= id == Base.Managers.WindowId.LEVEL_GOAL;
        Player.Program.Click("WINDOW - LEVELSTART(Clone)/body/playButton");
        RunUntil(() => goalsShown && !Match2Events.IsInputBlock);
    }

    [SetUp]
    public void StartTheWaitsBound() => BoardWaits.StartTest();

    [TearDown]
    public void EndLevel()
    {
        // The game on, even when the test failed midway: Game, or a next start that broke off before it took Game's place, or none.
        var game = Object.FindObjectOfType<Base.UI.BaseStartBehaviour>();
        // The board goes as the game state's flow unloads it: what it keeps statically is left for the next level.
        try { game?.Context.Get<IGameStateFlowManager>().UnLoad(); }
        finally
        {
            try { GameStarts.Stop(game); }
            finally
            {
                GameStarts.ForgetSaves();
                BoardWaits.ForgetLevelReader();
            }
        }
    }

    protected static GameEntity At(int column, int row) => BoardWaits.At(column, row);

    /// <summary>A tap at the screen point of a board cell's view, then frames until the board settles.</summary>
    protected void Tap(int column, int row, System.Func<bool> settled = null)
    {
        var screen = Camera.main.WorldToScreenPoint(View(column, row).transform.position);
        Input.Tap(new Vector2(screen.x, screen.y));
        RunUntil(settled ?? (() => true));
    }

    /// <summary>The view that shows the element on a board cell.</summary>
    protected static BaseItemView View(int column, int row) => Object.FindObjectsOfType<BaseItemView>().First(v => v.gameObject.activeInHierarchy && v.Entity == At(column, row));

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
        var idle = RunUntil(() => board.Any(c => ((ItemView)View(c.x, c.y)).ParticleMoveTip.isPlaying));
        var shown = board.Where(c => ((ItemView)View(c.x, c.y)).ParticleMoveTip.isPlaying).Select(c => At(c.x, c.y).color.Value).ToList();
        // The idle time runs on the clock from the board's settling, within the start's wait, whose last second of frames comes before this one.
        Assert.GreaterOrEqual(idle, (CubePossibleMatchesService.MOVE_TIP_DELAY - 1) * 1000);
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

    [Test]
    public void APieceAboveABlockerFallsOntoItNotThroughIt()
    {
        StartLevel(1);
        // Column 6, rows 2 to 6: butterfly blockers. The cells right above and below them are left empty, as a match leaves
        // a cell: the piece at the top falls one row, onto the blockers, not past them into the empty cell below.
        var piece = At(6, 0);
        At(6, 7).ReplaceGameBoardElement(TypeCell.empty);
        At(6, 1).ReplaceGameBoardElement(TypeCell.empty);
        FrameLoop.Run(120);
        Assert.AreEqual(new Vector2Int(6, 1), piece.itemPosition.Value);
    }

}
}
