namespace Match2
{
    /// <summary>
    /// The channels the board's sounds play on.
    /// </summary>
    public enum AudioClipChannel
    {
        Music,
        Sounds,
        Effects,
        EffectsOverrideByTime
    }
}
