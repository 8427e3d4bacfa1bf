namespace Match2.Tasks
{
    /// <summary>
    /// The thread a board task runs on: the main (tick) thread or a background thread. The board's
    /// code names its own, so it stays beside the framework's.
    /// </summary>
    public enum TaskThreadExecute
    {
        Main,
        Background
    }
}
