// Stand-in for the Unity engine: Renderer, MeshRenderer, ParticleSystemRenderer and LineRenderer (hold materials and settings; draw nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials;
        // Per slot, the instance that `material`/`materials` made for this renderer.
        [NonSerialized] Material[] m_Instances;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // A renderer always has at least one material: a blank one is made on first read.
        Material[] Slots
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[] { new Material() };
                else if (m_Materials[0] == null)
                {
                    Material[] copy = (Material[])m_Materials.Clone();
                    copy[0] = new Material();
                    m_Materials = copy;
                }
                return m_Materials;
            }
        }

        public Material sharedMaterial
        {
            get { return Slots[0]; }
            set
            {
                Material[] copy = (Material[])Slots.Clone();
                copy[0] = value;
                m_Materials = copy;
            }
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
            get { return Instance(0); }
            set
            {
                sharedMaterial = value;
                Own(0, value);
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] slots = Slots;
                Material[] result = new Material[slots.Length];
                for (int i = 0; i < slots.Length; i++) result[i] = Instance(i);
                return result;
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < m_Materials.Length; i++) Own(i, m_Materials[i]);
            }
        }

        Material Instance(int i)
        {
            Material[] slots = Slots;
            Material m = slots[i];
            if (m_Instances != null && i < m_Instances.Length && m != null && ReferenceEquals(m_Instances[i], m)) return m;
            Material inst = m == null ? new Material() : new Material(m);
            if (m != null) inst.name = m.name + " (Instance)";
            Material[] copy = (Material[])slots.Clone();
            copy[i] = inst;
            m_Materials = copy;
            Own(i, inst);
            return inst;
        }

        void Own(int i, Material m)
        {
            if (m_Instances == null || m_Instances.Length < m_Materials.Length)
            {
                Material[] grown = new Material[m_Materials.Length];
                if (m_Instances != null) Array.Copy(m_Instances, grown, m_Instances.Length);
                m_Instances = grown;
            }
            if (i < m_Instances.Length) m_Instances[i] = m;
        }

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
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
        [SerializeField] bool m_UseWorldSpace = true;
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;

        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }

        // A new list each time, so a copy made by Instantiate keeps its own points.
        public void SetVertexCount(int count)
        {
            List<Vector3> n = new List<Vector3>(m_Positions ?? new List<Vector3>());
            while (n.Count > count) n.RemoveAt(n.Count - 1);
            while (n.Count < count) n.Add(Vector3.zero);
            m_Positions = n;
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (m_Positions == null || index < 0 || index >= m_Positions.Count) return;
            m_Positions[index] = position;
        }
        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
        public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
    }
}
