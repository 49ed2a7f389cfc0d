// Stand-in for the Unity engine: Collision and ContactPoint, as Physics sends them with OnCollisionEnter (the point where a sphere meets a box, and the other object's collider).
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Collider m_OtherCollider;

        public Vector3 point { get { return m_Point; } }
        public Collider otherCollider { get { return m_OtherCollider; } }
    }

    public class Collision
    {
        readonly ContactPoint[] m_Contacts;

        internal Collision(ContactPoint[] contacts) { m_Contacts = contacts; }

        public ContactPoint[] contacts { get { return m_Contacts; } }
    }
}
