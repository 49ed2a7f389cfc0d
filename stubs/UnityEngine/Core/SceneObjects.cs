// Stand-in for the Unity engine: the scene's objects and the script lifecycle (Awake, OnEnable/OnDisable, Start, Destroy).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneObjects
    {
        // Set while Resources builds a prefab asset: objects made then are assets, not scene objects.
        internal static bool s_BuildingAssets;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_Pending = new List<Object>();

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }

        internal static void RegisterComponent(Component c)
        {
            s_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
        }

        internal static List<GameObject> AllObjects() { return s_Objects; }

        internal static MonoBehaviour[] Behaviours() { return s_Behaviours.ToArray(); }

        // FindObjectsOfType: live components on active scene objects.
        internal static T[] FindAll<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in s_Components)
                if (c is T && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) result.Add((T)(object)c);
            return result.ToArray();
        }

        // ---- lifecycle ----

        static bool IsLiveScene(GameObject go) { return !go.m_IsAsset && !go.m_Destroyed; }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && IsLiveScene(c.m_GameObject) && c.m_GameObject.m_ActiveInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, Messages.TableOf(mb.GetType()).Awake);
            }
            if (mb.enabled && !mb.m_EnableCalled && !mb.m_Destroyed && go.m_ActiveInHierarchy)
            {
                mb.m_EnableCalled = true;
                Messages.Call(mb, Messages.TableOf(mb.GetType()).OnEnable);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Messages.Call(mb, Messages.TableOf(mb.GetType()).OnDisable);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (go == null || !IsLiveScene(go) || !go.m_ActiveInHierarchy || !mb.m_Awoken) return;
            if (mb.enabled) Wake(mb);
            else Disable(mb);
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (!IsLiveScene(go)) return;
            bool now = go.m_ActiveInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        // Awake and OnEnable down the tree of an object that became active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (!go.m_ActiveInHierarchy || !IsLiveScene(go)) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.m_ActiveInHierarchy) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) Wake(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (ReferenceEquals(child.parent, go.transform)) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            if (go.m_ActiveInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Disable(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.gameObject);
        }

        // ---- frame phases ----

        // Start for every script that is awake, enabled and active and has not started; scripts
        // that appear while doing so start in the same pass.
        internal static void RunStart()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.enabled || !mb.m_GameObject.m_ActiveInHierarchy) continue;
                    mb.m_Started = true;
                    any = true;
                    Messages.Call(mb, Messages.TableOf(mb.GetType()).Start);
                }
                if (!any) return;
            }
        }

        // 0 = FixedUpdate, 1 = Update, 2 = LateUpdate.
        internal static void RunUpdate(int which)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_Started || mb.m_Destroyed || !mb.enabled || !mb.m_GameObject.m_ActiveInHierarchy) continue;
                Messages.Table t = Messages.TableOf(mb.GetType());
                Messages.Call(mb, which == 0 ? t.FixedUpdate : which == 1 ? t.Update : t.LateUpdate);
            }
        }

        // OnApplicationQuit/Focus/Pause: every script on an active object.
        internal static void Broadcast(string name, object arg, bool hasArg)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.m_ActiveInHierarchy) continue;
                System.Reflection.MethodInfo m = Messages.FindMethod(mb.GetType(), name, hasArg, arg);
                if (m != null) Messages.Invoke(mb, m, arg, hasArg);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null) s_Pending.Add(obj);
        }

        // End of frame: the queued objects go, then anything their OnDestroy queued.
        internal static void ProcessDestroyQueue()
        {
            while (s_Pending.Count > 0)
            {
                Object[] batch = s_Pending.ToArray();
                s_Pending.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // Only GameObjects and components are destroyed.
        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            // Destroy on any other Object, such as a Material, makes the Component cast below
            // throw InvalidCastException when the queue is processed, whereas Unity destroys such
            // assets.
            if (obj is GameObject) DestroyGameObject((GameObject)obj);
            else DestroyComponent((Component)obj);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            if (go.m_Destroyed) return;
            into.Add(go);
            foreach (Transform c in go.transform.m_Children) Collect(c.gameObject, into);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            if (!go.m_IsAsset)
            {
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                            Messages.Call(mb, Messages.TableOf(mb.GetType()).OnDestroy);
                    }
            }
            go.transform.Unparent();
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && IsLiveScene(c.m_GameObject))
            {
                Disable(mb);
                if (mb.m_Awoken) Messages.Call(mb, Messages.TableOf(mb.GetType()).OnDestroy);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }
    }
}
