// Stand-in for UnityEngine.Application, Time, Screen, Input and Debug. Paths come from settings:
// UNITY_STREAMING_ASSETS_PATH (default: the nearest StreamingAssets folder at or above the working
// directory) and UNITY_PERSISTENT_DATA_PATH (default: PersistentData under the working directory).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Russian = 30, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum KeyCode { None = 0, Escape = 27, Return = 13, Space = 32 }

    public static class Application
    {
        static string s_Streaming, s_Persistent;

        public static string streamingAssetsPath => s_Streaming ??= Setting("UNITY_STREAMING_ASSETS_PATH") ?? FindUp("StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                {
                    s_Persistent = Setting("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                    Directory.CreateDirectory(s_Persistent);
                }
                return s_Persistent;
            }
        }
        static string Setting(string name) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? Path.GetFullPath(v) : null;
        static string FindUp(string folder)
        {
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, folder))) return Path.Combine(d.FullName, folder);
            return Path.Combine(Directory.GetCurrentDirectory(), folder);
        }

        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ru": return SystemLanguage.Russian;
                    default: return SystemLanguage.English;
                }
            }
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        internal static void RaiseLog(string message, string stack, LogType type)
        {
            logMessageReceived?.Invoke(message, stack, type);
            logMessageReceivedThreaded?.Invoke(message, stack, type);
        }

        public static void Quit() => Engine.QuitRequested = true;
        public static void OpenURL(string url) => Console.WriteLine("[Application.OpenURL] " + url);
        /// <summary>Nothing is rendered: writes an empty file where the screenshot would go.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, new byte[0]);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float realtimeSinceStartup => (float)Engine.RealSeconds;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static int sleepTimeout { get; set; }
    }

    /// <summary>The host sets the pointer and keys it drives; nothing is pressed otherwise.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }
        public static bool anyKey { get; set; }
        internal static bool[] s_Mouse = new bool[3], s_MouseDown = new bool[3];
        public static bool GetMouseButton(int button) => s_Mouse[button];
        public static bool GetMouseButtonDown(int button) => s_MouseDown[button];
        /// <summary>The key pressed this frame (the host's key command), None when none is.</summary>
        public static KeyCode keyDown { get; set; }
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            lock (s_Lock) Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            Application.RaiseLog(text, "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
