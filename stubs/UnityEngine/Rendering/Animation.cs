// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip and WrapMode (play state only; nothing moves).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] WrapMode m_WrapMode;

        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float weight;
        public bool enabled;
        public WrapMode wrapMode;

        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] WrapMode m_WrapMode;
        [NonSerialized] Dictionary<string, AnimationState> m_States;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        Dictionary<string, AnimationState> States { get { return m_States ?? (m_States = new Dictionary<string, AnimationState>()); } }

        string DefaultName { get { return m_Clip != null ? m_Clip.name : ""; } }

        /// <summary>The state of the named clip, made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!States.TryGetValue(name, out s))
                {
                    s = new AnimationState();
                    s.name = name;
                    s.wrapMode = m_WrapMode;
                    if (m_Clip != null && m_Clip.name == name) s.clip = m_Clip;
                    States[name] = s;
                }
                return s;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States.Values) if (s.enabled) return true;
                return false;
            }
        }
        public bool IsPlaying(string name)
        {
            AnimationState s;
            return States.TryGetValue(name, out s) && s.enabled;
        }

        public bool Play() { return Play(DefaultName); }
        /// <summary>Plays only this clip: the others stop.</summary>
        public bool Play(string animation)
        {
            foreach (AnimationState s in States.Values) s.enabled = false;
            AnimationState st = this[animation];
            st.enabled = true;
            st.weight = 1f;
            st.time = 0f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0f; }
        }
        public void Stop(string name)
        {
            AnimationState s;
            if (States.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; }
        }
        public void Rewind()
        {
            foreach (AnimationState s in States.Values) s.time = 0f;
        }
        public void Rewind(string name)
        {
            AnimationState s;
            if (States.TryGetValue(name, out s)) s.time = 0f;
        }
        public void Sample() { }

        public void AddClip(AnimationClip clip, string newName)
        {
            this[newName].clip = clip;
        }
        public int GetClipCount() { return States.Count; }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }
    }
}
