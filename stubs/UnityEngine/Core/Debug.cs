// Stand-in for the Unity engine: Debug (a release player: isDebugBuild false, logs go nowhere).
namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { }
    }
}
