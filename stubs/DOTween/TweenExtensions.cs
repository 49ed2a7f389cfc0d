// Replacement for DOTween: tween settings (SetEase, SetLoops, OnComplete...), control (Pause, Play, IsPlaying) and sequence building.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// On a Sequence the ease is stored but never read, so the sequence runs linearly, unlike
        /// DOTween, which eases a whole sequence.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        // loops -1 = infinite; only restart loops exist.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops); return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { return s.DoAppend(t); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.DoAppendCallback(callback); }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static bool IsPlaying(this Tween t) { return t.active && t.playing; }
    }
}
