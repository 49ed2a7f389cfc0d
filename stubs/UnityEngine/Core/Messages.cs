// Stand-in for the Unity engine: finds script messages (Awake, Update, OnClick...) by name with reflection and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The lifecycle messages of one script class, looked up once.
        internal sealed class Table
        {
            public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> s_Candidates = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<Type, Table> s_Tables = new Dictionary<Type, Table>();
        static readonly Dictionary<MethodInfo, Type> s_ParamType = new Dictionary<MethodInfo, Type>();

        internal static Table TableOf(Type t)
        {
            Table table;
            if (s_Tables.TryGetValue(t, out table)) return table;
            table = new Table
            {
                Awake = Parameterless(t, "Awake"),
                OnEnable = Parameterless(t, "OnEnable"),
                OnDisable = Parameterless(t, "OnDisable"),
                Start = Parameterless(t, "Start"),
                Update = Parameterless(t, "Update"),
                LateUpdate = Parameterless(t, "LateUpdate"),
                FixedUpdate = Parameterless(t, "FixedUpdate"),
                OnDestroy = Parameterless(t, "OnDestroy"),
            };
            s_Tables[t] = table;
            return table;
        }

        // Methods of that name with at most one parameter, declared by the most derived class
        // (below MonoBehaviour) that declares any; private and protected ones included.
        static MethodInfo[] Candidates(Type t, string name)
        {
            MethodInfo[] found;
            if (s_Candidates.TryGetValue((t, name), out found)) return found;
            found = new MethodInfo[0];
            for (Type c = t; c != null && c != typeof(MonoBehaviour) && c != typeof(object); c = c.BaseType)
            {
                List<MethodInfo> list = new List<MethodInfo>();
                foreach (MethodInfo m in c.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    s_ParamType[m] = ps.Length == 1 ? ps[0].ParameterType : null;
                    list.Add(m);
                }
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            s_Candidates[(t, name)] = found;
            return found;
        }

        static MethodInfo Parameterless(Type t, string name)
        {
            foreach (MethodInfo m in Candidates(t, name)) if (s_ParamType[m] == null) return m;
            return null;
        }

        // The method a message of that name calls: with an argument the one-parameter form that
        // accepts it is preferred, else the parameterless one.
        internal static MethodInfo FindMethod(Type t, string name, bool hasArg, object arg)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Candidates(t, name))
            {
                Type p = s_ParamType[m];
                if (p == null) { if (none == null) none = m; continue; }
                bool fits = !hasArg || (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg));
                if (fits && one == null) one = m;
            }
            if (hasArg) return one ?? none;
            return none ?? one;
        }

        internal static void Invoke(MonoBehaviour target, MethodInfo m, object arg, bool hasArg)
        {
            Type p = s_ParamType[m];
            object[] args = null;
            if (p != null) args = new object[] { hasArg ? arg : (p.IsValueType ? Activator.CreateInstance(p) : null) };
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { EngineLoop.Report(e, target, m.Name); }
        }

        // A lifecycle message (Awake, Start, Update...), when the script has it.
        internal static void Call(MonoBehaviour target, MethodInfo m)
        {
            if (m != null) Invoke(target, m, null, false);
        }

        // SendMessage: every script on an active object that has the method, enabled or not.
        // No receiver is not an error.
        internal static void Send(GameObject go, string name, object arg, bool hasArg)
        {
            if ((object)go == null || go.m_IsAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, hasArg, arg);
                if (m != null) Invoke(mb, m, arg, hasArg);
            }
        }
    }
}
