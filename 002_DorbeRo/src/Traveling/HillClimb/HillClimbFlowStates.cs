namespace Traveling.HillClimb
{
    /// <summary>
    /// Steps of the climbing map flow, in the order State++ walks them.
    /// </summary>
    public enum HillClimbFlowStates
    {
        Initialize,
        DownloadBundles,
        LoadMap,
        Initialized,
        SetWindowsQueue,
        Idle,
        Dispose,
        Disposed
    }
}
