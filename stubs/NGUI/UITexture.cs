// Replacement for NGUI: UITexture is a widget that would show a texture; nothing is drawn.
public class UITexture : UIWidget
{
}
