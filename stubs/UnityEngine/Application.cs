// Stand-in for the Unity engine: Application, Screen, Resolution, Display, Debug (prints to standard output).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Russian = 30, Spanish = 34, Chinese = 6, Unknown = 42 }

    public static class Application
    {
        public static string dataPath => EngineHost.DataPath.Replace('\\', '/');
        /// <summary>
        /// In this stub persistentDataPath is the same folder as dataPath, whereas Unity gives a
        /// separate per-user writable folder.
        /// </summary>
        public static string persistentDataPath => dataPath;
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static bool isMobilePlatform => false;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static string unityVersion => "2017.4";
        public static string productName => "Program";
        public static string companyName => "Program";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static void Quit() => EngineHost.RequestQuit();
        /// <summary>
        /// The exit code is ignored in this stub; Unity's Quit(int) hands it to the process on
        /// exit.
        /// </summary>
        public static void Quit(int exitCode) => EngineHost.RequestQuit();
        /// <summary>
        /// Does nothing here; Unity opens the address in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public static class Screen
    {
        private static readonly int[,] kModes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
        private static int sWidth, sHeight;
        private static bool sFullScreen;

        static Screen() { Reset(); }

        public static int width => sWidth;
        public static int height => sHeight;
        public static float dpi => 96f;
        public static bool fullScreen { get => sFullScreen; set => sFullScreen = value; }
        public static FullScreenMode fullScreenMode { get => sFullScreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; set => sFullScreen = value != FullScreenMode.Windowed; }
        /// <summary>
        /// A fixed 1920 x 1080 at 60 Hz here, and resolutions below is a fixed list, whereas Unity
        /// reports the monitor's current and supported modes.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static Resolution[] resolutions
        {
            get
            {
                Resolution[] lResolutions = new Resolution[kModes.GetLength(0)];
                for (int i = 0; i < lResolutions.Length; i++) lResolutions[i] = new Resolution { width = kModes[i, 0], height = kModes[i, 1], refreshRate = 60 };
                return lResolutions;
            }
        }
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            sWidth = width; sHeight = height; sFullScreen = fullscreen;
        }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);

        internal static void Reset()
        {
            sWidth = 1920; sHeight = 1080; sFullScreen = true;
            Cursor.visible = true;
        }
    }

    public sealed class Display
    {
        public static Display[] displays { get; } = { new Display() };
        public static Display main => displays[0];
        public int systemWidth => Screen.currentResolution.width;
        public int systemHeight => Screen.currentResolution.height;
        public int renderingWidth => Screen.width;
        public int renderingHeight => Screen.height;
        public bool active { get; private set; } = true;
        public void Activate() { active = true; }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        /// <summary>
        /// Every log level prints alike to standard output, unlike Unity, which marks warnings,
        /// errors and exceptions by their type.
        /// </summary>
        private static void Write(object aMessage) => Console.WriteLine(aMessage == null ? "Null" : aMessage.ToString());
        public static void Log(object message) => Write(message);
        public static void Log(object message, Object context) => Write(message);
        public static void LogWarning(object message) => Write(message);
        public static void LogWarning(object message, Object context) => Write(message);
        public static void LogError(object message) => Write(message);
        public static void LogError(object message, Object context) => Write(message);
        public static void LogException(Exception exception) => Write(exception);
        public static void LogException(Exception exception, Object context) => Write(exception);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void Break() { }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
