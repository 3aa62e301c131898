// Part of the stand-in for the Unity engine: Application, Screen, SystemInfo, QualitySettings, RenderSettings.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Root of the player's folders: env UNITY_DATA_ROOT, else "UnityData" beside the running program.
        // dataPath is <root>/Assets (the scripts replace "Assets" in it to reach <root>/AssetBundles).
        static readonly string root = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA_ROOT")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnityData"));
        static string Dir(string path) { Directory.CreateDirectory(path); return path.Replace('\\', '/'); }

        static readonly string data = Dir(Path.Combine(root, "Assets")), persistent = Dir(Path.Combine(root, "Persistent")),
            streaming = Dir(Path.Combine(root, "Assets", "StreamingAssets"));
        public static string dataPath { get { return data; } }
        public static string persistentDataPath { get { return persistent; } }
        public static string streamingAssetsPath { get { return streaming; } }

        /// <summary>
        /// platform is always WindowsPlayer here, whatever system the host runs on; Unity reports
        /// the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        /// <summary>
        /// identifier and version come from the environment or fixed defaults here; Unity takes
        /// them from the player's build settings.
        /// </summary>
        public static string identifier = Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? "com.standin.player";
        public static string version = Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0.0";
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static event LogCallback logMessageReceived;
        static LogCallback registered, registeredThreaded;
        public static void RegisterLogCallback(LogCallback handler) { registered = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { registeredThreaded = handler; }

        internal static void RaiseLog(string condition, LogType type)
        {
            if (registered == null && registeredThreaded == null && logMessageReceived == null) return;
            string stackTrace = Environment.StackTrace;
            registered?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
            registeredThreaded?.Invoke(condition, stackTrace, type);
        }

        // Quit and CancelQuit do nothing: the player runs until its host ends it (PlayerLoop.Quit, which
        // sends OnApplicationQuit).
        public static void Quit() { }
        public static void CancelQuit() { }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    // No display: a fixed resolution; SetResolution stores the window size.
    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    // Values of this machine where .NET gives them; no graphics device.
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                try { return File.ReadAllText("/sys/class/dmi/id/product_name").Trim() + " (" + File.ReadAllText("/sys/class/dmi/id/sys_vendor").Trim() + ")"; }
                catch (Exception) { return "PC"; }
            }
        }
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName + "|" + Environment.ProcessorCount))).Replace("-", "").ToLowerInvariant();
            }
        }
        public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? (Environment.Is64BitOperatingSystem ? "x86_64" : "x86"); } }
        /// <summary>
        /// Always 0 here; Unity reports the processor frequency in MHz.
        /// </summary>
        public static int processorFrequency { get { return 0; } }
        public static int systemMemorySize
        {
            get
            {
                try
                {
                    foreach (var line in File.ReadAllLines("/proc/meminfo"))
                        if (line.StartsWith("MemTotal:")) return (int)(long.Parse(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
                }
                catch (Exception) { }
                return 0;
            }
        }
        public static string graphicsDeviceName { get { return "None"; } }
        public static string graphicsDeviceVersion { get { return "None"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int graphicsMemorySize { get { return 0; } }
    }

    public static class QualitySettings
    {
        public static int antiAliasing, masterTextureLimit;
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        /// <summary>
        /// Both arguments are ignored here, while Unity switches the active quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }
}
