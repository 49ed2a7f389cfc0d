// Stand-in for the Unity engine: Application (an Android player; Quit only records the request) and SystemInfo.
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
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }

        public static string persistentDataPath
        {
            get
            {
                string prefs = PlayerPrefs.FilePath;
                if (string.IsNullOrEmpty(prefs)) return AppContext.BaseDirectory;
                return Path.GetDirectoryName(Path.GetFullPath(prefs));
            }
        }

        /// <summary>Stand-in extra: true once the game called Application.Quit; the host decides what to do.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit() { QuitRequested = true; }

        public static void OpenURL(string url) { }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string deviceModel { get { return "Stand-in"; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }
}
