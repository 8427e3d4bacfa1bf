// The README's example of the CustomDebugLogger library.
using CustomDebugLogger;

DebugLogger.IsLoggerEnabled = true;
DebugLogger.IsColorEnabled = true;

DebugLogger.D("Connected", LogColor.Green, LogTags.Server);    // [Log] [Server] <color=#008000>Connected</color>
"Low memory".LogWarning(tag: LogTags.Basic);                    // [Warning] [Basic] <color=#FFD700>Low memory</color>

DebugLogger.RemoveTag(LogTags.Server);
DebugLogger.D("not printed", LogColor.Green, LogTags.Server);  // the Server tag is off: nothing
DebugLogger.AddTag(LogTags.Server);
