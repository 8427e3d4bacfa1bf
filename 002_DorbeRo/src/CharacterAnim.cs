/// <summary>
/// Character animation states. Idle is 0 and the rest count up in order, so Idle is also the
/// default value.
/// </summary>
public enum CharacterAnim
{
    Idle = 0,
    IdleWelcome,
    Worry,
    Thumbs,
    Final,
    Happens,
    Sad,
    GoodMove,
    LevelWin,
    LevelRetry,
    LevelStart,
    LevelPrelose,
    StarChest,
    InfoPoint,
    InfoPointLock,
    NoMoreLives,
    Decisive,
    BackPackWin,
    BackPackLoose,
    BackPackIdle
}
