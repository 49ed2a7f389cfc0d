// Stand-in for the Unity engine: Physics (gravity, a sphere kept out of solid boxes with OnCollisionEnter when it first touches one, raycasts against box colliders, trigger enter/exit), RaycastHit.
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
        // Body sphere / solid box pairs in contact at the end of the last step.
        static HashSet<(SphereCollider body, BoxCollider box)> s_Contacts = new HashSet<(SphereCollider, BoxCollider)>();
        // Unity's default contact offset: a sphere this close to a box still touches it.
        const float ContactOffset = 0.01f;

        /// <summary>
        /// One physics step, run by the engine loop after each FixedUpdate: gravity and velocity
        /// move the non-kinematic Rigidbodies (pushed out of solid boxes), then OnCollisionEnter is
        /// sent to both objects of each sphere / box contact that began this step, then trigger
        /// overlaps are compared with the last step and OnTriggerEnter/OnTriggerExit are sent to
        /// both objects. A pair whose object was destroyed or deactivated, or whose collider was
        /// disabled, is dropped without a message.
        /// </summary>
        internal static void Step(float dt)
        {
            HashSet<(SphereCollider body, BoxCollider box)> now = new HashSet<(SphereCollider, BoxCollider)>();
            List<(SphereCollider body, BoxCollider box, Vector3 point)> began = new List<(SphereCollider, BoxCollider, Vector3)>();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += s_Gravity * dt;
                rb.transform.position += rb.velocity * dt;
                Collide(rb, now, began);
            }
            s_Contacts = now;
            foreach (var c in began)
            {
                if (!c.body.IsLive || !c.box.IsLive)
                {
                    s_Contacts.Remove((c.body, c.box));
                    continue;
                }
                c.box.gameObject.SendMessage("OnCollisionEnter", Contact(c.point, c.body));
                c.body.gameObject.SendMessage("OnCollisionEnter", Contact(c.point, c.box));
            }
            DetectTriggers();
        }

        static Collision Contact(Vector3 point, Collider other)
        {
            return new Collision(new[] { new ContactPoint { m_Point = point, m_OtherCollider = other } });
        }

        // The one contact the game rests on: a body's sphere is pushed out of solid (non-trigger)
        // boxes and loses its velocity into them, so the ball rides a board instead of sinking.
        // Each box it touches goes into now; one it did not touch in the last step goes into
        // began with the point where the sphere meets it.
        static void Collide(Rigidbody rb, HashSet<(SphereCollider, BoxCollider)> now, List<(SphereCollider, BoxCollider, Vector3)> began)
        {
            SphereCollider sc = rb.GetComponent<SphereCollider>();
            if (sc == null || !sc.IsLive || sc.isTrigger) return;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.IsLive || box.isTrigger || ReferenceEquals(box.gameObject, rb.gameObject)) continue;
                Vector3 c = sc.WorldCenter, d = c - box.ClosestPoint(c);
                float r = sc.WorldRadius;
                if (d.sqrMagnitude > (r + ContactOffset) * (r + ContactOffset)) continue;
                if (d.sqrMagnitude < r * r)
                {
                    Vector3 n, wc, h; Vector3[] ax; float push;
                    if (d.sqrMagnitude > 1e-8f) { n = d.normalized; push = r - d.magnitude; }
                    else { box.GetWorldBox(out wc, out ax, out h); n = ax[1]; push = r + h.y - Vector3.Dot(c - wc, ax[1]); }
                    rb.transform.position += n * push;
                    float vn = Vector3.Dot(rb.velocity, n);
                    if (vn < 0f) rb.velocity -= n * vn;
                }
                if (now.Add((sc, box)) && !s_Contacts.Contains((sc, box)))
                    began.Add((sc, box, box.ClosestPoint(sc.WorldCenter)));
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
