/// <summary>
/// Item identifiers numbered explicitly from None = 0 to CreateClan = 22. Each member keeps its
/// number if lines are reordered, and an int cast gives the listed value, for example coin is 11.
/// </summary>
public enum GeneralItemId
{
    None = 0,
    LevelAbility = 1,
    Eraser = 2,
    ColorMagnet = 3,
    LineBooster = 4,
    BombBooster = 5,
    ColorBombBooster = 6,
    infinityLives = 7,
    steps5 = 8,
    fillLives = 9,
    spin = 10,
    coin = 11,
    paintPoints = 12,
    star = 13,
    jackpot = 14,
    infinityLineBooster = 15,
    infinityBombBooster = 16,
    infinityColorBombBooster = 17,
    RollingPin = 18,
    BoxOfSoda = 19,
    Ticket = 20,
    HillClimbLives = 21,
    CreateClan = 22
}
