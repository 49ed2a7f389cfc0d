// Replacement for vp_Timer: In(delay, callback[, handle]) runs the callback after delay seconds of game time (paused by timeScale 0); a handle cancels it or tells whether it is still pending.
using System.Collections.Generic;
using UnityEngine;

// The component lives on a hidden "Timers" GameObject (DontDestroyOnLoad) and fires due events in Update.
public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    public class Handle
    {
        internal Event evt;

        public bool Active { get { return evt != null && !evt.done; } }

        public void Cancel()
        {
            if (evt != null) evt.done = true;
            evt = null;
        }
    }

    internal class Event
    {
        public float due;
        public Callback callback;
        public bool done;
    }

    static readonly List<Event> events = new List<Event>();
    static float now;                      // game seconds counted by the driver
    static vp_Timer driver;

    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        if (driver == null)
        {
            GameObject go = new GameObject("Timers");
            Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<vp_Timer>();
        }
        Event e = new Event { due = now + delay, callback = callback };
        // Reusing a handle cancels the event it was tracking.
        if (timerHandle != null)
        {
            timerHandle.Cancel();
            timerHandle.evt = e;
        }
        events.Add(e);
    }

    void Update()
    {
        now += Time.deltaTime;
        // Events scheduled while firing wait for a later frame.
        foreach (Event e in events.ToArray())
        {
            if (e.done || e.due > now) continue;
            e.done = true;
            // A callback whose owner object has been destroyed is dropped.
            Object owner = e.callback.Target as Object;
            if (e.callback.Target is Object && owner == null) continue;
            e.callback();
        }
        events.RemoveAll(e => e.done);
    }
}
