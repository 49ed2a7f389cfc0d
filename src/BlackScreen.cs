/*
 * Singleton that tints one UI texture either gray or white on request.
 */
using UnityEngine;

public class BlackScreen : SingletonUnity<BlackScreen>
{
    public UITexture pic;

    public void GrayScreen()
    {
        pic.color = Color.gray;
    }

    public void WhiteScreen()
    {
        pic.color = Color.white;
    }
}
