// Replacement for NGUI: UIScrollView takes the drag amount it is given and ignores it; nothing scrolls or is drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}
