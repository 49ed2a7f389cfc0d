// Stand-in for the Unity engine: GameObject (components, activity, layer/tag, Find, SendMessage, Unity 4 shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        Transform m_Transform;
        bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy = true;
        // Prefab assets loaded by Resources: not in the scene, never sent messages.
        internal bool m_IsAsset;

        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when the tag is not defined in the
        /// tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = SceneObjects.s_BuildingAssets;
            m_Transform = new Transform();
            Attach(m_Transform);
            SceneObjects.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        // ---- activity ----

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveInHierarchy && !m_Destroyed; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = m_ActiveInHierarchy;
            m_ActiveSelf = value;
            m_Transform.RefreshActive();
            SceneObjects.ActivityChanged(this, was);
        }

        // Without messages (copies and prefabs under construction).
        internal void SetActiveRaw(bool value)
        {
            m_ActiveSelf = value;
            m_Transform.RefreshActive();
        }

        internal bool ComputeActive()
        {
            Transform p = m_Transform.parent;
            return m_ActiveSelf && (p == null || p.gameObject.m_ActiveInHierarchy);
        }

        // ---- components ----

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset) SceneObjects.RegisterComponent(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            }
            Component c = (Component)SerializedCopy.CreateInstance(componentType);
            Attach(c);
            SceneObjects.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T) return (T)(object)c; return default(T); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // By class name.
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Collect<T>(m_Components); }

        static T[] Collect<T>(List<Component> from)
        {
            List<T> list = new List<T>();
            foreach (Component c in from) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        // The first on this active object or its active descendants.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // All on this active object and its active descendants.
        public T[] GetComponentsInChildren<T>()
        {
            List<Component> all = new List<Component>();
            CollectInChildren(all);
            return Collect<T>(all);
        }

        void CollectInChildren(List<Component> into)
        {
            if (!activeInHierarchy) return;
            into.AddRange(m_Components);
            foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectInChildren(into);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false); }
        /// <summary>
        /// If nothing handles the message, this stub stays silent. Unity's default RequireReceiver
        /// option logs an error in that case.
        /// </summary>
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true); }

        // ---- find ----

        // An active scene object by name, or by the end of its path ("A/B").
        public static GameObject Find(string name)
        {
            // A leading slash never matches here. For "/A" the parts are "" and "A", and the empty
            // first part is never reached once A's parent is null. Unity uses a leading slash to
            // anchor the path at a root object.
            string[] parts = name.Split('/');
            foreach (GameObject go in SceneObjects.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0) return go;
            }
            return null;
        }

        // ---- Unity 4 shortcuts ----

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        /// <summary>
        /// Only rigidbody and renderer exist here. Unity 4's GameObject also offered camera,
        /// animation, collider and others.
        /// </summary>
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }
}
