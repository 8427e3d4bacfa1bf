/*
 * Copies the next level's configured steps into the calculatedLevel entry, not the calculatedLevel
 * + 1 entry that the moves calculation writes.
 */
using CustomDebugLogger;
using UnityEngine;

public class DDASetDefaultMovesCommand : DDACommand
{
    public DDASetDefaultMovesCommand(DDAPropertiesJSON ddaProperties) : base(ddaProperties)
    {
    }

    public override DDAStateArgs Execute()
    {
        var defaultMoves = NextLevelConfig.steps;
        DDAProgress.levels[DDAProgress.calculatedLevel].steps = defaultMoves;
        DebugLogger.D("[DDASetDefaultMovesCommand] Moves was chengad to default : " + defaultMoves, LogColor.Black,
            LogTags.Default);
        return new DDAStateArgs();
    }
}
