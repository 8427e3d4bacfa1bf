/*
 * Expresses recent real attempts as an integer percentage of recent planned attempts and stores it
 * in DDAProgress.skillCoefficient.
 */
using CustomDebugLogger;

public class DDACalculateSkillCoefficientCommand : DDACommand
{
    public DDACalculateSkillCoefficientCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        var sumPlannedAttempts = DDAProgress.sumPlannedAttempts;
        var sumRealAttempts = DDAProgress.sumRealAttempts;
        int skillCoefficient = 0;
        // The float cast avoids integer division; example: 12 real over 10 planned gives 120, and
        // fractions are truncated.
        skillCoefficient = (int) ((float) sumRealAttempts / sumPlannedAttempts * 100);
        DDAProgress.skillCoefficient = skillCoefficient;
        DebugLogger.D("[DDACalculateSkillCoefficientCommand] Skill coefficient was changed to : " + skillCoefficient,
            LogColor.Black, LogTags.Default);
        return new DDAStateArgs(typeof(DDACalculateNewUserSkillCommand));
    }
}
