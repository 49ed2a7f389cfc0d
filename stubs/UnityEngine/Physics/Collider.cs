// Stand-in for the Unity engine: Collider, BoxCollider and SphereCollider (their shapes; Physics resolves their contacts).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // Not destroyed, enabled, and on an active object.
        internal bool IsLive { get { return this != null && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        /// <summary>The oriented box in world space: centre, unit axes and half sizes along them.</summary>
        internal void GetWorldBox(out Vector3 worldCenter, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            worldCenter = t.TransformPoint(m_Center);
            axes = new Vector3[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            half = new Vector3(Mathf.Abs(m_Size.x * s.x), Mathf.Abs(m_Size.y * s.y), Mathf.Abs(m_Size.z * s.z)) * 0.5f;
        }

        /// <summary>Closest point of the box to p (p itself when inside).</summary>
        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c, h;
            Vector3[] a;
            GetWorldBox(out c, out a, out h);
            Vector3 d = p - c;
            Vector3 q = c;
            for (int i = 0; i < 3; i++)
                q += a[i] * Mathf.Clamp(Vector3.Dot(d, a[i]), -h[i], h[i]);
            return q;
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against the box. A ray that starts inside the box
        /// does not hit it.
        /// </summary>
        internal bool RayTest(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            Vector3 c, h;
            Vector3[] a;
            GetWorldBox(out c, out a, out h);
            Vector3 p = c - origin;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(a[i], p);
                float f = Vector3.Dot(a[i], dir);
                if (Math.Abs(f) > 1E-9f)
                {
                    float t1 = (e + h[i]) / f;
                    float t2 = (e - h[i]) / f;
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                    if (t1 > tMin) tMin = t1;
                    if (t2 < tMax) tMax = t2;
                    if (tMin > tMax) return false;
                }
                else if (-e - h[i] > 0f || -e + h[i] < 0f)
                {
                    return false;
                }
            }
            if (tMin < 0f) return false;
            distance = tMin;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal Vector3 WorldCenter { get { return transform.position; } }
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
}
