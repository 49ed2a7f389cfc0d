// Replacement for NGUI: UISprite holds its sprite name; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}
