/// <summary>
/// Power-up kinds: CrownRushBooster (0) and PreLevelBooster (1).
/// </summary>
public enum PowerUpTypes
    {
        CrownRushBooster,
        PreLevelBooster
    }
