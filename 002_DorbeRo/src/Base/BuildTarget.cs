namespace Base
{
    /// <summary>
    /// The platform the game runs on, as BundleRuntimeUtils maps it to pick the bundles' platform.
    /// </summary>
    public enum BuildTarget
    {
        NoTarget,
        Android,
        iOS,
        WebGL,
        StandaloneWindows,
        StandaloneOSX,
        StandaloneLinux
    }
}
