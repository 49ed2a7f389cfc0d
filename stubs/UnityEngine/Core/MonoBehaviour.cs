// Stand-in for the Unity engine: MonoBehaviour (the script's lifecycle state; the game starts no Invoke calls nor coroutines).
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
    }
}
