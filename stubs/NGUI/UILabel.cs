// Replacement for NGUI: UILabel holds text (serialized mText), font size and effect colour; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Color mEffectColor = Color.black;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
}
