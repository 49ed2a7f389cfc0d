// Replacement for DOTween: the Ease values and their standard formulas.
namespace DG.Tweening
{
    public enum Ease { OutQuad, InSine, OutSine, InOutSine, InOutCubic }

    internal static class EaseCalc
    {
        // f is the elapsed fraction 0..1.
        public static float Evaluate(Ease ease, float f)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - System.MathF.Cos(f * System.MathF.PI / 2f);
                case Ease.OutSine: return System.MathF.Sin(f * System.MathF.PI / 2f);
                case Ease.InOutSine: return 0.5f - 0.5f * System.MathF.Cos(f * System.MathF.PI);
                case Ease.InOutCubic: return f < 0.5f ? 4f * f * f * f : 1f - 4f * (1f - f) * (1f - f) * (1f - f);
                default: return 1f - (1f - f) * (1f - f); // OutQuad, DOTween's default
            }
        }
    }
}
