/*
 * Sets the move count for the level after calculatedLevel by shifting its configured steps in
 * proportion to how far its adjusted fail rate departs from the configured one.
 */
using CustomDebugLogger;

public class DDACalculateNewMovesCommand : DDACommand
{
    public DDACalculateNewMovesCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        var levelProgress = DDAProgress.levels[(DDAProgress.calculatedLevel + 1)];
        var movesDefault = NextLevelConfig.steps;
        var kCoefficient = DDAProgress.kCoefficient;
        var failRateDefault =
            NextLevelConfig.failRate == 0 ? DDAProperties.fallbackFailRate : NextLevelConfig.failRate;
        var failRateCurrent = levelProgress.failRate;
        int newMoves = 0;
        // Example: steps 20, kCoefficient 0.5, current fail rate 48, default 40 gives 20 + 0.5 × 8
        // = 24; the cast truncates any fraction.
        newMoves = (int) (movesDefault + kCoefficient * (failRateCurrent - failRateDefault));
        // An already won level keeps its steps.
        if (!levelProgress.isWin)
        {
            levelProgress.steps = newMoves;
            DebugLogger.D("[DDACalculateNewMovesCommand] New Moves was changed to : " + newMoves, LogColor.Black,
                LogTags.Default);
        }
        else
            DebugLogger.D("[DDACalculateNewMovesCommand] New Moves skipped because it is already win!", LogColor.Black,
                LogTags.Default);
        
        return new DDAStateArgs();
    }
}
