/*
 * Runs the pause panel. Reset shows the gold and mutes music and effects, and CloseUI turns them
 * back on; both depend on the BGM setting, so a player who turned music off is not switched on
 * again. Each button closes this panel and then continues in the close callback: resume through
 * the tutorial, restart the level, go home or open settings. Escape acts like Continue.
 */
using UnityEngine;
using static GameDefine;
public class PauseRootLogic : UIBase<PauseRootLogic>
{
    public UILabel GoldLabel;
    public void Reset()
    {
        GoldLabel.text = PlayerData.Gold.ToString();

        OnShowAction(false);

        // Both channels are muted only when the BGM setting is on, and CloseUI checks the same
        // setting before turning them back on.
        if (GameSettingManager.IsBGMEnable)
        {
            SingletonDontDestoryUnity<SoundManager>.Instance.EnableBGM = false;
            SingletonDontDestoryUnity<SoundManager>.Instance.EnableSFX = false;
        }
    }

    public override void CloseUI(UIPathData info, NoParamFunc onFinish)
    {
        if (GameSettingManager.IsBGMEnable)
        {
            SingletonDontDestoryUnity<SoundManager>.Instance.EnableBGM = true;
            SingletonDontDestoryUnity<SoundManager>.Instance.EnableSFX = true;
        }

        // The audio is restored before the base close, so sound is back before onFinish runs.
        base.CloseUI(info, onFinish);
    }

    public void OnClickSettingBtn()
    {
        CloseUI(UIInfo.PauseRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.SettingRoot, (flag, obj) =>
            {
                SingletonUnity<SettingRoot>.Instance.Reset();
            });
        });
    }

    public void OnClickContinueBtn()
    {
        CloseUI(UIInfo.PauseRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.TutorialRoot, (flag, obj) =>
            {
                // Resuming goes through the tutorial panel first; the game panel, the control
                // value refresh and the scene resume happen only in its completion callback.
                SingletonUnity<TutorialRootLogic>.Instance.Reset(()=> {
                    SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameRoot, (isSuccess, userData) =>
                    {
                        SingletonUnity<GameRootLogic>.Instance.ResumeReset();
                    });
                    SceneManager.Instance.Player2.UpdateCtlVal();
                    SceneManager.Instance.Resume();
                });
            });
        });
    }

    public void OnClickRestartBtn()
    {
        CloseUI(UIInfo.PauseRoot, () =>
        {
            // The scene is resumed before the level distance is restored and the state goes back
            // to READY.
            SceneManager.Instance.Resume();
            SingletonUnity<BoardLineManager>.Instance.LevelDistance = GameManager.CurLevelDistance;
            SceneManager.Instance.ChangeState(GAME_STATE.READY);
        });
    }

    public void OnClickHomeBtn()
    {
        // Home does nothing unless the scene is in the GAME state.
        if (SceneManager.Instance.CurGameState == GAME_STATE.GAME)
        {
            CloseUI(UIInfo.PauseRoot, () =>
            {
                SceneManager.Instance.ChangeState(GAME_STATE.MENU);
                SceneManager.Instance.Resume();
            });
        }
    }

    void Update()
    {
        if (!isLockEscape && Input.GetKeyUp(KeyCode.Escape) && !SingletonUnity<GetRewardLogic>.IsActive)
        {
            OnClickContinueBtn();
        }
    }
}
