namespace CustomDebugLogger
{
    /// <summary>
    /// This is where a formatted message is sent: the color tags and the tag prefix are already
    /// applied.
    /// </summary>
    public interface ILoggerOutput
    {
        void LogMessage(LogTypes type, string msg);
    }
}
