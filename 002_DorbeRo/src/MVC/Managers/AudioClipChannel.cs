namespace MVC.Managers
{
    /// <summary>
    /// The audio manager's channels: music on its own source, the rest on the sound pool; a clip's
    /// name ends with its channel's name (TapButtonSound plays on Sound).
    /// </summary>
    public enum AudioClipChannel
    {
        Music,
        Sound,
        Effect,
        FX,
        Effects,
        EffectsOverrideByTime,
        Sounds
    }

    /// <summary>
    /// Where the audio manager loads its clips from.
    /// </summary>
    public enum AudioSourceType
    {
        ResourcesMobile
    }

    public enum AudioFormatType
    {
        wav
    }
}
