using System.Linq;
using Match2;
using Match2.Data;
using UnityEngine;
using NUnit.Framework;

namespace Tests.Match2Board
{
/// <summary>What the board's fixtures share: the waits of a test, under one bound, whether the board has settled, taps that meet a level's
/// goal, and the board's level reader, a static.</summary>
public static class BoardWaits
{
    /// <summary>All the waits of one test together, from its start.</summary>
    public const int BoundSeconds = 60;

    private static System.Diagnostics.Stopwatch _test = System.Diagnostics.Stopwatch.StartNew();

    /// <summary>At a test's start: its waits are bounded from now.</summary>
    public static void StartTest() => _test = System.Diagnostics.Stopwatch.StartNew();

    /// <summary>Frames until done (the board's waits run on the clock, not on frames), then a second more; past the test's bound the test fails.
    /// Gives the milliseconds waited.</summary>
    public static long RunUntil(System.Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        do
        {
            if (_test.Elapsed.TotalSeconds > BoundSeconds) Assert.Fail($"the board's waits took over {BoundSeconds} s");
            FrameLoop.Run(10);
        } while (!done());
        FrameLoop.Run(60);
        return clock.ElapsedMilliseconds;
    }

    /// <summary>A board cell's point in the world, as the board places its pieces.</summary>
    public static Vector3 Cell(Vector2Int cell)
    {
        var board = Contexts.sharedInstance.game.gameBoard;
        return new Vector3(cell.x * board.WidthItem + board.LeftUpPosField.x, -cell.y * board.HeightItem + board.LeftUpPosField.y);
    }

    /// <summary>Nothing falls or flies: every piece shown stands on its cell, and no power-up is active (the flag from which the board's
    /// PowerUpControllSystem tells that a power-up plays).</summary>
    public static bool Settled() => Object.FindObjectsOfType<Entitas.Unity.EntityLink>()
            .All(l => !(l.entity is GameEntity e) || !e.hasItemPosition || Vector3.Distance(l.transform.position, Cell(e.itemPosition.Value)) < 0.01f)
        && !Contexts.sharedInstance.game.GetGroup(GameMatcher.PowerUp).GetEntities().Any(e => e.powerUp.IsActive);

    public static GameEntity At(int column, int row) => Contexts.sharedInstance.game.GetEntityWithItemPosition(new Vector2Int(column, row));

    private static bool Same(GameEntity a, GameEntity b) => a != null && b != null && a.hasColor && b.hasColor && a.color.Value == b.color.Value
        && a.elementType.Value == ElementTypes.Cell && b.elementType.Value == ElementTypes.Cell;

    /// <summary>A cell of the first pair on the board, row by row, whose colour the filter takes.</summary>
    public static GameEntity Pair(System.Func<GameEntity, bool> colour) =>
        (from y in Enumerable.Range(0, Config.Rows) from x in Enumerable.Range(0, Config.Columns) let e = At(x, y)
         where e != null && e.hasColor && colour(e) && (Same(e, At(x + 1, y)) || Same(e, At(x, y + 1))) select e).FirstOrDefault();

    /// <summary>Taps at the screen point of the piece's cell once the board has settled, until the board takes it as a move (it
    /// takes none before a tutorial lets the piece through).</summary>
    public static void Tap(GameEntity piece)
    {
        var moves = Match2Events.CountMove;
        var screen = Camera.main.WorldToScreenPoint(Cell(piece.itemPosition.Value));
        Assert.IsTrue(GameStarts.RunUntil(() =>
        {
            if (Match2Events.CountMove == moves && Settled()) Input.Tap(new Vector2(screen.x, screen.y));
            FrameLoop.Run(10);
            return Match2Events.CountMove < moves;
        }));
    }

    /// <summary>Taps pairs of the goal's colour until the goal is met, as long as moves are left.</summary>
    public static void MeetTheGoal(LevelGoalInfo goal)
    {
        for (var moves = Match2Events.CountMove; moves > 0; moves--)
        {
            GameStarts.RunUntil(() => goal.CountGoal == 0 || Settled());
            if (goal.CountGoal == 0) return;
            // Any other pair when none of the goal's colour stands.
            Tap(Pair(e => e.color.Value == goal.Color) ?? Pair(e => true));
        }
    }

    /// <summary>LevelConfigService.Instance is made once, of the type that Config names when it is first asked for: a fixture that makes it
    /// leaves it unmade again, of the board's own type, so the next fixture's level is read by the reader that it names. The bridge's static
    /// note of the level last loaded goes with it, as in a new process: else a next start that selects that level loads none into the new reader.</summary>
    public static void ForgetLevelReader()
    {
        global::Match2.Config.SetLevelConfigServiceType<global::Match2.Services.LevelConfigService>();
        typeof(global::Match2.Services.LevelConfigService).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, null);
        typeof(DorbeRo.Managers.Match2Bridge).GetField("_localConfig", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, -1);
    }
}
}
