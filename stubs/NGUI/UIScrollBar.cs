// Replacement for NGUI: UIScrollBar is a slider with a bar size; nothing is drawn.
using UnityEngine;

public class UIScrollBar : UISlider
{
    [SerializeField] float mSize = 1f;

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
