// Replacement for NGUI: TweenAlpha tweens the alpha of the UIWidget or UIPanel on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float value = from + (to - from) * factor;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) { w.alpha = value; return; }
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = value;
    }
}
