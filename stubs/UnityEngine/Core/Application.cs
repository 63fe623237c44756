// Stands in for the Unity engine (UnityEngine): Application, Screen, SystemInfo and the platform enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
        IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, FlashPlayer = 15, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
        MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19, WSAPlayerX64 = 19, MetroPlayerARM = 20, WSAPlayerARM = 20,
        WP8Player = 21, BlackBerryPlayer = 22, TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27, SamsungTVPlayer = 28,
        WiiU = 30, tvOS = 31, Switch = 32, Lumin = 33, Stadia = 34, CloudRendering = 35, GameCoreScarlett = 36, GameCoreXboxSeries = 36, GameCoreXboxOne = 37, PS5 = 38,
    }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French,
        German, Greek, Hebrew, Hugarian, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional,
        Unknown, Hungarian = 18,
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }
    public enum ApplicationSandboxType { Unknown, NotSandboxed, Sandboxed, SandboxBroken }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;
        public static event Action<bool> focusChanged;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action<string> deepLinkActivated;
        [Obsolete] public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        [Obsolete] public static void RegisterLogCallbackThreaded(LogCallback handler) { logMessageReceivedThreaded += handler; }

        [ThreadStatic] static bool t_InLog;
        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            if (t_InLog) return;
            t_InLog = true;
            try { logMessageReceivedThreaded?.Invoke(condition, stack, type); logMessageReceived?.Invoke(condition, stack, type); }
            catch (Exception e) { Console.Error.WriteLine("log callback failed: " + e.Message); }
            finally { t_InLog = false; }
        }

        static string s_PersistentDataPath;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isBatchMode => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isConsolePlatform => false;
        public static bool isFocused { get; internal set; } = true;
        public static bool isShowingSplashScreen => false;
        /// <summary>
        /// Settable here, with a Windows-player default, while Unity's Application.platform is
        /// read-only and reports the platform actually running; isMobilePlatform follows whatever
        /// is assigned.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static string dataPath => PlayerLoopDriver.AssetsRoot;
        public static string streamingAssetsPath => Path.Combine(PlayerLoopDriver.AssetsRoot ?? "", "StreamingAssets");
        /// <summary>
        /// Taken from the UNITY_PERSISTENT_DATA_PATH environment variable or a fixed folder under
        /// the system temp path, and created on every read; Unity's property is read-only, while
        /// the setter here also reloads PlayerPrefs.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                }
                try { Directory.CreateDirectory(s_PersistentDataPath); } catch { }
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; PlayerPrefs.Reload(); }
        }
        public static string temporaryCachePath { get { var p = Path.Combine(Path.GetTempPath(), "unity-standin", "cache"); try { Directory.CreateDirectory(p); } catch { } return p; } }
        public static string consoleLogPath => "";
        public static string version { get; set; } = "1.0.0";
        public static string unityVersion => "2019.4.40f1";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string identifier { get; set; } = "com.company.game";
        [Obsolete] public static string bundleIdentifier => identifier;
        public static string cloudProjectId => "";
        public static string buildGUID => "";
        public static string installerName => "";
        public static bool genuine => true;
        public static bool genuineCheckAvailable => false;
        public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;
        public static ApplicationSandboxType sandboxType => ApplicationSandboxType.NotSandboxed;
        /// <summary>
        /// Settable with a fixed default instead of reading the operating system's language as
        /// Unity's read-only property does; internetReachability below is likewise a settable fixed
        /// value.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; } = true;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static string absoluteURL => "";
        [Obsolete] public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        [Obsolete] public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        [Obsolete] public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        /// <summary>
        /// Always true here, with no scene or permission check as in Unity.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => true;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => true;
        public static bool HasProLicense() => true;
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { var op = new AsyncOperation(); op.SetDone(); return op; }
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
        /// <summary>
        /// Only logs the URL; Unity opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void ExternalCall(string functionName, params object[] args) { }
        public static void Quit() => Quit(0);
        /// <summary>
        /// Sets QuitRequested and ExitCode, sends the quit message and raises quitting without
        /// ending the process here, unlike Unity's Quit; repeat calls return at once.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (PlayerLoopDriver.QuitRequested) return;
            if (wantsToQuit != null) foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
            PlayerLoopDriver.QuitRequested = true;
            ExitCode = exitCode;
            PlayerLoopDriver.SendApplicationQuit();
            quitting?.Invoke();
        }
        public static int ExitCode { get; private set; }
        public static void Unload() { }
        internal static void RaiseFocus(bool f) { isFocused = f; focusChanged?.Invoke(f); }
        internal static void RaiseLowMemory() { lowMemory?.Invoke(); }
        internal static void RaiseDeepLink(string url) { deepLinkActivated?.Invoke(url); }
        /// <summary>
        /// Always reports ScriptOnly, and SetStackTraceLogType ignores its arguments, whereas Unity
        /// keeps the setting per log type.
        /// </summary>
        public static StackTraceLogType GetStackTraceLogType(LogType logType) => StackTraceLogType.ScriptOnly;
        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) { }
    }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static float brightness { get; set; } = 1f;
        public static bool showCursor { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static Rect[] cutouts => new Rect[0];
        /// <summary>
        /// Width and height change at once here, while Unity applies a resolution change after the
        /// current frame; the preferredRefreshRate overloads drop that argument, and
        /// currentResolution always reports 60 Hz.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) => SetResolution(w, h, full);
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
        public static void SetResolution(int w, int h, FullScreenMode mode, int preferredRefreshRate) => SetResolution(w, h, mode);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0000000000000001";
        public static string deviceModel => "StandIn PC";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// Always Linux, even though operatingSystem reads the real OS version string; most other
        /// SystemInfo values here are fixed numbers rather than hardware queries.
        /// </summary>
        public static OperatingSystemFamily operatingSystemFamily => OperatingSystemFamily.Linux;
        public static string processorType => "x64";
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 2400;
        public static int systemMemorySize => 8192;
        public static int graphicsMemorySize => 2048;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => "None";
        public static int graphicsDeviceID => 0;
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceVersion => "NULL 1.0";
        public static int graphicsShaderLevel => 50;
        public static bool graphicsMultiThreaded => false;
        public static bool supportsShadows => true;
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
        public static bool supportsInstancing => true;
        public static bool supportsComputeShaders => false;
        public static bool supportsGyroscope => false;
        public static bool supportsAccelerometer => false;
        public static bool supportsLocationService => false;
        public static bool supportsVibration => false;
        public static bool supportsAudio => true;
        public static int maxTextureSize => 8192;
        public static int supportedRenderTargetCount => 8;
        public static float batteryLevel => 1f;
        public static BatteryStatus batteryStatus => BatteryStatus.Full;
        public static int npotSupport => 2;
    }
}
