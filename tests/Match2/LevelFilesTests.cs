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
        var first = Load(1);
        Assert.AreEqual(ElementColors.Red, first.Goals[0].Element.Color);
        Assert.AreEqual(20, first.Moves.Basic);

        var second = Load(2);
        Assert.AreEqual(ElementTypes.StaticBlocker, second.Goals[0].Element.Type);
        Assert.AreEqual(2, second.FillElements[2, 6].Generations);

        var third = Load(3);
        var block = from x in Enumerable.Range(0, 3) from y in Enumerable.Range(7, 2) select third.FillElements[x, y].Color;
        Assert.IsTrue(block.All(c => c == ElementColors.Red));
    }
}
}
