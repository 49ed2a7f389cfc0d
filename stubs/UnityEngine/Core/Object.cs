// Stand-in for the Unity engine: Object (name, identity, "fake null" once destroyed, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    public class Object
    {
        static int s_NextId;

        string m_Name;
        int m_InstanceID;
        internal bool m_Destroyed;

        public Object() { m_InstanceID = ++s_NextId; }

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

        public int GetInstanceID()
        {
            if (m_InstanceID == 0) m_InstanceID = ++s_NextId;
            return m_InstanceID;
        }

        internal void NewIdentity() { m_InstanceID = ++s_NextId; m_Destroyed = false; }

        internal object ShallowClone() { return MemberwiseClone(); }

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

        // ---- Destroy ----

        public static void Destroy(Object obj) { SceneObjects.QueueDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { SceneObjects.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { SceneObjects.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { SceneObjects.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return SerializedCopy.Instantiate(original, false, Vector3.zero, Quaternion.identity, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return SerializedCopy.Instantiate(original, true, position, rotation, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return SerializedCopy.Instantiate(original, false, Vector3.zero, Quaternion.identity, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in SceneObjects.FindAll(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return SceneObjects.FindAll(type).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> all = SceneObjects.FindAll(typeof(T));
            T[] result = new T[all.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)all[i];
            return result;
        }
    }
}
