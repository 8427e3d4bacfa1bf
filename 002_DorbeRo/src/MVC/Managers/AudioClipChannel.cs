namespace MVC.Managers
{
    /// <summary>
    /// The channel a clip plays on; a clip's name ends with its channel's name (TapButtonSound
    /// plays on Sound).
    /// </summary>
    public enum AudioClipChannel
    {
        Music,
        Sound,
        FX,
        Effect,
        Effects,
        EffectsOverrideByTime,
        Sounds
    }
}
