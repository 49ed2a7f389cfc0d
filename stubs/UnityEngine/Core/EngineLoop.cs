// Stand-in for the Unity engine: the player loop, driven by the host one frame at a time (stand-in only, not Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<string[]> s_Native = new List<string[]>();
        static float s_FixedAccumulator;

        // Exceptions thrown by scripts: Unity logs them and goes on; so does this.
        internal static void Report(Exception e, Object context, string where)
        {
            string who = (object)context == null ? "" : context.GetType().Name + ".";
            Console.Error.WriteLine("Exception in " + who + where + ": " + e);
        }

        /// <summary>
        /// One frame: native messages, Start, FixedUpdate steps each followed by the physics step,
        /// Update, LateUpdate, deferred Destroy, input cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);

            if (s_Native.Count > 0)
            {
                string[][] messages = s_Native.ToArray();
                s_Native.Clear();
                foreach (string[] m in messages)
                {
                    GameObject go = GameObject.Find(m[0]);
                    if (go != null) go.SendMessage(m[1], m[2]);
                }
            }

            SceneObjects.RunStart();

            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                SceneObjects.RunUpdate(0);
                try { Physics.Step(Time.fixedDeltaTime); }
                catch (Exception e) { Report(e, null, "Physics.Step"); }
                Time.s_InFixedStep = false;
            }

            SceneObjects.RunUpdate(1);
            SceneObjects.RunUpdate(2);
            SceneObjects.ProcessDestroyQueue();
            Input.EndFrame();
        }

        /// <summary>OnApplicationQuit to every script, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            SceneObjects.Broadcast("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        /// <summary>What UnitySendMessage does on the phone: delivered at the start of the next frame.</summary>
        public static void SendNativeMessage(string objectName, string method, string arg)
        {
            s_Native.Add(new[] { objectName, method, arg });
        }

        public static void ApplicationFocus(bool focus) { SceneObjects.Broadcast("OnApplicationFocus", focus, true); }
        public static void ApplicationPause(bool pause) { SceneObjects.Broadcast("OnApplicationPause", pause, true); }
    }
}
