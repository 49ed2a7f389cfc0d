// Stand-in for the Unity engine: Screen (a 720x1280 portrait phone).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }
}
