// Replacement for NGUI: UIScrollBar is a slider; nothing is drawn.
public class UIScrollBar : UISlider
{
}
