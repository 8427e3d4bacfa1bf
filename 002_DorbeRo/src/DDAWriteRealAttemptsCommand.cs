/*
 * Bounds the calculated level's recorded real attempts to the range 0 through twice its
 * plannedAttempts.
 */
using CustomDebugLogger;
using UnityEngine;

public class DDAWriteRealAttemptsCommand : DDACommand
{
    public DDAWriteRealAttemptsCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        var levelProgress = DDAProgress.levels[DDAProgress.calculatedLevel];
        var plannedAttempts = levelProgress.plannedAttempts;
        var realAttempts = levelProgress.realAttempts;
        // Example: 2 planned and 7 real gives 4; a negative count becomes 0.
        realAttempts = Mathf.Clamp(realAttempts, 0, 2 * plannedAttempts);
        levelProgress.realAttempts = realAttempts;
        DebugLogger.D("[DDAWriteRealAttemptsCommand] Real Attempts was changed to : " + realAttempts, LogColor.Black,
            LogTags.Default);
        return new DDAStateArgs();
    }
}
