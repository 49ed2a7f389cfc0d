// Stand-in for the Unity engine: Collision and ContactPoint (the stand-in has no collision response, so none is ever sent).
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get { return Vector3.zero; } }
        public Collider otherCollider { get { return null; } }
    }

    public class Collision
    {
        public ContactPoint[] contacts { get { return new ContactPoint[0]; } }
    }
}
