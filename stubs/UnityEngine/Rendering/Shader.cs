// Stand-in for the Unity engine: Shader (Find gives a blank shader per name; global values are only kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        public bool isSupported { get { return true; } }

        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Found.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_Found[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id))
            {
                id = s_Ids.Count + 1;
                s_Ids[name] = id;
            }
            return id;
        }

        public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
        public static void SetGlobalColor(string propertyName, Color color) { s_Globals[propertyName] = color; }
        public static void SetGlobalVector(string propertyName, Vector4 vec) { s_Globals[propertyName] = vec; }
        public static void SetGlobalTexture(string propertyName, Texture tex) { s_Globals[propertyName] = tex; }
    }
}
