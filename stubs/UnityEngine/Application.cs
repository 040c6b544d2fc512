// Stand-in for Unity's UnityEngine.Application, SystemInfo, GUIUtility's clipboard and WWW's URL unescaping: the
// player's data folder comes from a setting, the platform is the desktop player of this machine, Debug's messages
// reach the log handlers, the clipboard is kept in memory and what is copied printed.
using System;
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
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum SystemLanguage
    {
        Chinese,
        Czech,
        English,
        French,
        Japanese,
        Polish,
        Portuguese,
        Spanish,
        ChineseSimplified,
        ChineseTraditional
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Raised for each message Debug logs.
        /// </summary>
        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLogMessage(string condition, LogType type)
        {
            var handler = logMessageReceivedThreaded;
            if (handler != null)
            {
                handler(condition, Environment.StackTrace, type);
            }
        }

        internal static void ForgetLogHandlers()
        {
            logMessageReceivedThreaded = null;
        }

        /// <summary>
        /// The setting that names the player's data folder.
        /// </summary>
        public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        private static string _persistentDataPath;

        /// <summary>
        /// The folder named by UNITY_PERSISTENT_DATA_PATH, else a folder in the user's local application data;
        /// the host or a test may set another.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    var path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sudoku");
                    }
                    Directory.CreateDirectory(path);
                    _persistentDataPath = path;
                }
                return _persistentDataPath;
            }
            set
            {
                _persistentDataPath = value;
                if (value != null)
                {
                    Directory.CreateDirectory(value);
                }
            }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string unityVersion
        {
            get { return "2019.4.0f1"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// English unless the host sets another.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Quitting = true;
        }

        /// <summary>
        /// Set by Quit; the host ends its loop when it sees it.
        /// </summary>
        public static bool Quitting { get; set; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string graphicsDeviceVendor
        {
            get { return "none"; }
        }

        /// <summary>
        /// A stable id of this machine and user.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var bytes = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(bytes).ToLowerInvariant();
            }
        }
    }

    public static class GUIUtility
    {
        private static string _systemCopyBuffer = "";

        /// <summary>
        /// The clipboard, kept in memory; what is copied is printed.
        /// </summary>
        public static string systemCopyBuffer
        {
            get { return _systemCopyBuffer; }
            set
            {
                _systemCopyBuffer = value;
                Console.Error.WriteLine("Copied: " + value);
            }
        }
    }

    public static class WWW
    {
        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s);
        }
    }
}
