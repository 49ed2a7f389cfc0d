// Stand-in for the Unity engine: MonoBehaviour (script state, Invoke, coroutines) and the yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;

        public static void print(object message) { Debug.Log(message); }

        // ---- Invoke ----

        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Scheduler.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value != null);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            return Scheduler.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, routine, null, null); }
        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, null, routine, null); }
        public void StopCoroutine(string methodName) { Scheduler.Stop(this, null, null, methodName); }
        public void StopAllCoroutines() { Scheduler.Stop(this, null, null, null); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        // What it waits for: null = next frame's Update, a float end time, WaitForEndOfFrame,
        // WaitForFixedUpdate or another Coroutine.
        internal object m_Wait;
        internal int m_YieldFrame;
    }

    // Runs Invoke calls and coroutines for the engine loop.
    internal static class Scheduler
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { owner = mb, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.owner, mb) && (method == null || i.method == method));
        }

        internal static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.owner == null) { s_Invokes.Remove(inv); continue; }
                if (Time.time < inv.due || !s_Invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else s_Invokes.Remove(inv);
                MethodInfo m = Messages.FindMethod(inv.owner.GetType(), inv.method, false);
                if (m != null) Messages.Invoke(inv.owner, m, null, false);
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            if (routine == null) { co.m_Done = true; return co; }
            Advance(co);
            if (!co.m_Done) s_Coroutines.Add(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine co, string methodName)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (!ReferenceEquals(c.m_Owner, owner)) continue;
                if (routine != null && !ReferenceEquals(c.m_Routine, routine)) continue;
                if (co != null && !ReferenceEquals(c, co)) continue;
                if (methodName != null && c.m_MethodName != methodName) continue;
                c.m_Done = true;
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (System.Exception e) { EngineLoop.Report(e, co.m_Owner, "coroutine"); more = false; }
            if (!more) { co.m_Done = true; return; }
            object cur = co.m_Routine.Current;
            co.m_YieldFrame = Time.frameCount;
            WaitForSeconds w = cur as WaitForSeconds;
            if (w != null) co.m_Wait = Time.time + w.m_Seconds;
            else if (cur is IEnumerator) co.m_Wait = Start(co.m_Owner, (IEnumerator)cur, null);
            else co.m_Wait = cur is YieldInstruction ? cur : null;
        }

        // phase: 0 = after Update, 1 = end of frame, 2 = after a fixed step.
        internal static void RunCoroutines(int phase)
        {
            if (s_Coroutines.Count == 0) return;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                object w = co.m_Wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = phase == 1;
                else if (w is WaitForFixedUpdate) ready = phase == 2;
                else if (phase != 0) ready = false;
                else if (w is float) ready = Time.time >= (float)w;
                else if (w is Coroutine) ready = ((Coroutine)w).m_Done;
                else ready = Time.frameCount > co.m_YieldFrame;
                if (ready) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
