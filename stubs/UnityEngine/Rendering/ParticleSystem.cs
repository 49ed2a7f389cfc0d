// Stand-in for the Unity engine: ParticleSystem (Unity 4 members; keeps settings and the play state, emits nothing).
using System;

namespace UnityEngine
{
    // In Unity every particle system has a renderer, so `renderer` finds one.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        enum State { Stopped, Playing, Paused }

        [SerializeField] float m_StartSpeed = 5f;
        [SerializeField] float m_StartSize = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] float m_StartDelay;
        [SerializeField] float m_StartRotation;
        [SerializeField] float m_EmissionRate = 10f;
        [SerializeField] bool m_EnableEmission = true;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_Duration = 5f;
        [SerializeField] float m_GravityModifier;
        [SerializeField] float m_PlaybackSpeed = 1f;
        [SerializeField] int m_MaxParticles = 1000;
        [NonSerialized] State m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] int m_ParticleCount;

        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public float startRotation { get { return m_StartRotation; } set { m_StartRotation = value; } }
        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float duration { get { return m_Duration; } }
        public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public int particleCount { get { return m_ParticleCount; } }

        public bool isPlaying { get { return m_State == State.Playing; } }
        public bool isPaused { get { return m_State == State.Paused; } }
        public bool isStopped { get { return m_State == State.Stopped; } }

        // withChildren (default true) applies the call to the particle systems below this one as well.
        void Each(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                action(this);
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) action(ps);
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, ps => ps.m_State = State.Playing); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, ps => ps.m_State = State.Stopped); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, ps => { if (ps.m_State == State.Playing) ps.m_State = State.Paused; }); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { Each(withChildren, ps => ps.m_ParticleCount = 0); }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            Each(withChildren, ps => alive |= ps.m_State != State.Stopped || ps.m_ParticleCount > 0);
            return alive;
        }
        public void Emit(int count) { m_ParticleCount = Math.Min(m_MaxParticles, m_ParticleCount + count); }

        /// <summary>Advances the clock by t and leaves the system paused, as Unity does.</summary>
        public void Simulate(float t) { Simulate(t, true, false); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, false); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, ps =>
            {
                if (restart) ps.m_Time = 0f;
                ps.m_Time += t;
                ps.m_State = State.Paused;
            });
        }
    }
}
