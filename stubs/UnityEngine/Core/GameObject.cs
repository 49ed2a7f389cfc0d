// Stand-in for the Unity engine: GameObject (components, activity, layer/tag, Find, SendMessage, Unity 4 shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        Transform m_Transform;
        bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy = true;
        // Prefab assets loaded by Resources: not in the scene, never sent messages.
        internal bool m_IsAsset;

        public int layer { get; set; }
        string m_Tag = "Untagged";
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = SceneObjects.s_BuildingAssets;
            m_Transform = new Transform();
            Attach(m_Transform);
            SceneObjects.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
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

        public bool CompareTag(string tag) { return m_Tag == tag; }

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
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            }
            Component c = SerializedCopy.CreateInstance(componentType) as Component;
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

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Collect<T>(m_Components); }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        static T[] Collect<T>(List<Component> from)
        {
            List<T> list = new List<T>();
            foreach (Component c in from) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> all = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, all);
            return Collect<T>(all);
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> all = new List<Component>();
            CollectInChildren(type, includeInactive, all);
            return all.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) into.Add(c);
            foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectInChildren(type, includeInactive, into);
        }

        public T GetComponentInParent<T>()
        {
            Component c = GetComponentInParent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true); }

        public void BroadcastMessage(string methodName) { Broadcast(methodName, null, false); }
        public void BroadcastMessage(string methodName, object parameter) { Broadcast(methodName, parameter, true); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Broadcast(methodName, null, false); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Broadcast(methodName, parameter, true); }

        void Broadcast(string methodName, object arg, bool hasArg)
        {
            Messages.Send(this, methodName, arg, hasArg);
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.Broadcast(methodName, arg, hasArg);
        }

        // ---- find ----

        // An active scene object by name, or by path ("A/B" ends with A/B; "/A/B" from a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in SceneObjects.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in SceneObjects.AllObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in SceneObjects.AllObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) list.Add(go);
            return list.ToArray();
        }

        // ---- Unity 4 shortcuts ----

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Light light { get { return GetComponent<Light>(); } }
    }
}
