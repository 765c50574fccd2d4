// Stand-in for the Unity engine's Application, Screen, SystemInfo, Caching and their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }


    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }


    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }


    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string root;
        internal static LogCallback logHandler;

        // Stand-in record: the URLs passed to OpenURL.
        public static readonly List<string> OpenedURLs = new List<string>();

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform
        {
            // This is always LinuxPlayer in this stub, whatever the host system, unlike Unity,
            // which reports the platform actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string persistentDataPath
        {
            get { return Path.Combine(root, "persistent"); }
        }

        public static string dataPath
        {
            get { return Path.Combine(root, "data"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(root, "data", "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(root, "temp"); }
        }

        internal static string rootFolder
        {
            get { return root; }
        }

        internal static void Reset(string rootFolder)
        {
            root = rootFolder;
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(streamingAssetsPath);
            Directory.CreateDirectory(temporaryCachePath);
            logHandler = null;
            OpenedURLs.Clear();
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logHandler = handler;
        }

        public static void OpenURL(string url)
        {
            // This only records the URL, whereas Unity hands it to the system to open.
            lock (OpenedURLs)
            {
                OpenedURLs.Add(url);
            }
        }
    }


    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }


    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }


    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
            sleepTimeout = SleepTimeout.SystemSetting;
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = autorotateToPortraitUpsideDown = false;
            autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }


    public static class SystemInfo
    {
        static string deviceId;

        // Stand-in setting; by default a GUID kept under the root folder.
        public static string deviceUniqueIdentifier
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public static string deviceModel
        {
            // The model name is fixed here, whereas Unity reports the device's own.
            get { return "PC"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        internal static void Reset()
        {
            string file = Path.Combine(Application.rootFolder, "DeviceId.txt");
            if (File.Exists(file))
            {
                deviceId = File.ReadAllText(file).Trim();
            }
            else
            {
                deviceId = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, deviceId);
            }
        }
    }


    public static class Caching
    {
        public static bool CleanCache()
        {
            // This deletes nothing and still reports success, whereas Unity's CleanCache clears
            // the cache.
            return true;
        }
    }
}
