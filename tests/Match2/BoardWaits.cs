using UnityEngine;
using NUnit.Framework;

namespace Tests.Match2Board
{
/// <summary>What the board's fixtures share: the waits of a test, under one bound, and the board's level reader, a static.</summary>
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
