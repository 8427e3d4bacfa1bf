namespace Match2
{
    /// <summary>
    /// The board's power-ups; the lower-case name is the power-up's prefab name.
    /// </summary>
    public enum PowerUp
    {
        None,
        LinePowerUp,
        RadialBomb,
        ColorCompass
    }
}
