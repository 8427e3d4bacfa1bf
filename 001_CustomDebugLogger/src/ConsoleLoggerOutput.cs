using UnityEngine;
namespace CustomDebugLogger
{
    public class ConsoleLoggerOutput : ILoggerOutput
    {
        public void LogMessage(LogTypes type, string msg)
        {
            // Any LogTypes value with no case here is dropped without output.
            switch (type)
            {
                case LogTypes.Debug:
                    Debug.Log(msg);
                    break;
                case LogTypes.Warning:
                    Debug.LogWarning(msg);
                    break;
                case LogTypes.Error:
                    Debug.LogError(msg);
                    break;
            }
        }
    }
}
