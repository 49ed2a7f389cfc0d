// Replacement for DOTween: Tween, Tweener and Sequence; a tween moves its value over the frames with ease, delay, loops and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;          // multiplies the time this tween advances by

        internal float delay;
        internal int loops = 1;               // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;
        internal Sequence parent;

        internal bool active = true, playing = true, started, completed;
        float elapsedDelay, position;
        int completedLoops;

        internal abstract float Duration { get; }           // one loop, without delay
        internal virtual void Startup() { }                  // captures start values
        internal abstract void ApplyAt(float time);          // time in 0..Duration
        internal virtual void OnLoopRestart() { }
        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target is UnityEngine.Object && o == null;
        }

        internal int LoopCount { get { return loops < 1 ? 1 : loops; } }
        internal float NestedDuration { get { return Duration * LoopCount; } }

        bool LastLoop { get { return loops >= 0 && completedLoops >= LoopCount - 1; } }

        void ApplyLoop(float time, int loopIndex)
        {
            ApplyAt(loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? Duration - time : time);
        }

        // Advances a top-level tween by dt seconds.
        internal void Update(float dt)
        {
            if (!active || !playing || completed) return;
            dt *= timeScale;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
                if (!active) return;
            }
            float d = Duration;
            position += dt;
            while (d > 0f && position >= d && !LastLoop)
            {
                ApplyLoop(d, completedLoops);
                completedLoops++;
                position -= d;
                if (onStepComplete != null) onStepComplete();
                if (!active || !playing) return;
                if (loopType == LoopType.Restart) OnLoopRestart();
            }
            bool finish = d <= 0f || position >= d;
            ApplyLoop(finish ? d : position, completedLoops);
            if (!active) return;
            if (onUpdate != null) onUpdate();
            if (finish && active)
            {
                completedLoops++;
                if (onStepComplete != null) onStepComplete();
                Complete();
            }
        }

        void Complete()
        {
            if (completed) return;
            completed = true;
            if (onComplete != null) onComplete();
            if (autoKill) Kill();
        }

        // Used by a Sequence: start a nested tween and place it at local time (loops included).
        internal void StartNested()
        {
            started = true;
            Startup();
            if (onStart != null) onStart();
        }

        internal void ApplyNested(float local)
        {
            float d = Duration;
            if (d <= 0f) { ApplyAt(0f); return; }
            int n = LoopCount;
            int idx = (int)(local / d);
            float t = local - idx * d;
            if (idx >= n) { idx = n - 1; t = d; }
            ApplyLoop(t, idx);
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed && loops >= 0)
            {
                if (!started) { started = true; Startup(); }
                ApplyLoop(Duration, LoopCount - 1);
                completed = true;
                if (onComplete != null) onComplete();
            }
            active = false;
            if (onKill != null) onKill();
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
        internal override void Startup() { if (startup != null) startup(); }
        internal override void ApplyAt(float time)
        {
            apply(EaseCalc.Evaluate(ease, duration > 0f ? time / duration : 1f));
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool started;
            public float last;
        }

        readonly List<Item> items = new List<Item>();
        float duration, lastInsert, prevTime = -1f;

        internal Sequence() { ease = Ease.Linear; }

        internal override float Duration { get { return duration; } }
        internal override void OnLoopRestart() { prevTime = -1f; }

        internal override bool TargetDestroyed()
        {
            if (base.TargetDestroyed()) return true;
            foreach (Item it in items)
                if (it.tween != null && it.tween.TargetDestroyed()) return true;
            return false;
        }

        internal Sequence DoInsert(float at, Tween t)
        {
            if (t == null) return this;
            DOTween.tweens.Remove(t);
            t.parent = this;
            items.Add(new Item { start = at, tween = t });
            lastInsert = at;
            float end = at + t.delay + t.NestedDuration;
            if (end > duration) duration = end;
            return this;
        }

        internal Sequence DoAppend(Tween t) { return DoInsert(duration, t); }
        internal Sequence DoJoin(Tween t) { return DoInsert(lastInsert, t); }
        internal Sequence DoAppendInterval(float interval) { duration += interval; return this; }

        internal Sequence DoInsertCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { start = at, callback = callback });
            if (at > duration) duration = at;
            return this;
        }

        internal override void ApplyAt(float time)
        {
            // Nested tweens moving back (loop restart, yoyo) are rewound last-first.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Item it = items[i];
                if (it.tween == null || !it.started || !it.tween.active) continue;
                float local = Local(it, time);
                if (local < it.last) { it.tween.ApplyNested(local); it.last = local; }
            }
            for (int i = 0; i < items.Count; i++)
            {
                Item it = items[i];
                if (it.callback != null)
                {
                    if (time > prevTime && it.start > prevTime && it.start <= time)
                    {
                        it.callback();
                        if (!active) return;
                    }
                    continue;
                }
                if (!it.tween.active || time < it.start + it.tween.delay) continue;
                float target = Local(it, time);
                float before = it.started ? it.last : -1f;
                if (!it.started) { it.started = true; it.tween.StartNested(); }
                else if (target <= it.last) continue;
                it.tween.ApplyNested(target);
                it.last = target;
                float total = it.tween.NestedDuration;
                if (target >= total && before < total && it.tween.onComplete != null)
                {
                    it.tween.onComplete();
                    if (!active) return;
                }
            }
            prevTime = time;
        }

        static float Local(Item it, float time)
        {
            float local = time - it.start - it.tween.delay;
            float total = it.tween.NestedDuration;
            return local < 0f ? 0f : (local > total ? total : local);
        }
    }
}
