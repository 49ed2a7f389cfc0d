// Stand-in for the Unity engine: RenderSettings (values kept; nothing is drawn).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }
}
