// Stand-in for the Unity engine: Time, advanced by EngineLoop.Frame (game time; nothing is measured from the clock).
namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime, s_UnscaledDeltaTime, s_Time, s_Realtime;
        static int s_FrameCount;
        static float s_TimeScale = 1f;
        const float FixedStep = 0.02f;
        internal static bool s_InFixedStep;

        internal static void BeginFrame(float dt)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
            s_Realtime += dt;
        }

        // Inside FixedUpdate deltaTime is the fixed step, as in Unity.
        public static float deltaTime { get { return s_InFixedStep ? FixedStep : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float time { get { return s_Time; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        public static float fixedDeltaTime { get { return FixedStep; } }
    }
}
