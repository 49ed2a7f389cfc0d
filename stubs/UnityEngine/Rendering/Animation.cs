// Stand-in for the Unity engine: legacy Animation (nothing moves).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play() { return true; }
        public void CrossFade(string animation, float fadeLength) { }
    }
}
