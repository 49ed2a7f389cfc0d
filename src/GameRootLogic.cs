/*
 * Runs the in-game HUD. It shows gold, a score that climbs toward a target, short combo tips, a
 * flight-time bonus label and, in level mode, a progress slider linked to the camera background.
 * Reset has to run first. It fills the labels, picks the level or endless root, caches CamEffect
 * for the per-frame progress update and hooks up the pause listener. The pause button, the Escape
 * key and an app pause all go through OnClickPauseBtn. That method closes this UI, opens the pause
 * UI and pauses the scene. The ad banner stays hidden while this object is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class GameRootLogic : UIBase<GameRootLogic>
{
    public UILabel GoldLabel;
    public UILabel ScoresLabel;
    public UILabel FlyTimeLabel;

    public UILabel TipLabel1;
    public UILabel TipLabel2;
    public UILabel TipNumLabel;
    public System.Collections.Generic.List<UITweener> TipTweenList;
    public System.Collections.Generic.List<UITweener> FlyTweenList;

    public GameObject SpecialComboEffect;
    public System.Collections.Generic.List<UITweener> SpecialComboTw;

    public GameObject LevelRoot;
    public GameObject EndlessRoot;
    public UISlider LevelSlider;
    public UILabel LevelLabel;

    public UIEventListener PauseEventListener;

    readonly System.Text.StringBuilder sb = new System.Text.StringBuilder(256);

    /// <summary>
    /// targetScores is where the score should end up. curScores is what the label shows, and Update
    /// raises it toward the target.
    /// </summary>
    private int targetScores = 0;
    private int curScores = 0;

    CamMoveEffect CamEffect;

    /// <summary>
    /// Set while the pause UI is opening, so repeated presses or Escape hits don't open it twice.
    /// The pause UI's show callback clears it.
    /// </summary>
    private bool showPauseFlag = false;

    public void Reset()
    {
        GoldLabel.text = PlayerData.Gold.ToString();
        ScoresLabel.text = "0";

        TipLabel1.text = string.Empty;
        TipLabel2.text = string.Empty;
        TipNumLabel.text = string.Empty;
        FlyTimeLabel.text = string.Empty;

        targetScores = 0;
        curScores = 0;

        if (GameManager.CurGameType == GAME_TYPE.LEVEL)
        {
            LevelRoot.SetActive(true);
            EndlessRoot.SetActive(false);

            LevelSlider.value = 0;
            LevelLabel.text = string.Format("Lv.{0}", PlayerData.CurLevel);
            // CamEffect is cached only in level mode. The level-only UpdateProgress that Update
            // calls each frame needs it.
            CamEffect = SingletonUnity<CamMoveEffect>.Instance;
        }
        else
        {
            LevelRoot.SetActive(false);
            EndlessRoot.SetActive(true);
        }

        // Plain assignment replaces any earlier handler, so calling Reset again doesn't stack
        // duplicate pause handlers.
        PauseEventListener.onPress = OnClickPauseBtn;
    }

    /// <summary>
    /// Used after a resume. It leaves scores and mode roots as they are, so an unfinished roll-up
    /// carries on from curScores.
    /// </summary>
    public void ResumeReset()
    {
        GoldLabel.text = PlayerData.Gold.ToString();
        ScoresLabel.text = curScores.ToString();

        TipLabel1.text = string.Empty;
        TipLabel2.text = string.Empty;
        TipNumLabel.text = string.Empty;
    }

    public void OnClickPauseBtn(GameObject btn, bool isPress)
    {
        // No pause while the continue UI is up.
        if (SingletonUnity<ContinueRootLogic>.IsActive)
        {
            return;
        }

        // Acts only on the press-down event. The flag blocks a second open until the pause UI's
        // callback clears it.
        if (isPress && showPauseFlag == false)
        {
            showPauseFlag = true;
            SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.GameRoot);
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.PauseRoot, delegate (bool a, object b)
            {
                SingletonUnity<PauseRootLogic>.Instance.Reset();
                showPauseFlag = false;
            }, null);
            SceneManager.Instance.Pause();
        }
    }

    /// <summary>
    /// Only moves the target. Update animates the label up to it.
    /// </summary>
    public void UpdateScores(int target)
    {
        targetScores = target;
    }

    /// <summary>
    /// Moves both values by the same amount, so the gain skips the roll-up and shows at once.
    /// </summary>
    public void FlashAddScores(int val)
    {
        curScores += val;
        targetScores += val;
        ScoresLabel.text = curScores.ToString();
    }

    void Update()
    {
        if (targetScores > curScores)
        {
            // Moves at most 10 points per frame and never past the target. For example, going from
            // 0 to 25 shows 10, 20, then 25 over three frames.
            curScores = Mathf.Min(curScores + 10, targetScores);
            // Reuses one StringBuilder to avoid a new string builder per frame.
            sb.Length = 0;
            sb.AppendFormat("{0}", curScores);
            ScoresLabel.text = sb.ToString();
        }

        if (GameManager.CurGameType == GAME_TYPE.LEVEL)
        {
            UpdateProgress();
        }

        // Escape is treated as a pause press unless the reward UI is active. The button argument
        // is null because the handler doesn't read it.
        if (Input.GetKeyUp(KeyCode.Escape) && SingletonUnity<GetRewardLogic>.IsActive == false)
        {
            OnClickPauseBtn(null, true);
        }
    }

    /// <summary>
    /// Rewinds the tip tweens and stops them. OnDisable calls it so tips don't resume halfway when
    /// the HUD comes back.
    /// </summary>
    public void CloseTip()
    {
        for (int i = 0; i < TipTweenList.Count; ++i)
        {
            TipTweenList[i].ResetToBeginning();
            TipTweenList[i].enabled = false;
        }
    }

    /// <summary>
    /// Restarts every tip tween from the start, so back-to-back tips each replay in full. LUCKY
    /// shows no combo count and adds 4 to the temp task value. PERFECT shows "X" plus the combo and
    /// adds 3.
    /// </summary>
    public void ShowTip(TIP_TYPE type, int val, int comboVal = 0)
    {
        for (int i = 0; i < TipTweenList.Count; ++i)
        {
            TipTweenList[i].ResetToBeginning();
            TipTweenList[i].PlayForward();
        }

        if(type == TIP_TYPE.LUCKY)
        {
            TipLabel1.text = "LUCKY!";
            TipLabel2.text = string.Format("+{0}", val);
            TipNumLabel.text = string.Empty;
            PlayerData.AddTempTaskVal(4);
        }
        else if(type == TIP_TYPE.PERFECT)
        {
            TipLabel1.text = string.Format("PERFECT     ");
            TipLabel2.text = string.Format("+{0}", val);
            TipNumLabel.text = string.Format("X{0}", comboVal);
            PlayerData.AddTempTaskVal(3);

            // At a combo of 3 or more, the text and outline colours swap, the special combo tweens
            // play and the effect turns on. Below 3, the colours go back and the effect turns off.
            if (comboVal >= 3)
            {
                for (int i = 0; i < SpecialComboTw.Count; ++i)
                {
                    SpecialComboTw[i].ResetToBeginning();
                    SpecialComboTw[i].PlayForward();
                }

                TipLabel1.color = new Color(255f / 255f, 16f / 255f, 0f / 255f, 1f);
                TipLabel1.effectColor = new Color(240f / 255f, 221f / 255f, 112f / 255f, 1f);
                TipLabel2.color = new Color(255f / 255f, 16f / 255f, 0f / 255f, 1f);
                TipLabel2.effectColor = new Color(240f / 255f, 221f / 255f, 112f / 255f, 1f);
                TipNumLabel.color = new Color(255f / 255f, 16f / 255f, 0f / 255f, 1f);
                TipNumLabel.effectColor = new Color(240f / 255f, 221f / 255f, 112f / 255f, 1f);

                SpecialComboEffect.SetActive(true);
            }
            else
            {
                for (int i = 0; i < SpecialComboTw.Count; ++i)
                {
                    SpecialComboTw[i].ResetToBeginning();
                    SpecialComboTw[i].enabled = false;
                }

                TipLabel1.color = new Color(240f / 255f, 221f / 255f, 112f / 255f, 1f);
                TipLabel1.effectColor = new Color(255f / 255f, 16f / 255f, 0f / 255f, 1f);
                TipLabel2.color = new Color(240f / 255f, 221f / 255f, 112f / 255f, 1f);
                TipLabel2.effectColor = new Color(255f / 255f, 16f / 255f, 0f / 255f, 1f);
                TipNumLabel.color = new Color(240f / 255f, 221f / 255f, 112f / 255f, 1f);
                TipNumLabel.effectColor = new Color(255f / 255f, 16f / 255f, 0f / 255f, 1f);

                SpecialComboEffect.SetActive(false);
            }
        }
    }

    public void UpdateFlyTime(int t)
    {
        // Replays the show tweens only when the label is hidden or a hide is still pending.
        // Cancelling that pending hide keeps the label on. If the label is already fully shown,
        // only the text changes; for example t = 5 gives "+5".
        if(FlyTimeLabel.enabled == false || mHideFlyTimer.Active)
        {
            mHideFlyTimer.Cancel();
            FlyTimeLabel.enabled = true;

            for (int i = 0; i < FlyTweenList.Count; ++i)
            {
                FlyTweenList[i].ResetToBeginning();
                FlyTweenList[i].PlayForward();
            }
        }

        sb.Length = 0;
        sb.AppendFormat("+{0}", t);
        FlyTimeLabel.text = sb.ToString();
    }

    public void HideFlyTime()
    {
        float maxTime = 0f;

        for (int i = 0; i < FlyTweenList.Count; ++i)
        {
            // Jumping each tween to its end first makes the reverse play its full length, even if
            // the forward play hadn't finished.
            FlyTweenList[i].Sample(1f, false);
            FlyTweenList[i].PlayReverse();

            if (FlyTweenList[i].duration > maxTime)
                maxTime = FlyTweenList[i].duration;
        }

        // The label is disabled only after the longest reverse tween ends; an UpdateFlyTime
        // before then cancels it and shows the label again.
        vp_Timer.In(maxTime, delegate
        {
            FlyTimeLabel.enabled = false;
        }, mHideFlyTimer);
    }

    /// <summary>
    /// Shared by HideFlyTime, which starts the delayed hide, and UpdateFlyTime, which checks and
    /// cancels it.
    /// </summary>
    vp_Timer.Handle mHideFlyTimer = new vp_Timer.Handle();

    public void UpdateGold()
    {
        GoldLabel.text = string.Format("{0}", PlayerData.Gold);
    }

    public void UpdateProgress()
    {
        // The fraction of the level distance covered so far. It drives both the slider and the
        // camera background.
        var val = SceneManager.Instance.PlayerMoveDis / GameManager.CurLevelDistance;
        LevelSlider.value = val;
        CamEffect.UpdateBackGround(val);
    }

    void OnApplicationFocus(bool isfocus)
    {
    }

    /// <summary>
    /// Sending the app to the background opens the pause menu, the same as pressing the button.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            OnClickPauseBtn(null, true);
        }
    }

    /// <summary>
    /// The banner is hidden while the HUD is shown. OnDisable shows it again and rewinds the tips.
    /// </summary>
    void OnEnable()
    {
        Platform.showBanner(false);
    }

    void OnDisable()
    {
        CloseTip();
        Platform.showBanner(true);
    }
}
