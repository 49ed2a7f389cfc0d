// Stand-in for the Unity engine: Shader (a blank shader, always supported).
namespace UnityEngine
{
    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
    }
}
