using CustomDebugLogger;

public class DDACalculateKCoefficientCommand : DDACommand
{
    public DDACalculateKCoefficientCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        // Moves per point of fail rate across the next level's ranges: lowerSteps belong to
        // lowerFailRate and upperSteps to upperFailRate. An empty fail rate range gives 0.
        var stepsRange = NextLevelConfig.upperSteps - NextLevelConfig.lowerSteps;
        var failRateRange = NextLevelConfig.upperFailRate - NextLevelConfig.lowerFailRate;
        float kCoefficient = failRateRange == 0 ? 0 : stepsRange / failRateRange;
        DDAProgress.kCoefficient = kCoefficient;
        DebugLogger.D("[DDACalculateKCoefficientCommand] K coefficient was changed to : " + kCoefficient,
            LogColor.Black, LogTags.Default);
        return new DDAStateArgs(typeof(DDACalculateNewMovesCommand));
    }
}
