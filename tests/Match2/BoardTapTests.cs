using System.Collections.Generic;
using System.Linq;
using Match2;
using Match2.Services;
using Match2.Views;
using NUnit.Framework;
using UnityEngine;

namespace Match2Tests
{
/// <summary>Level 1 on the board as the game sets it up (Match2Manager's setup, the HUD's goals), played by taps.</summary>
public class BoardTapTests
{
    private GameObject _camera, _events, _container, _hud;
    private Traveling.TravelingMatch2StartBehaviour _board;

    [SetUp]
    public void StartLevel()
    {
        _camera = new GameObject("Main Camera") { tag = "MainCamera" };
        _camera.AddComponent<Camera>();
        _events = new GameObject("EventSystem");
        _events.AddComponent<UnityEngine.EventSystems.EventSystem>();
        Config.PrefabPaths = new PrefabPathLibrary();
        Config.SetLeftUpPosField(new Vector2(-5.1f, 3.7f));
        Config.DeltaPosField = new Vector2(0, Config.HeightCell);
        LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", DirectoryLoad.Resources);
        Match2Events.SetLevel(1);
        _container = new GameObject("Match2Container");
        _board = _container.AddComponent<Traveling.TravelingMatch2StartBehaviour>();
        _board.InitializedMatch2();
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
        foreach (var go in new[] { _camera, _events, _container, _hud }) Object.Destroy(go);
        FrameLoop.Run(1);
    }

    /// <summary>A tap at the screen point of a board cell (column, row).</summary>
    private static void Tap(int column, int row)
    {
        var board = Contexts.sharedInstance.game.gameBoard;
        var world = new Vector3(board.LeftUpPosField.x + column * board.WidthItem, board.LeftUpPosField.y - row * board.HeightItem, 0);
        var screen = Camera.main.WorldToScreenPoint(world);
        Input.Tap(new Vector2(screen.x, screen.y));
        FrameLoop.Run(2);
        FrameLoop.Run(240);
    }

    [Test]
    public void TapOnAPairCostsAMove()
    {
        Tap(0, 0);
        Assert.AreEqual(19, Match2Events.CountMove);
    }
}
}
