// Stand-in for the Unity engine: Application (an Android player; Quit only records the request) and SystemInfo.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; }

        /// <summary>Stand-in extra: true once the game called Application.Quit; the host decides what to do.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit() { QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
    }
}
