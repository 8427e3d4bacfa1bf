// Stand-in for UnityEngine.Application, Screen, SystemInfo and QualitySettings (Unity engine): the player's data folder (PLAYER_DATA_DIR, else ./player-data), a fixed portrait screen and device facts.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static bool runInBackground { get; set; }
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused { get; internal set; } = true;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        // The device's network state: reachable, unless a test takes the device offline.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version => "1.0.0";
        public static string unityVersion => "2019.4.0f1";
        public static string identifier => "com.dorbero.game";
        public static string productName => "DorbeRo";
        public static string companyName => "DorbeRo";
        public static string cloudProjectId => "";
        public static string installerName => "";

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PLAYER_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "player-data");
                Directory.CreateDirectory(dir);
                return Path.GetFullPath(dir);
            }
        }
        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }

        /// <summary>Called by the player on quit: OnApplicationQuit has gone out, the game's prefs are written.</summary>
        public static void RaiseQuitting() { quitting?.Invoke(); PlayerPrefs.Save(); }
        public static void RaiseFocus(bool focus) { isFocused = focus; focusChanged?.Invoke(focus); }

        public static bool QuitRequested { get; private set; }
        public static void Quit() { QuitRequested = true; }
        public static void Quit(int exitCode) { QuitRequested = true; }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback) { callback?.Invoke("", false, "not supported"); return false; }
        public static bool CanStreamedLevelBeLoaded(string name) => false;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "stand-in";
        public static string deviceModel => "Stand-in device";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static OperatingSystemFamily operatingSystemFamily => OperatingSystemFamily.Linux;
        public static string graphicsDeviceName => "none";
        // No graphics device: the uncompressed formats only.
        public static bool SupportsTextureFormat(TextureFormat format) => format <= TextureFormat.ARGB32;
        public static string graphicsDeviceVendor => "none";
        public static bool supportsVibration => false;
        // Nothing is rendered: no image effects.
        public static bool supportsImageEffects => false;
        public static string deviceUniqueIdentifier
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        private static int _level;
        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int index) => _level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => _level = index;
        public static string[] names => new[] { "Low", "Medium", "High" };
    }
}
