// Stand-in for the Unity engine: Rigidbody (velocity integrated by Physics.Step; forces change velocity at once).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] Vector3 m_Velocity;
        [SerializeField] Vector3 m_AngularVelocity;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        // A force (mass 1) over one fixed step.
        public void AddForce(Vector3 force)
        {
            if (!m_IsKinematic) m_Velocity += force * Time.fixedDeltaTime;
        }

        public void AddTorque(Vector3 torque)
        {
            if (!m_IsKinematic) m_AngularVelocity += torque * Time.fixedDeltaTime;
        }

        /// <summary>Pushes away from explosionPosition, fading linearly to nothing at radius (radius 0: no fade).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            float fade = 1f;
            if (explosionRadius > 0f)
            {
                if (dist > explosionRadius) return;
                fade = 1f - dist / explosionRadius;
            }
            Vector3 dir = dist > 0f ? d / dist : Vector3.up;
            AddForce(dir * explosionForce * fade);
        }
    }
}
