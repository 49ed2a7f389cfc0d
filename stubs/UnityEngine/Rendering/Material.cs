// Stand-in for the Unity engine: Material, a blank holder of the shader properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps shader properties in dictionaries keyed by name, and nothing is rendered.
    /// </summary>
    public class Material : Object
    {
        // Colours and vectors share one table, as in Unity.
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material() { m_Vectors["_Color"] = new Vector4(1f, 1f, 1f, 1f); }
        /// <summary>
        /// The shader is ignored here, unlike Unity, where the material uses that shader.
        /// </summary>
        public Material(Shader shader) : this() { }
        // Also what Instantiate(material) uses.
        public Material(Material source)
        {
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            name = source.name;
        }

        static TValue Get<TValue>(Dictionary<string, TValue> table, string name)
        {
            TValue v;
            table.TryGetValue(name, out v);
            return v;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string propertyName, Color color) { m_Vectors[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(m_Vectors, propertyName); }
        public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(m_Floats, propertyName); }
        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
    }
}
