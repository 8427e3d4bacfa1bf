/*
 * Recomputes the fail rate for the level after calculatedLevel: the next level's configured fail
 * rate is scaled by current user skill and diffUp, clamped, and stored on that level's progress
 * entry.
 */
using CustomDebugLogger;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DDACalculateNewFailRateCommand : DDACommand
{
    public DDACalculateNewFailRateCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        var levelProgress = DDAProgress.levels[(DDAProgress.calculatedLevel + 1)];
        // A configured fail rate of zero means unset, so fallbackFailRate is used instead.
        var levelFailRate =
            NextLevelConfig.failRate == 0 ? DDAProperties.fallbackFailRate : NextLevelConfig.failRate;
        float newFailRate = 0;
        var kUserSkill = DDAProgress.userSkill;
        var kDiffUp = DDAProperties.diffUp;
        // Example: fail rate 40, userSkill 2, diffUp 0.1 gives 40 × 1.2 = 48, which is then
        // clamped to at most newFailRateMax.
        newFailRate = levelFailRate * (1 + kUserSkill * kDiffUp);
        newFailRate = Mathf.Clamp(newFailRate, 0, DDAProperties.newFailRateMax);
        levelProgress.failRate = newFailRate;
        DebugLogger.D("[DDACalculateNewFailRateCommand] New FailRate was changed to : " + newFailRate, LogColor.Black,
            LogTags.Default);
        return new DDAStateArgs(typeof(DDACalculateKCoefficientCommand));
    }
}
