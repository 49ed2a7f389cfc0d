/*
 * Credits screen that shows the player's gold on reset and reopens the settings screen once it
 * closes.
 */
using UnityEngine;

public class CreditsRootLogic : UIBase<CreditsRootLogic>
{
    public UILabel GoldLabel;

    /// <summary>
    /// 重置界面
    /// </summary>
    public void Reset()
    {
        OnShowAction();
        GoldLabel.text = PlayerData.Gold.ToString();
    }

    /// <summary>
    /// 按下退出按钮
    /// </summary>
    public void OnClickCloseBtn()
    {
        CloseUI(UIInfo.CreditsRoot, ()=>
        {
            // 打开设置界面
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.SettingRoot, OpenSettingDelegate);
        });
    }

    /// <summary>
    /// Runs after the settings screen is shown and resets it, whatever the success flag says.
    /// </summary>
    void OpenSettingDelegate (bool isSuccess, object userData)
    {
        SingletonUnity<SettingRoot>.Instance.Reset();
    }
}
