using CustomDebugLogger;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Manager is responsible for load properties, store commands and execute them
/// </summary>
public class DDAManager
{
    /// <summary>
    /// Log color used by the manager
    /// </summary>
    private const LogColor DDALogColor = default(LogColor);
    /// <summary>
    /// Log tag used by the manager
    /// </summary>
    private const LogTags DDALogTag = (LogTags)4;
    /// <summary>
    /// Manager Singleton Instance
    /// </summary>
    public static DDAManager Instance { get; private set; }
    /// <summary>
    /// Checking manager state if it is already initialized 
    /// </summary>
    public static bool IsInit { get; private set; }
    /// <summary>
    /// Storage list of dda commands
    /// </summary>
    private readonly List<DDACommand> _commands = new List<DDACommand>();
    /// <summary>
    /// Dynamic difficulty adjustment properties
    /// </summary>
    private DDAPropertiesJSON DDAProperties { get; set; }
    /// <summary>
    /// Dynamic difficulty adjustment player progress data entry
    /// </summary>
    private DDAProgress DDAProgress => PlayerProgressManager.Instance.progress.ddaProgress;

    /// <summary>
    /// Static constructor creating the singleton instance
    /// </summary>
    static DDAManager()
    {
        // The instance exists as soon as the type is first used, but it stays idle until Init
        // loads properties and subscribes to level end.
        Instance = new DDAManager();
    }
    /// <summary>
    /// Default constructor with disabled access
    /// </summary>
    private DDAManager() { }
    /// <summary>
    /// Initialize manager and load properties
    /// </summary>
    public void Init()
    {
        // Properties must load first, because the command generator receives DDAProperties, which
        // is still null before this call.
        LoadCDNProperties();
        LoadCommandsStaticaly();
        // Call Init only once. A second call appends another full set of commands, and Single in
        // ExecuteCommands then throws on the duplicate types. DeInit does not clear the list, so
        // calling Init after DeInit has the same effect.
        DDAEvents.OnLevelEndEvent += ExecuteCommands;
        IsInit = true;
        DebugLogger.D("[DDAManager] Manager was initialized successful", DDALogColor, DDALogTag);
    }
    /// <summary>
    /// Deinitialize manager
    /// </summary>
    public void DeInit()
    {
        IsInit = false;
        DDAEvents.OnLevelEndEvent -= ExecuteCommands;
    }
    /// <summary>
    /// Load commands staticaly
    /// </summary>
    private void LoadCommandsStaticaly()
    {
        _commands.AddRange(DDACommandsGenerator.GenerateCommands(DDAProperties));
        DebugLogger.D($"[DDAManager] Loaded Staticaly {_commands.Count.ToString()} commands successful", DDALogColor, DDALogTag);
    }
    /// <summary>
    /// Load properties JSON from local data
    /// </summary>
    private void LoadCDNProperties()
    {
        string propertiesJSON = LocalDataManager.LoadData("DDAProperties", false, false);
        DDAProperties = LocalDataManager.Deserialize<DDAPropertiesJSON>(propertiesJSON);
    }
    /// <summary>
    /// Execute stored commands after the level end
    /// </summary>
    private void ExecuteCommands(bool isWin, int level)
    {
        DebugLogger.D($"[DDAManager] Start Execute Commands", DDALogColor, DDALogTag);
        // Progress is written before the chain runs, so every command sees the new
        // calculatedLevel, an entry for the next level, and this attempt counted.
        WriteLevelProgress(isWin, level);
        // The chain always starts with planned attempts, and each command returns the type of the
        // command that runs next.
        Type executedCommandType = typeof(DDACalculatePlannedAttemptsCommand);
        while (executedCommandType != null)
        {
            DebugLogger.D($"[DDAManager] Execute command : {executedCommandType}", DDALogColor, DDALogTag);

            // Exactly one command of each type must be loaded. None or two make Single throw,
            // which stops the chain after progress was already written.
            DDACommand executedCommand = _commands.Single(s => s.GetType() == executedCommandType);
            executedCommand.SetPlayerProgress(PlayerProgressManager.Instance.progress);
            // Configs are fetched again at each step for the calculated level and the level after
            // it, which is where the next-level values are written.
            executedCommand.SetLevelConfigs(LoadLevelConfig(DDAProgress.calculatedLevel), LoadLevelConfig(DDAProgress.calculatedLevel + 1));
            Type nextCommand = executedCommand.Execute().Type;
            if (nextCommand == null)
            {
                // A null from DDAWriteRealAttemptsCommand does not end the run, because the
                // manager picks the branch itself. A null from any other command ends the loop.
                if (executedCommandType == typeof(DDAWriteRealAttemptsCommand))
                {
                    // Below the availability level only default moves are set. Above it, a win
                    // runs the sums and skill chain, and a loss goes straight to the colour check.
                    if (IsDDAAvailable())
                    {
                        if (isWin)
                        {
                            executedCommandType = typeof(DDACalculateSumPlannedAndRealAttemptsCommand);
                        }
                        else
                        {
                            executedCommandType = typeof(DDACheckAttemptsAndSetColorConfigCommand);
                        }
                    }
                    else
                    {
                        executedCommandType = typeof(DDASetDefaultMovesCommand);
                    }
                }
                else
                {
                    executedCommandType = null;
                }
            }
            else
            {
                executedCommandType = nextCommand;
            }
        }
        DebugLogger.D($"[DDAManager] End Execute Commands", DDALogColor, DDALogTag);
    }
    /// <summary>
    /// Load level configuration for respectively level
    /// </summary>
    /// <param name="level">number of level</param>
    private DorbeRo.Match2.LevelConfig LoadLevelConfig(int level)
    {
        //Get name by level number
        string levelName = MatchManager.GetLevelConfigName(level);
        //Load config
        return MatchManager.GetLevelConfig(levelName);
    }
    /// <summary>
    /// Write progress for new level
    /// </summary>
    /// <param name="isWin">is level win</param>
    /// <param name="level">level number</param>
    private void WriteLevelProgress(bool isWin, int level)
    {
        DDAProgress progress = PlayerProgressManager.Instance.progress.ddaProgress;
        // The level just played becomes the calculated level, and the commands read it through
        // DDAProgress.
        progress.calculatedLevel = level;
        Dictionary<int, DDALevelProgress> dec = progress.levels;

        if (!dec.ContainsKey(progress.calculatedLevel))
        {
            dec.Add(progress.calculatedLevel, new DDALevelProgress());
        }
        // The next level needs an entry too, since the commands write its moves, fail rate and
        // colour indices.
        if (!dec.ContainsKey(progress.calculatedLevel + 1))
        {
            dec.Add(progress.calculatedLevel + 1, new DDALevelProgress());
        }
        DDALevelProgress levelProgress = dec[progress.calculatedLevel];
        // A win is only ever set and never cleared, so a later loss on the same level keeps it
        // marked as won.
        if (isWin)
        {
            levelProgress.isWin = isWin;
        }
        // Every level end counts one attempt, win or loss.
        levelProgress.realAttempts++;
    }
    private bool IsDDAAvailable()
    {
        // This uses currentLevel from progress, not the level argument. Example: with activation
        // level 10, currentLevel 10 gives next level 11, so DDA runs; currentLevel 9 gives 10,
        // which is not above 10.
        int nextLevel = PlayerProgressManager.Instance.progress.currentLevel + 1;
        int activationLevel = DDAProperties.ddaAvailabilityLevel;
        return nextLevel > activationLevel;
    }
}
