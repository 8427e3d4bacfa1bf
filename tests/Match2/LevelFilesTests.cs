using System.Linq;
using Newtonsoft.Json;
using NUnit.Framework;

namespace Match2Tests
{
using Match2.Data;
using Match2.Services;

/// <summary>The shipped levels load through the board's file service and the loader's JSON settings.</summary>
public class LevelFilesTests
{
    private static LevelConfig Load(int level)
    {
        var json = FileSystemService.singleton.GetFile(string.Format("{0}/Json/level_{1}.json", UnityEngine.Application.streamingAssetsPath, level), DirectoryLoad.StreamingAssets);
        var setting = new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.Ignore };
        return JsonConvert.DeserializeObject<LevelConfig>(json, setting);
    }

    [Test]
    public void LevelsHoldAColourGoalAnObstacleAndABigGroup()
    {
        var first = Load(0);
        Assert.AreEqual(ElementColors.Red, first.Goals[0].Element.Color);
        Assert.AreEqual(20, first.Moves.Basic);

        var second = Load(1);
        Assert.AreEqual(ElementTypes.StaticBlocker, second.Goals[0].Element.Type);
        Assert.AreEqual(2, second.FillElements[2, 6].Generations);

        var third = Load(2);
        var block = from x in Enumerable.Range(0, 3) from y in Enumerable.Range(7, 2) select third.FillElements[x, y].Color;
        Assert.IsTrue(block.All(c => c == ElementColors.Red));
    }

    [Test]
    public void TheGameReadsANewPlayersLevelZeroAndItHoldsThePairItsTutorialHasMatched()
    {
        // As PreloadMatch2 reads the level of a new player's first map point, index 0.
        var service = new Traveling.Match2.Services.TravelingLevelConfigService();
        service.SetLevelConfigDirectoryPath("Json", DirectoryLoad.Resources);
        service.Load(0);
        var fill = service.GetFillElements();
        System.Func<int, int, ElementColors?> color = (x, y) => fill[y, x].Type == ElementTypes.Cell ? fill[y, x].Color : (ElementColors?)null;
        // Level_1_Tutorial (GameTutorialManager's case 0) has the player tap (4, 4) and (5, 4): a red pair, the goal's colour, no red beside it.
        Assert.AreEqual(ElementColors.Red, color(4, 4));
        Assert.AreEqual(ElementColors.Red, color(5, 4));
        Assert.IsFalse(new[] { (3, 4), (6, 4), (4, 3), (5, 3), (4, 5), (5, 5) }.Any(c => color(c.Item1, c.Item2) == ElementColors.Red));
        Assert.AreEqual(ElementColors.Red, service.GetGoals()[0].Element.Color);
    }
}
}
