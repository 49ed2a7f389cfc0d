// Replacement for DOTween: DOTween (Sequence, Kill) plus the hidden driver that advances every tween each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart }

    public static class DOTween
    {
        // Top-level tweens only; a tween appended to a sequence is removed from here.
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        // Kills the top-level tweens whose target or id is targetOrId.
        public static void Kill(object targetOrId, bool complete)
        {
            foreach (Tween t in tweens.ToArray())
                if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) t.Kill(complete);
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetDestroyed()) t.Kill();
                else t.Update(deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    // Lives on the hidden "[DOTween]" GameObject (DontDestroyOnLoad).
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
