namespace MVC.Managers
{
    /// <summary>
    /// The audio manager's channels: music on its own source, the rest on the sound pool.
    /// </summary>
    public enum AudioClipChannel
    {
        Music,
        Sound,
        Effect,
        FX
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
