/*
 * Console output for Logger that sends Debug, Warning and Error to the matching Unity Debug call;
 * any other LogTypes value prints nothing.
 */
using UnityEngine;

public class ConsoleLoggerOutput : ILoggerOutput
{
    public void LogMessage(LogTypes type, string msg)
    {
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
