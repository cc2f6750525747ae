// Stand-in for the engine's platform statics (device): Application, Screen, Input, SystemInfo, Debug, QualitySettings, Network, AndroidJava*; values of this machine, logs to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Norwegian = 25, Polish = 26, Portuguese = 27, Romanian = 28,
        Russian = 30, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum KeyCode { None = 0, Escape = 27 }
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static event LogCallback logMessageReceived;
        internal static void Logged(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);

        /// <summary>
        /// Unlike Unity, where persistentDataPath is read-only and points at a per-application
        /// folder, this stub uses one folder under the system temp path and lets the host set it.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-persistent-data");
        /// <summary>
        /// Stays LinuxPlayer unless the host sets it; Unity's platform is read-only and reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string identifier { get; set; } = "";
        public static string productName { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability
            => NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (c.Name.StartsWith("zh")) return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string n = c.IsNeutralCulture || c.Parent == null ? c.EnglishName : c.Parent.EnglishName;
                if (c.Name == "") return SystemLanguage.English;
                return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }
        /// <summary>
        /// Only logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        // No advertising id on this machine: the engine answers false and never calls back.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) => false;
        /// <summary>
        /// Unity's Quit ends the player; this stub only sends OnApplicationQuit to each behaviour
        /// not yet destroyed and saves PlayerPrefs, and the process keeps running.
        /// </summary>
        public static void Quit()
        {
            foreach (var b in Behaviour.all.ToArray()) if (!b.destroyed) b.Message("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable by the host; Unity's width and height are read-only
        /// and report the current window or display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    // No input by default; a test sets what the player is doing and the frame loop derives Down/Up from the previous frame.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static readonly bool[] mouseButtons = new bool[3];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        static readonly bool[] lastButtons = new bool[3];
        static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => mouseButtons[button] && !lastButtons[button];
        public static bool GetMouseButtonUp(int button) => !mouseButtons[button] && lastButtons[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndOfFrame()
        {
            Array.Copy(mouseButtons, lastButtons, 3);
            lastKeys.Clear(); lastKeys.UnionWith(keys);
        }
        internal static void Reset()
        {
            Array.Clear(mouseButtons, 0, 3); Array.Clear(lastButtons, 0, 3);
            keys.Clear(); lastKeys.Clear(); touches.Clear(); mousePosition = Vector3.zero;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PC";
        public static string operatingSystem => Environment.OSVersion.VersionString;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceUniqueIdentifier
        {
            get
            {
                using var sha = System.Security.Cryptography.SHA1.Create();
                var h = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return string.Concat(h.Select(b => b.ToString("x2")));
            }
        }
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        // No graphics device: the engine's headless values.
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
        public static int graphicsMemorySize => 0;
        public static int graphicsShaderLevel => 0;
        public static int maxTextureSize => 16384;
        public static bool supportsComputeShaders => false;
        public static bool supports3DTextures => false;
        public static bool supportsShadows => false;
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// Only stores the index; Unity also switches to that level's quality settings.
        /// </summary>
        public static void SetQualityLevel(int index) => level = index;
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                try
                {
                    foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
                        if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            foreach (var a in ni.GetIPProperties().UnicastAddresses)
                                if (a.Address.AddressFamily == AddressFamily.InterNetwork) return a.Address.ToString();
                }
                catch (NetworkInformationException) { }
                return "127.0.0.1";
            }
        }
    }
    public static class Network { public static NetworkPlayer player => new NetworkPlayer(); }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine(exception);
            Application.Logged(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : "Error: ") + text);
            Application.Logged(text, "", type);
        }
    }

    // Plain stand-in for the Java bridge: this machine has no Java VM, so objects are named handles and the
    // secure-settings "android_id" answers the device's unique identifier.
    public class AndroidJavaObject
    {
        internal readonly string path;
        public AndroidJavaObject(string className) { path = className; }
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, new object[0]);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        T Answer<T>(string member, object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(path + "." + member);
            if (typeof(T) == typeof(string) && member == "getString" && args.Length > 0 && Equals(args[args.Length - 1], "android_id"))
                return (T)(object)SystemInfo.deviceUniqueIdentifier;
            return default;
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
