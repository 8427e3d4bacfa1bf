using System;

/// <summary>
/// Dynamic difficulty adjustment properties, loaded from the "DDAProperties" json
/// </summary>
[Serializable]
public class DDAPropertiesJSON
{
    /// <summary>
    /// Next level number from which the adjustment runs
    /// </summary>
    public int ddaAvailabilityLevel;

    /// <summary>
    /// Fail rate used for a level whose config has none
    /// </summary>
    public float fallbackFailRate;

    /// <summary>
    /// Share of the fail rate added per point of user skill
    /// </summary>
    public float diffUp;

    /// <summary>
    /// Upper bound of the new fail rate
    /// </summary>
    public float newFailRateMax;

    /// <summary>
    /// Skill coefficient below which the user skill rises
    /// </summary>
    public float kMin;

    /// <summary>
    /// Skill coefficient from which the user skill falls
    /// </summary>
    public float kMax;

    /// <summary>
    /// Lower bound of the user skill
    /// </summary>
    public float newUserSkillMin;

    /// <summary>
    /// Upper bound of the user skill
    /// </summary>
    public float newUserSkillMax;

    /// <summary>
    /// Real attempts, as a multiple of planned attempts, that switch the level to its alternative colours
    /// </summary>
    public float plannedAttemptsCoefficient;
}
