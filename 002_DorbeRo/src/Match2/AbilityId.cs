namespace Match2
{
    /// <summary>
    /// The boosters a player can use on the board.
    /// </summary>
    public enum AbilityId
    {
        ColorMagnet,
        CrossFireworks,
        Hammer,
        LinePowerUpMaker,
        RocketMaker
    }
}
