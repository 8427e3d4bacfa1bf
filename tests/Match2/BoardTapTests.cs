using System.Collections.Generic;
using System.Linq;
using Match2;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using NUnit.Framework;
using UnityEngine;

namespace Match2Tests
{
/// <summary>A level on the board as the game sets it up (Match2Manager's setup, the HUD's goals), played by taps.</summary>
public class BoardTapTests
{
    private GameObject _camera, _events, _container, _hud, _root;
    private MVC.Unity.UnityStartBehaviour _start;
    private Traveling.TravelingMatch2StartBehaviour _board;

    private void StartLevel(int level)
    {
        _camera = new GameObject("Main Camera") { tag = "MainCamera" };
        _camera.AddComponent<Camera>();
        _events = new GameObject("EventSystem");
        _events.AddComponent<UnityEngine.EventSystems.EventSystem>();
        Config.PrefabPaths = new PrefabPathLibrary();
        Config.SetLeftUpPosField(new Vector2(-5.1f, 3.7f));
        Config.DeltaPosField = new Vector2(0, Config.HeightCell);
        LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", DirectoryLoad.Resources);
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

    [TearDown]
    public void EndLevel()
    {
        _board.Dispose();
        foreach (var go in new[] { _camera, _events, _container, _hud, _root }) Object.Destroy(go);
        _start.Context.Dispose();
        FrameLoop.Run(1);
    }

    private static GameEntity At(int column, int row) => Contexts.sharedInstance.game.GetEntityWithItemPosition(new Vector2Int(column, row));

    /// <summary>A tap at the screen point of a board cell's view, then frames until the board settles (its waits run on the clock).</summary>
    private void Tap(int column, int row, System.Func<bool> settled = null)
    {
        var services = (ServicesContext)typeof(Match2StartBehaviour).GetProperty("Services", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_board);
        var screen = Camera.main.WorldToScreenPoint(services.ItemViews.Pool.Get(At(column, row)).transform.position);
        Input.Tap(new Vector2(screen.x, screen.y));
        var clock = System.Diagnostics.Stopwatch.StartNew();
        do FrameLoop.Run(10); while (settled != null && !settled() && clock.ElapsedMilliseconds < 5000);
        FrameLoop.Run(60);
    }

    [Test]
    public void TapOnAGroupRemovesItRefillsTheColumnAndCountsDown()
    {
        StartLevel(1);
        var goal = Match2Events.LevelGoal[0];
        // Column 2 from the top: green, green, yellow, yellow, red, red; the red pair is the goal's colour.
        Tap(2, 4, () => goal.CountGoal == 8);
        Assert.AreEqual(19, Match2Events.CountMove);
        Assert.AreEqual(8, goal.CountGoal);
        Assert.AreEqual(ElementColors.Green, At(2, 2).color.Value);
        Assert.AreEqual(ElementColors.Yellow, At(2, 5).color.Value);
        Assert.IsTrue(At(2, 0).hasColor && At(2, 1).hasColor);
    }

    [Test]
    public void TapOnALoneElementChangesNothing()
    {
        StartLevel(1);
        var lone = At(8, 8).creationIndex;
        Tap(8, 8);
        Assert.AreEqual(20, Match2Events.CountMove);
        Assert.AreEqual(lone, At(8, 8).creationIndex);
    }

    [Test]
    public void ABigGroupMakesALinePowerUpThatATapFires()
    {
        StartLevel(3);
        // Rows 0 to 2 of columns 7 and 8: six red elements, the line power-up's group size in MatchConfig; it falls to row 2.
        Tap(7, 0);
        Assert.AreEqual(ElementTypes.LineHor, At(7, 2).elementType.Value);
        var row = Enumerable.Range(0, 9).Select(i => At(i, 2).creationIndex).ToList();
        var column = Enumerable.Range(0, 9).Select(i => At(7, i).creationIndex).ToList();
        Tap(7, 2);
        // Its direction is drawn at random: the whole row or the whole column is cleared and refilled.
        Assert.IsTrue(Enumerable.Range(0, 9).All(i => At(i, 2).creationIndex != row[i]) || Enumerable.Range(0, 9).All(i => At(7, i).creationIndex != column[i]));
        Assert.AreEqual(ElementTypes.Cell, At(7, 2).elementType.Value);
        Assert.AreEqual(18, Match2Events.CountMove);
    }
}
}
