using System;
using System.IO;
using NUnit.Framework;

/// <summary>Every test run keeps the player's data (PlayerPrefs, saves) in a fresh folder of its own, and has the game's server stand-in running, as the player starts it.</summary>
[SetUpFixture]
public class TestSetup
{
    private GameServer.LocalGameServer _server;

    [OneTimeSetUp]
    public void UseFreshDataFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "dorbero-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", dir);
        _server = new GameServer.LocalGameServer(Path.Combine(dir, "server"));
        _server.Start();
    }

    [OneTimeTearDown]
    public void StopServer() => _server.Dispose();
}
