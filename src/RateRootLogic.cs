using UnityEngine;

public class RateRootLogic : UIBase<RateRootLogic>
{
    public void Reset() {
        SingletonUnity<CamMoveEffect>.Instance.ForceSetOut(-800);
        OnShowAction(false, null);
    }
    public void OnClickRateBtn() {
        // Setting WinTimes to 999 marks the player as having rated the app; the count in memory
        // too, or the next win saves it back over the mark.
        PlayerData.WinTimes = 999;
        PlayerPrefs.SetInt("WinTimes", 999);
        Platform.rating();
        OnClickBackBtn();
    }
    public void OnClickBackBtn() {
        CloseUI(UIInfo.RateRoot, delegate() {
            SingletonUnity<CamMoveEffect>.Instance.SetCamIn();
            // The stored action runs once and is then cleared so a later close does not repeat it.
            if (PlayerData.ShowMainMenuAction != null) {
                PlayerData.ShowMainMenuAction();
                PlayerData.ShowMainMenuAction = null;
            }
        });
    }

    void OnEnable() {
        // The banner is hidden while this screen is active and shown again when it closes.
        Platform.showBanner(false);
    }
    void OnDisable() {
        Platform.showBanner(true);
    }
}
