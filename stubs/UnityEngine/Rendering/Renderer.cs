// Stand-in for the Unity engine: Renderer, MeshRenderer, ParticleSystemRenderer and LineRenderer (hold materials and settings; draw nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials;
        // The instance that `material` made for this renderer.
        Material m_Instance;

        // A renderer always has at least one material: a blank one is made on first read.
        Material[] Slots
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
                if (m_Materials[0] == null) m_Materials[0] = new Material();
                return m_Materials;
            }
        }

        public Material sharedMaterial
        {
            get { return Slots[0]; }
            set { Slots[0] = value; }
        }

        /// <summary>A copy of the array; assigning replaces the renderer's array with a copy.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])Slots.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>The first material, copied for this renderer on first use so edits stay here.</summary>
        public Material material
        {
            get
            {
                Material m = Slots[0];
                if (ReferenceEquals(m, m_Instance)) return m;
                m_Instance = new Material(m);
                m_Instance.name = m.name + " (Instance)";
                m_Materials[0] = m_Instance;
                return m_Instance;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (m_Positions.Count > count) m_Positions.RemoveAt(m_Positions.Count - 1);
            while (m_Positions.Count < count) m_Positions.Add(Vector3.zero);
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) return;
            m_Positions[index] = position;
        }
    }
}
