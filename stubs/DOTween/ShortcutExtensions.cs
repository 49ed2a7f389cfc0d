// Replacement for DOTween: the DOMove/DOLocalMove/DORotate/DOScale/DOFloat/DOColor/DOFieldOfView shortcuts used by the game.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make(object target, float duration, System.Action startup, System.Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, startup, apply);
            DOTween.Add(t);
            return t;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }

        // End euler angles moved next to the start ones, so each axis turns the short way.
        static Vector3 Nearest(Vector3 from, Vector3 to)
        {
            return new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
        }

        static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>
        /// There is no snapping argument, so positions are never rounded to whole numbers, unlike
        /// DOTween's optional snapping flag.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 s = Vector3.zero;
            return Make(tr, duration, () => s = tr.position, f => tr.position = Lerp(s, endValue, f));
        }

        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 s = Vector3.zero;
            return Make(tr, duration, () => s = tr.localPosition, f => tr.localPosition = Lerp(s, endValue, f));
        }

        // Adds only its own change each frame, so several blendable moves on one transform sum up.
        public static Tweener DOBlendableLocalMoveBy(this Transform tr, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return Make(tr, duration, () => applied = Vector3.zero, f =>
            {
                Vector3 want = byValue * f;
                tr.localPosition = tr.localPosition + (want - applied);
                applied = want;
            });
        }

        /// <summary>
        /// There is no RotateMode argument, so every rotation turns each axis the short way, as
        /// DOTween's default Fast mode does; the other modes cannot be chosen.
        /// </summary>
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 s = Vector3.zero, e = endValue;
            return Make(tr, duration, () => { s = tr.eulerAngles; e = Nearest(s, endValue); },
                f => tr.rotation = Quaternion.Euler(Lerp(s, e, f)));
        }

        public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 s = Vector3.zero, e = endValue;
            return Make(tr, duration, () => { s = tr.localEulerAngles; e = Nearest(s, endValue); },
                f => tr.localRotation = Quaternion.Euler(Lerp(s, e, f)));
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 s = Vector3.one;
            return Make(tr, duration, () => s = tr.localScale, f => tr.localScale = Lerp(s, endValue, f));
        }

        public static Tweener DOScale(this Transform tr, float endValue, float duration)
        {
            return tr.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOFloat(this Material mat, float endValue, string property, float duration)
        {
            float s = 0f;
            return Make(mat, duration, () => s = mat.GetFloat(property), f => mat.SetFloat(property, s + (endValue - s) * f));
        }

        public static Tweener DOColor(this Material mat, Color endValue, float duration)
        {
            Color s = Color.white;
            return Make(mat, duration, () => s = mat.color, f => mat.color = s + (endValue - s) * f);
        }

        public static Tweener DOFieldOfView(this Camera cam, float endValue, float duration)
        {
            float s = 0f;
            return Make(cam, duration, () => s = cam.fieldOfView, f => cam.fieldOfView = s + (endValue - s) * f);
        }
    }
}
