// Replacement for DOTween: the Ease values and their standard formulas.
namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InBack, OutBack, InOutBack
    }

    internal static class EaseCalc
    {
        const float S = 1.70158f;

        // f is the elapsed fraction 0..1; the result may leave 0..1 (Back eases).
        public static float Evaluate(Ease ease, float f)
        {
            switch (ease)
            {
                case Ease.Linear: return f;
                case Ease.InSine: return 1f - System.MathF.Cos(f * System.MathF.PI / 2f);
                case Ease.OutSine: return System.MathF.Sin(f * System.MathF.PI / 2f);
                case Ease.InOutSine: return 0.5f - 0.5f * System.MathF.Cos(f * System.MathF.PI);
                case Ease.InQuad: return f * f;
                case Ease.InOutQuad: return f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
                case Ease.InCubic: return f * f * f;
                case Ease.OutCubic: { float g = f - 1f; return g * g * g + 1f; }
                case Ease.InOutCubic: return f < 0.5f ? 4f * f * f * f : 1f - 4f * (1f - f) * (1f - f) * (1f - f);
                case Ease.InBack: return f * f * ((S + 1f) * f - S);
                case Ease.OutBack: { float g = f - 1f; return g * g * ((S + 1f) * g + S) + 1f; }
                case Ease.InOutBack:
                {
                    float s = S * 1.525f, g = f * 2f;
                    if (g < 1f) return 0.5f * g * g * ((s + 1f) * g - s);
                    g -= 2f;
                    return 0.5f * (g * g * ((s + 1f) * g + s) + 2f);
                }
                default: return 1f - (1f - f) * (1f - f); // OutQuad, DOTween's default
            }
        }
    }
}
