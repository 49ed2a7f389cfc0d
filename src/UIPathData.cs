/// <summary>
/// One screen of UIInfo: the name of its prefab under Resources/UI/ (also the name of the shown
/// screen), its UIType and five flags. Only the first flag is read: a screen with it covers the
/// base screens (see UIManager.IsHideBaseUI). The UIType is the layer the screen is drawn in; no
/// screen hides another because of it, so it is not kept. Nothing reads the other four flags.
/// </summary>
public class UIPathData
{
    public enum UIType
    {
        TYPE_BASE,
        TYPE_BASE_POP,
        TYPE_MENU,
        TYPE_MENU_POP,
        TYPE_MENU_TOP,
    }

    public string Name;

    public bool IsHideBaseUI;

    public UIPathData(string name, UIType type, bool isHideBaseUI, bool flag2, bool flag3, bool flag4, bool flag5)
    {
        Name = name;
        IsHideBaseUI = isHideBaseUI;
    }
}
