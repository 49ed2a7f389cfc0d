using UnityEngine;

public class CreditsRootLogic : UIBase<CreditsRootLogic>
{
    public UILabel GoldLabel;

    public void Reset()
    {
        GoldLabel.text = PlayerData.Gold.ToString();
    }

    /// <summary>
    /// The settings panel is opened, and reset in its callback, before credits closes.
    /// </summary>
    public void OnClickCloseBtn()
    {
        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.SettingRoot, delegate(bool a, object b)
        {
            SingletonUnity<SettingRoot>.Instance.Reset();
        }, null);

        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.CreditsRoot);
    }
}
