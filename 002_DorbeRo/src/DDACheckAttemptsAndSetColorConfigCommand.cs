/*
 * Chooses the colour setup for the calculated level. If real attempts reach
 * plannedAttemptsCoefficient times planned attempts, the three colour indices are set to 0 and the
 * log says ALTERNATIVE; otherwise they are set to -1 and the log says MAIN.
 */
using CustomDebugLogger;

public class DDACheckAttemptsAndSetColorConfigCommand : DDACommand
{
    public DDACheckAttemptsAndSetColorConfigCommand(DDAPropertiesJSON ddaPropertiesJson) : base(ddaPropertiesJson)
    {
    }

    public override DDAStateArgs Execute()
    {
        var levelProgress = DDAProgress.levels[DDAProgress.calculatedLevel];
        var realAttempts = levelProgress.realAttempts;
        var plannedAttempts = levelProgress.plannedAttempts;
        // Example: coefficient 2 and 2 planned attempts give a threshold of 4, so 4 real attempts
        // already select index 0.
        if (realAttempts >= DDAProperties.plannedAttemptsCoefficient * plannedAttempts)
        {
            levelProgress.activeColorOptionIndex = 0;
            levelProgress.activeConfigColorIndex = 0;
            levelProgress.activeConditionsColorIndex = 0;
            DebugLogger.D("[DDACheckAttemptsAndSetColorConfigCommand] Color Config changed to : ALTERNATIVE",
                LogColor.Black, LogTags.Default);
        }
        else
        {
            levelProgress.activeColorOptionIndex = -1;
            levelProgress.activeConfigColorIndex = -1;
            levelProgress.activeConditionsColorIndex = -1;
            DebugLogger.D("[DDACheckAttemptsAndSetColorConfigCommand] Color Config changed to : MAIN", LogColor.Black,
                LogTags.Default);
        }

        return new DDAStateArgs();
    }
}
