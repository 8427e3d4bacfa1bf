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

    private T Get<T>() where T : class => _start.Context.Get<T>();

    [SetUp]
    public void StartGame()
    {
        _root = Player.Program.MakeStartScene();
        _start = _root.GetComponent<BaseStartBehaviour>();
        FrameLoop.Run(60);
        // The initialization flow stops before it loads the models (no Config ships): load them as it would.
        Get<IManageableTaskScheduler>().QueueTask(new Traveling.Enumerators.ModelStore.LoadModelsTask(_start.Context.Injector));
        FrameLoop.Run(5);
    }

    /// <summary>The game state flow of a level: Match2Manager sets the board up, the goals window opens; closing it starts play.</summary>
    private void StartLevel(int level)
    {
        // As the initialization flow's cameras and PreloadMatch2 steps do (the flow stops before them: no Config ships).
        global::Match2.Utilities.CameraHelper.SetUICamera(Camera.main);
        global::Match2.Utilities.CameraHelper.SetWorldCamera(Camera.main);
        Config.PrefabPaths = new PrefabPathLibrary();
        Config.SetLevelConfigServiceType<Traveling.Match2.Services.TravelingLevelConfigService>();
        global::Match2.Services.LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", global::Match2.Services.DirectoryLoad.Resources);
        Get<IMatch2Bridge>().Match2SelectedIndex = level;
        Get<IGameStateFlowManager>().Load();
        // As the game HUD hands Match2Manager its goals view.
        var hud = new GameObject("Hud").AddComponent<global::Match2.Views.ViewHud>();
        Get<Match2Manager>().SetupGoals(hud, Match2Events.LevelGoal.Select(g => new global::Match2.Services.GoalInfo { LevelGoalInfo = g, obj = new GameObject("Goal") }).ToList());
        FrameLoop.Run(120);
    }

    [TearDown]
    public void Stop()
    {
        Get<IGameStateFlowManager>().UnLoad();
        _start.Context.Dispose();
        Object.Destroy(_root);
        FrameLoop.Run(1);
    }

    /// <summary>What stands on the field, all its rows.</summary>
    private static System.Collections.Generic.IEnumerable<GameEntity> Board() =>
        Contexts.sharedInstance.game.GetEntities().Where(e => e.hasItemPosition);

    /// <summary>Frames until done, for at most 30 seconds: the board's waits run on the clock, not on frames.</summary>
    private static void RunUntil(System.Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        do FrameLoop.Run(10); while (!done() && clock.ElapsedMilliseconds < 30000);
        FrameLoop.Run(60);
    }

    [Test]
    public void ABoosterChosenBeforeTheLevelIsPlacedOnTheBoardOnceTheGoalsWindowCloses()
    {
        StartLevel(1);
        // As AddBoostersToSpawnTask ends (Match2Manager queues it; it stops before, at the crown rush's config, which is not shipped).
        Get<IMatch2Bridge>().SetBonusPowerUps(new System.Collections.Generic.List<global::Match2.PowerUp> { global::Match2.PowerUp.LinePowerUp });
        FrameLoop.Run(60);
        Assert.IsFalse(Board().Any(e => e.hasPowerUp));

        Get<IWindowsManager>().Close(WindowId.LEVEL_GOAL);
        RunUntil(() => Board().Any(e => e.hasPowerUp));

        var placed = Board().Single(e => e.hasPowerUp);
        Assert.IsTrue(placed.elementType.Value == global::Match2.Data.ElementTypes.LineHor || placed.elementType.Value == global::Match2.Data.ElementTypes.LineVert);
    }
}
}
