// Replacement for NGUI: UIScrollView keeps the drag amount it is given; nothing scrolls or is drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector2 mDragAmount;

    public Vector2 dragAmount { get { return mDragAmount; } }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
    }

    public void ResetPosition()
    {
        mDragAmount = Vector2.zero;
    }
}
