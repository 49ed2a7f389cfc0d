// Stand-in for the Unity engine: Material, a blank holder of the shader properties set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        [SerializeField] int m_RenderQueue = 2000;
        // Colours and vectors share one table, as in Unity.
        [SerializeField] Dictionary<string, float> m_Floats;
        [SerializeField] Dictionary<string, Vector4> m_Vectors;
        [SerializeField] Dictionary<string, Texture> m_Textures;
        [SerializeField] Dictionary<string, Vector4> m_TextureST;
        [SerializeField] List<string> m_Keywords;
        // The material the tables belong to. A copy made by Instantiate (however its fields are
        // copied) does not own them yet and copies them before its first change.
        [NonSerialized] Material m_Owner;

        public Material()
        {
            Own();
            m_Vectors["_Color"] = new Vector4(1f, 1f, 1f, 1f);
        }
        public Material(Shader shader) : this() { m_Shader = shader; }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            CopyPropertiesFromMaterial(source);
            name = source.name;
        }

        void Own()
        {
            if (ReferenceEquals(m_Owner, this)) return;
            m_Floats = m_Floats == null ? new Dictionary<string, float>() : new Dictionary<string, float>(m_Floats);
            m_Vectors = m_Vectors == null ? new Dictionary<string, Vector4>() : new Dictionary<string, Vector4>(m_Vectors);
            m_Textures = m_Textures == null ? new Dictionary<string, Texture>() : new Dictionary<string, Texture>(m_Textures);
            m_TextureST = m_TextureST == null ? new Dictionary<string, Vector4>() : new Dictionary<string, Vector4>(m_TextureST);
            m_Keywords = m_Keywords == null ? new List<string>() : new List<string>(m_Keywords);
            m_Owner = this;
        }

        static TValue Get<TValue>(Dictionary<string, TValue> table, string name, TValue fallback)
        {
            TValue v;
            if (table != null && table.TryGetValue(name, out v)) return v;
            return fallback;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }
        public int passCount { get { return 1; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public bool HasProperty(string propertyName)
        {
            return (m_Floats != null && m_Floats.ContainsKey(propertyName)) || (m_Vectors != null && m_Vectors.ContainsKey(propertyName))
                || (m_Textures != null && m_Textures.ContainsKey(propertyName));
        }

        public void SetColor(string propertyName, Color color) { Own(); m_Vectors[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(m_Vectors, propertyName, new Vector4()); }
        public void SetVector(string propertyName, Vector4 vector) { Own(); m_Vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { return Get(m_Vectors, propertyName, new Vector4()); }
        public void SetFloat(string propertyName, float value) { Own(); m_Floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(m_Floats, propertyName, 0f); }
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetTexture(string propertyName, Texture texture) { Own(); m_Textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get(m_Textures, propertyName, null); }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            Vector4 st = Get(m_TextureST, propertyName, new Vector4(1f, 1f, 0f, 0f));
            Own();
            m_TextureST[propertyName] = new Vector4(st.x, st.y, offset.x, offset.y);
        }
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector4 st = Get(m_TextureST, propertyName, new Vector4(1f, 1f, 0f, 0f));
            return new Vector2(st.z, st.w);
        }
        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            Vector4 st = Get(m_TextureST, propertyName, new Vector4(1f, 1f, 0f, 0f));
            Own();
            m_TextureST[propertyName] = new Vector4(scale.x, scale.y, st.z, st.w);
        }
        public Vector2 GetTextureScale(string propertyName)
        {
            Vector4 st = Get(m_TextureST, propertyName, new Vector4(1f, 1f, 0f, 0f));
            return new Vector2(st.x, st.y);
        }

        public void EnableKeyword(string keyword)
        {
            if (IsKeywordEnabled(keyword)) return;
            Own();
            m_Keywords.Add(keyword);
        }
        public void DisableKeyword(string keyword)
        {
            if (!IsKeywordEnabled(keyword)) return;
            Own();
            m_Keywords.Remove(keyword);
        }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords != null && m_Keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Floats = mat.m_Floats == null ? new Dictionary<string, float>() : new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = mat.m_Vectors == null ? new Dictionary<string, Vector4>() : new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = mat.m_Textures == null ? new Dictionary<string, Texture>() : new Dictionary<string, Texture>(mat.m_Textures);
            m_TextureST = mat.m_TextureST == null ? new Dictionary<string, Vector4>() : new Dictionary<string, Vector4>(mat.m_TextureST);
            m_Keywords = mat.m_Keywords == null ? new List<string>() : new List<string>(mat.m_Keywords);
            m_Owner = this;
        }

        public bool SetPass(int pass) { return true; }
    }
}
