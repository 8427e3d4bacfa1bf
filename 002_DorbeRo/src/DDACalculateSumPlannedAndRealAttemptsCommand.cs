/*
 * Sums plannedAttempts and realAttempts over the recent level entries and stores both totals in
 * DDAProgress, where the skill coefficient command reads them.
 */
using System.Linq;
using CustomDebugLogger;

public class DDACalculateSumPlannedAndRealAttemptsCommand : DDACommand
{
    public DDACalculateSumPlannedAndRealAttemptsCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        // Only the last nine entries in the dictionary's enumeration order (insertion order) are summed,
        // which are the most recent levels recorded.
        var plannedAttemptsArrayLastOut = 9;
        var plannedAttempts =
            DDAProgress.levels.Select(l => l.Value.plannedAttempts).ToList();
        var realAttempts =
            DDAProgress.levels.Select(l => l.Value.realAttempts).ToList();
        int sumPlannedAttempts = 0;
        int sumRealAttempts = 0;
        // With fewer than nine entries the count passed to Skip is negative, and Skip then returns
        // the whole list, so every level is summed; with twelve entries Skip(3) keeps the last
        // nine.
        var plannedAttemptsTake = plannedAttempts.Skip(plannedAttempts.Count - plannedAttemptsArrayLastOut);
        var realAttemptsTake = realAttempts.Skip(realAttempts.Count - plannedAttemptsArrayLastOut);
        // The two lists are built from the same dictionary in the same order, so both sums cover
        // the same levels.
        foreach (var attemptPlanned in plannedAttemptsTake)
            sumPlannedAttempts += attemptPlanned;
        foreach (var attemptReal in realAttemptsTake)
            sumRealAttempts += attemptReal;
        DDAProgress.sumPlannedAttempts = sumPlannedAttempts;
        DDAProgress.sumRealAttempts = sumRealAttempts;
        DebugLogger.D("[DDACalculateSumPlannedAndRealAttemptsCommand] Sum Planned Attempts changed to : " +
                      sumPlannedAttempts,
            LogColor.Black, LogTags.Default);
        DebugLogger.D("[DDACalculateSumPlannedAndRealAttemptsCommand] Sum Real Attempts changed to : " + sumRealAttempts,
            LogColor.Black, LogTags.Default);
        return new DDAStateArgs(typeof(DDACalculateSkillCoefficientCommand));
    }
}
