// Stand-in for the Unity engine: Physics (gravity, a sphere kept out of solid boxes, raycasts against box colliders, trigger enter/exit), Ray, RaycastHit.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// Nearest hit on an enabled BoxCollider (trigger or not) of an active object whose layer is
        /// in layerMask. Boxes the ray starts inside are not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return false;
            bool found = false;
            float best = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.IsLive || ((1 << box.gameObject.layer) & layerMask) == 0) continue;
                float t;
                Vector3 n;
                if (box.RayTest(origin, dir, out t, out n) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo.m_Point = origin + dir * t;
                    hitInfo.m_Normal = n;
                    hitInfo.m_Distance = t;
                    hitInfo.m_Collider = box;
                }
            }
            return found;
        }

        struct Pair
        {
            public Collider body;
            public Collider trigger;
            public Pair(Collider body, Collider trigger) { this.body = body; this.trigger = trigger; }
        }

        sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair a, Pair b) { return ReferenceEquals(a.body, b.body) && ReferenceEquals(a.trigger, b.trigger); }
            public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.body) * 31 + RuntimeHelpers.GetHashCode(p.trigger); }
        }

        // Body collider / trigger collider pairs that overlapped at the end of the last step.
        static HashSet<Pair> s_Touching = new HashSet<Pair>(new PairComparer());

        /// <summary>
        /// One physics step, run by the engine loop after each FixedUpdate: gravity and velocity
        /// move the non-kinematic Rigidbodies (pushed out of solid boxes), then trigger overlaps are compared with the last step
        /// and OnTriggerEnter/OnTriggerExit are sent to both objects. A pair whose object was
        /// destroyed or deactivated, or whose collider was disabled, is dropped without a message.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb == null || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += s_Gravity * dt;
                rb.transform.position += rb.velocity * dt;
                Collide(rb);
            }
            DetectTriggers();
        }

        // The one contact the game rests on: a body's sphere is pushed out of solid (non-trigger)
        // boxes and loses its velocity into them, so the ball rides a board instead of sinking.
        static void Collide(Rigidbody rb)
        {
            SphereCollider sc = rb.GetComponent<SphereCollider>();
            if (sc == null || !sc.IsLive || sc.isTrigger) return;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.IsLive || box.isTrigger || ReferenceEquals(box.gameObject, rb.gameObject)) continue;
                Vector3 c = sc.WorldCenter, d = c - box.ClosestPoint(c);
                float r = sc.WorldRadius;
                if (d.sqrMagnitude >= r * r) continue;
                Vector3 n, wc, h; Vector3[] ax; float push;
                if (d.sqrMagnitude > 1e-8f) { n = d.normalized; push = r - d.magnitude; }
                else { box.GetWorldBox(out wc, out ax, out h); n = ax[1]; push = r + h.y - Vector3.Dot(c - wc, ax[1]); }
                rb.transform.position += n * push;
                float vn = Vector3.Dot(rb.velocity, n);
                if (vn < 0f) rb.velocity -= n * vn;
            }
        }

        static void DetectTriggers()
        {
            List<Collider> bodies = new List<Collider>();
            List<Collider> triggers = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.IsLive) continue;
                if (c.isTrigger) triggers.Add(c);
                if ((c is SphereCollider || c is BoxCollider) && c.GetComponent<Rigidbody>() != null) bodies.Add(c);
            }

            HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
            foreach (Collider body in bodies)
            {
                foreach (Collider trigger in triggers)
                {
                    if (ReferenceEquals(body.gameObject, trigger.gameObject)) continue;
                    // Two bodies that are both triggers would otherwise pair up twice.
                    if (now.Contains(new Pair(trigger, body))) continue;
                    if (Overlap(body, trigger)) now.Add(new Pair(body, trigger));
                }
            }

            List<Pair> exits = new List<Pair>();
            foreach (Pair p in s_Touching)
                if (!now.Contains(p)) exits.Add(p);
            List<Pair> enters = new List<Pair>();
            foreach (Pair p in now)
                if (!s_Touching.Contains(p)) enters.Add(p);
            s_Touching = now;

            foreach (Pair p in exits)
            {
                if (!p.body.IsLive || !p.trigger.IsLive) continue;
                p.trigger.gameObject.SendMessage("OnTriggerExit", p.body, SendMessageOptions.DontRequireReceiver);
                if (p.body != null) p.body.gameObject.SendMessage("OnTriggerExit", p.trigger, SendMessageOptions.DontRequireReceiver);
            }
            foreach (Pair p in enters)
            {
                // An earlier message may have switched one of them off; then the pair is forgotten
                // and enters again once both are back and still overlapping.
                if (!p.body.IsLive || !p.trigger.IsLive)
                {
                    s_Touching.Remove(p);
                    continue;
                }
                p.trigger.gameObject.SendMessage("OnTriggerEnter", p.body, SendMessageOptions.DontRequireReceiver);
                if (p.body != null && p.trigger != null)
                    p.body.gameObject.SendMessage("OnTriggerEnter", p.trigger, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Sphere against sphere or oriented box is exact; box against box compares world AABBs.
        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            BoxCollider ba = a as BoxCollider, bb = b as BoxCollider;
            if (sa != null && sb != null)
            {
                float r = sa.WorldRadius + sb.WorldRadius;
                return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= r * r;
            }
            if (sa != null && bb != null) return SphereBox(sa, bb);
            if (ba != null && sb != null) return SphereBox(sb, ba);
            if (ba != null && bb != null) return ba.bounds.Intersects(bb.bounds);
            return false;
        }

        static bool SphereBox(SphereCollider s, BoxCollider box)
        {
            Vector3 c = s.WorldCenter;
            float r = s.WorldRadius;
            return (box.ClosestPoint(c) - c).sqrMagnitude <= r * r;
        }
    }
}
