/*
 * Base for the DDA steps: it holds the properties given at construction and the progress and level
 * configs that the caller injects.
 */
using DorbeRo.Match2;
using DorbeRo.VO;

public abstract class DDACommand
{
    public abstract DDAStateArgs Execute();

    protected DDACommand(DDAPropertiesJSON ddaProperties)
    {
        DDAProperties = ddaProperties;
    }

    protected LevelConfig CalculatedLevelConfig { get; private set; }
    protected LevelConfig NextLevelConfig { get; private set; }
    protected PlayerProgress PlayerProgress { get; private set; }
    protected DDAProgress DDAProgress { get; private set; }
    protected DDAPropertiesJSON DDAProperties { get; private set; }

    /// <summary>
    /// Call this and SetLevelConfigs before Execute, because subclasses dereference DDAProgress and
    /// the level configs without null checks.
    /// </summary>
    public void SetPlayerProgress(PlayerProgress playerProgress)
    {
        PlayerProgress = playerProgress;
        DDAProgress = PlayerProgress.ddaProgress;
    }

    public void SetLevelConfigs(LevelConfig calculatedLevelConfig, LevelConfig nextLevelConfig)
    {
        CalculatedLevelConfig = calculatedLevelConfig;
        NextLevelConfig = nextLevelConfig;
    }
}
