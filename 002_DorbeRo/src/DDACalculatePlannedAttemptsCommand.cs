/*
 * Derives how many attempts the calculated level is expected to take from its fail rate and stores
 * it as plannedAttempts.
 */
using CustomDebugLogger;
using UnityEngine;

public class DDACalculatePlannedAttemptsCommand : DDACommand
{
    public DDACalculatePlannedAttemptsCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        var levelProgress = DDAProgress.levels[DDAProgress.calculatedLevel];
        var levelFailRate = CalculatedLevelConfig.failRate == 0
            ? DDAProperties.fallbackFailRate
            : CalculatedLevelConfig.failRate;
        int plannedAttempts = 0;
        // Example: fail rate 60 gives 100 / 40 = 2.5, truncated to 2; a fail rate of 0 in the
        // config uses fallbackFailRate.
        plannedAttempts = (int) (100 / (100 - levelFailRate));
        levelProgress.plannedAttempts = plannedAttempts;
        DebugLogger.D("[DDACalculatePlannedAttemptsCommand] Planned attempts was changed to : " + plannedAttempts,
            LogColor.Black, LogTags.Default);
        return new DDAStateArgs(typeof(DDAWriteRealAttemptsCommand));
    }
}
