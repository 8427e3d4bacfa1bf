using System;
using System.IO;
using NUnit.Framework;

/// <summary>Every test run keeps the player's data (PlayerPrefs, saves) in a fresh folder of its own.</summary>
[SetUpFixture]
public class TestSetup
{
    [OneTimeSetUp]
    public void UseFreshDataFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "dorbero-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", dir);
    }
}
