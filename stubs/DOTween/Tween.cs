// Replacement for DOTween: Tween, Tweener and Sequence; a tween moves its value over the frames with ease, loops and callbacks.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;          // multiplies the time this tween advances by

        internal int loops = 1;               // -1 = infinite
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStepComplete, onComplete;

        internal bool active = true, playing = true, started, completed;
        float position;
        int completedLoops;

        internal abstract float Duration { get; }           // one loop
        internal virtual void Startup() { }                  // captures start values
        internal abstract void ApplyAt(float time);          // time in 0..Duration
        internal virtual void OnLoopRestart() { }
        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target is UnityEngine.Object && o == null;
        }

        // Advances a top-level tween by dt seconds.
        internal void Update(float dt)
        {
            if (!playing || completed) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float d = Duration;
            position += dt * timeScale;
            while (d > 0f && position >= d && completedLoops != loops - 1)
            {
                ApplyAt(d);
                completedLoops++;
                position -= d;
                if (onStepComplete != null) onStepComplete();
                if (!active || !playing) return;
                OnLoopRestart();
            }
            bool finish = d <= 0f || position >= d;
            ApplyAt(finish ? d : position);
            if (!finish || !active) return;
            if (onStepComplete != null) onStepComplete();
            completed = true;
            if (onComplete != null) onComplete();
            Kill();
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed && loops != -1)
            {
                if (!started) { started = true; Startup(); }
                ApplyAt(Duration);
                completed = true;
                if (onComplete != null) onComplete();
            }
            active = false;
        }
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly System.Action startup;
        readonly System.Action<float> apply;   // receives the eased fraction

        internal Tweener(object target, float duration, System.Action startup, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override float Duration { get { return duration; } }
        internal override void Startup() { startup(); }
        internal override void ApplyAt(float time)
        {
            apply(EaseCalc.Evaluate(ease, duration > 0f ? time / duration : 1f));
        }
    }

    /// <summary>
    /// Items are only placed end to end, through Append and AppendCallback; the Insert, Join and
    /// Prepend placements of DOTween's Sequence do not exist here.
    /// </summary>
    public sealed class Sequence : Tween
    {
        // A tween or a callback placed at start (seconds into one loop).
        class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool started;
            public float last;
        }

        readonly List<Item> items = new List<Item>();
        float duration, prevTime = -1f;

        internal override float Duration { get { return duration; } }
        internal override void OnLoopRestart() { prevTime = -1f; }

        internal override bool TargetDestroyed()
        {
            if (base.TargetDestroyed()) return true;
            foreach (Item it in items)
                if (it.tween != null && it.tween.TargetDestroyed()) return true;
            return false;
        }

        internal Sequence DoAppend(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(new Item { start = duration, tween = t });
            // A nested tween adds the length of one loop and is then driven only through ApplyAt.
            // Its own loops, OnStepComplete and OnComplete are never used here, unlike DOTween,
            // which plays nested loops and fires nested callbacks.
            duration += t.Duration;
            return this;
        }

        internal Sequence DoAppendCallback(TweenCallback callback)
        {
            items.Add(new Item { start = duration, callback = callback });
            return this;
        }

        internal override void ApplyAt(float time)
        {
            // Nested tweens moving back (loop restart) are rewound last-first.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Item it = items[i];
                if (it.tween == null || !it.started) continue;
                float local = Local(it, time);
                if (local < it.last) { it.tween.ApplyAt(local); it.last = local; }
            }
            for (int i = 0; i < items.Count; i++)
            {
                Item it = items[i];
                if (it.callback != null)
                {
                    if (it.start > prevTime && it.start <= time)
                    {
                        it.callback();
                        if (!active) return;
                    }
                    continue;
                }
                if (time < it.start) continue;
                float local = Local(it, time);
                if (!it.started) { it.started = true; it.tween.Startup(); }
                else if (local <= it.last) continue;
                it.tween.ApplyAt(local);
                it.last = local;
            }
            prevTime = time;
        }

        static float Local(Item it, float time)
        {
            return Mathf.Clamp(time - it.start, 0f, it.tween.Duration);
        }
    }
}
