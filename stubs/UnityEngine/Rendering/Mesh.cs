// Stand-in for the Unity engine: Mesh (holds the arrays set on it) and MeshFilter.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public Color[] colors { get; set; }
        public int[] triangles { get; set; }
        public int vertexCount { get { return vertices != null ? vertices.Length : 0; } }

        public void Clear()
        {
            vertices = null;
            uv = null;
            colors = null;
            triangles = null;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        /// <summary>This filter's own mesh, made blank on first use (no mesh data is loaded).</summary>
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } }
    }
}
