// Stand-in for the Unity engine: ParticleSystem (Unity 4 members; keeps settings and the play state, emits nothing).
using System;

namespace UnityEngine
{
    // In Unity every particle system has a renderer, so `renderer` finds one.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [SerializeField] float m_StartSpeed = 5f;
        [SerializeField] float m_StartSize = 1f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [NonSerialized] bool m_Playing;

        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public bool isPlaying { get { return m_Playing; } }

        // Play and Stop apply to the particle systems below this one as well.
        void Each(bool playing)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.m_Playing = playing;
        }

        public void Play() { Each(true); }
        public void Stop() { Each(false); }
        public void Clear() { }

        /// <summary>Leaves the system paused (not playing), as Unity does; the clock is not kept.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (withChildren) Each(false);
            else m_Playing = false;
        }
    }
}
