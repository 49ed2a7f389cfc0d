// Stand-in for the Unity engine: Physics (gravity, a sphere kept out of solid boxes, raycasts against box colliders, trigger enter/exit), RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } }
        public Collider collider { get { return m_Collider; } }
    }

    public static class Physics
    {
        static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

        /// <summary>
        /// Nearest hit on an enabled BoxCollider (trigger or not) of an active object whose layer is
        /// in layerMask. Boxes the ray starts inside are not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.IsLive || ((1 << box.gameObject.layer) & layerMask) == 0) continue;
                float t;
                if (box.RayTest(origin, dir, out t) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo.m_Point = origin + dir * t;
                    hitInfo.m_Collider = box;
                }
            }
            return found;
        }

        // Body sphere / trigger box pairs that overlapped at the end of the last step.
        static HashSet<(SphereCollider body, BoxCollider trigger)> s_Touching = new HashSet<(SphereCollider, BoxCollider)>();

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
                if (rb.isKinematic) continue;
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

        // The bodies are the spheres of Rigidbodies (the ball); the triggers are trigger boxes.
        static void DetectTriggers()
        {
            HashSet<(SphereCollider body, BoxCollider trigger)> now = new HashSet<(SphereCollider, BoxCollider)>();
            foreach (SphereCollider body in Object.FindObjectsOfType<SphereCollider>())
            {
                if (!body.IsLive || body.GetComponent<Rigidbody>() == null) continue;
                Vector3 c = body.WorldCenter;
                float r = body.WorldRadius;
                foreach (BoxCollider trigger in Object.FindObjectsOfType<BoxCollider>())
                    if (trigger.IsLive && trigger.isTrigger && !ReferenceEquals(body.gameObject, trigger.gameObject)
                        && (trigger.ClosestPoint(c) - c).sqrMagnitude <= r * r)
                        now.Add((body, trigger));
            }

            List<(SphereCollider body, BoxCollider trigger)> exits = new List<(SphereCollider, BoxCollider)>();
            foreach (var p in s_Touching)
                if (!now.Contains(p)) exits.Add(p);
            List<(SphereCollider body, BoxCollider trigger)> enters = new List<(SphereCollider, BoxCollider)>();
            foreach (var p in now)
                if (!s_Touching.Contains(p)) enters.Add(p);
            s_Touching = now;

            foreach (var p in exits)
            {
                if (!p.body.IsLive || !p.trigger.IsLive) continue;
                p.trigger.gameObject.SendMessage("OnTriggerExit", p.body);
                p.body.gameObject.SendMessage("OnTriggerExit", p.trigger);
            }
            foreach (var p in enters)
            {
                // An earlier message may have switched one of them off; then the pair is forgotten
                // and enters again once both are back and still overlapping.
                if (!p.body.IsLive || !p.trigger.IsLive)
                {
                    s_Touching.Remove(p);
                    continue;
                }
                p.trigger.gameObject.SendMessage("OnTriggerEnter", p.body);
                p.body.gameObject.SendMessage("OnTriggerEnter", p.trigger);
            }
        }
    }
}
