// Stand-in for the Unity engine: Object (name, identity, "fake null" once destroyed, Destroy, Instantiate, Find).
namespace UnityEngine
{
    public enum HideFlags
    {
        /// <summary>
        /// Only HideAndDontSave exists here. Unity's HideFlags also has flags such as
        /// HideInHierarchy and DontSave.
        /// </summary>
        HideAndDontSave = 61,
    }

    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null) return c.gameObject != null ? c.gameObject.name : null;
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null) { if (c.gameObject != null) c.gameObject.name = value; }
                else m_Name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Unity's "fake null": a destroyed object compares equal to null.
        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.m_Destroyed;
            if (aNull) return b.m_Destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_Destroyed; }

        public static void Destroy(Object obj) { SceneObjects.QueueDestroy(obj); }
        /// <summary>
        /// This does nothing in the stub. In Unity it keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return SerializedCopy.Instantiate(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)SerializedCopy.Instantiate(original); }

        public static T[] FindObjectsOfType<T>() where T : Object { return SceneObjects.FindAll<T>(); }
    }
}
