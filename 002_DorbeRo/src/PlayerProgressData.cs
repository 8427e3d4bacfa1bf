using System;
using System.Collections.Generic;

/// <summary>
/// Local progress data class for Dynamic difficulty adjustment
/// </summary>
[Serializable]
public class DDAProgress
{
    /// <summary>
    /// total planned attempts on all levels
    /// </summary>
    public int sumPlannedAttempts;

    /// <summary>
    /// total played attempts on all levels
    /// </summary>
    public int sumRealAttempts;
    
    /// <summary>
    /// user's skill level calculated based on total planned minus total played attempts
    /// </summary>
    public int skillCoefficient;
    
    /// <summary>
    /// user's skill for the currentlevel
    /// </summary>
    public float userSkill;
    
    /// <summary>
    /// new failure rate based on the new difficult level - new color, less steps, etc
    /// </summary>
    public float newFailRate;
    
    /// <summary>
    /// A coefficient showing the ratio of planned attempts to the actual 
    /// </summary>
    public float kCoefficient;
    
    /// <summary>
    /// Progress of played levels by level number
    /// </summary>
    public Dictionary<int, DDALevelProgress> levels;

    /// <summary>
    /// Calculated Level
    /// </summary>
    public int calculatedLevel;

    /// <summary>
    /// Default constructor with init values
    /// </summary>
    public DDAProgress()
    {
        // Totals over all levels start at zero for a new player.
        sumRealAttempts = 0;
        sumPlannedAttempts = 0;
        skillCoefficient = default;
        userSkill = default;
        newFailRate = default;
        kCoefficient = default;
        // Starts empty. At each level end WriteLevelProgress adds entries for the played level and
        // the one after it.
        levels = new Dictionary<int, DDALevelProgress>();
        // Stays zero until the first level end sets it to the level just played.
        calculatedLevel = 0;
    }

}

/// <summary>
/// Local progress data for level
/// </summary>
[Serializable]
public class DDALevelProgress
{
    /// <summary>
    /// Win state
    /// </summary>
    public bool isWin;
    
    /// <summary>
    /// steps of level
    /// </summary>
    public int steps;

    /// <summary>
    /// real attempts of level
    /// </summary>
    public int realAttempts;

    /// <summary>
    /// planned attempts of level
    /// </summary>
    public int plannedAttempts;

    /// <summary>
    /// fail rate of level
    /// </summary>
    public float failRate;
    
    /// <summary>
    /// Index of active color option in collection
    /// </summary>
    public int activeColorOptionIndex = -1;
    /// <summary>
    /// Index of active color config in collection
    /// </summary>
    public int activeConfigColorIndex = -1;
    /// <summary>
    /// Index of active conditions color in collection
    /// </summary>
    public int activeConditionsColorIndex = -1;
    
    /// <summary>
    /// Default constructor with init values
    /// </summary>
    public DDALevelProgress()
    {
        // The three colour indices are not touched here and keep -1 from their initialisers, so
        // only a later write makes them 0 or more.
        isWin = false;
        steps = default;
        realAttempts = default;
        plannedAttempts = default;
    }
}
