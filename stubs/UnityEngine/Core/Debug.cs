// Stand-in for UnityEngine.Debug and Logger (Unity engine): writes each log line to the console with its type.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always true here; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static ILogger unityLogger { get; } = new Logger();
        public static bool developerConsoleVisible { get; set; }

        internal static void Write(LogType type, object message)
        {
            var line = $"[{type}] {message}";
            lock (Console.Out) Console.Out.WriteLine(line);
            Application.RaiseLog(message?.ToString() ?? "Null", type == LogType.Exception ? (message as Exception)?.StackTrace ?? "" : "", type);
        }

        public static void Log(object message) { if (unityLogger.logEnabled) Write(LogType.Log, message ?? "Null"); }
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) { if (unityLogger.logEnabled) Write(LogType.Warning, message ?? "Null"); }
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) { if (unityLogger.logEnabled) Write(LogType.Error, message ?? "Null"); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) { if (unityLogger.logEnabled) Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogAssertion(object message) => Write(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        ILogHandler logHandler { get; set; }
        void Log(object message);
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        /// <summary>
        /// Neither the filter nor logHandler is ever consulted, so every type is written; Unity's
        /// Logger drops types the filter excludes and writes through logHandler.
        /// </summary>
        public LogType filterLogType { get; set; } = LogType.Log;
        public ILogHandler logHandler { get; set; }
        public void Log(object message) => Log(LogType.Log, message);
        public void Log(LogType logType, object message) { if (logEnabled) Debug.Write(logType, message); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) => Log(logType, string.Format(format, args));
        public void LogException(Exception exception, Object context) => Log(LogType.Exception, exception);
    }
}
