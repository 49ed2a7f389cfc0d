/*
 * Drives a continue prompt that runs a five-second countdown slider, offers a video ad that
 * revives the player, and otherwise moves the scene to the finish state. Reset has to run on each
 * showing: it picks the ad or no-ad button, clears the flags, and fills the progress slider and
 * the score. While an ad is pending the countdown is paused. The closed and skipped callbacks then
 * decide between revive and resume.
 */
using UnityEngine;

public class ContinueRootLogic : UIBase<ContinueRootLogic>
{
    public GameObject HasAdsBtn;
    public GameObject NoAdsBtn;
    public UISlider ContinueSlider;
    public UITweener ThanksTw;

    public GameObject LevelRoot;
    public GameObject EndlessRoot;
    public UISlider LevelSlider;
    public UILabel LevelLabel;

    public UILabel ScoresLabel;

    private float timeCount;
    private bool isSkip;
    private bool isCountFinish;
    private bool showThanks;
    private bool watchAdsFlag;

    private bool closeFlag;
    
    public void OnVideoAdsReady()
    {
        HasAdsBtn.SetActive(true);
        NoAdsBtn.SetActive(false);
    }

    public void Reset()
    {
        OnShowAction(false, null);

        // The ready-ad button shows only when a video is available. The fallback button shows
        // otherwise.
        if (Platform.isVideoAdsReady())
        {
            HasAdsBtn.SetActive(true);
            NoAdsBtn.SetActive(false);
        }
        else
        {
            HasAdsBtn.SetActive(false);
            NoAdsBtn.SetActive(true);
        }

        isSkip = false;
        timeCount = 0f;
        isCountFinish = false;
        showThanks = false;
        watchAdsFlag = false;

        ThanksTw.ResetToBeginning();

        if (GameManager.CurGameType == GAME_TYPE.LEVEL)
        {
            LevelRoot.SetActive(true);
            EndlessRoot.SetActive(false);
            LevelSlider.value = 0f;
            LevelLabel.text = string.Format("Lv.{0}", PlayerData.CurLevel);
        }
        else
        {
            LevelRoot.SetActive(false);
            EndlessRoot.SetActive(true);
        }
        // The fraction is the distance moved over the level length, so 300 of 1200 gives 0.25. It
        // is assigned in both game modes.
        float percent = SceneManager.Instance.PlayerMoveDis / GameManager.CurLevelDistance;
        LevelSlider.value = percent;

        ScoresLabel.text = PlayerData.Scores.ToString();

        // Cleared so the decline path can run once per showing.
        closeFlag = false;
    }

    public void OnClickAdsBtn()
    {
        // After the countdown has finished, the ad button does nothing.
        if (isCountFinish)
        {
            return;
        }

        isSkip = false;
        // This flag freezes the countdown in Update until the ad closes or is skipped.
        watchAdsFlag = true;
        Platform.flurryLogEventMap(116);
        Platform.showVideoAds();
    }

    public void OnClickNoThanksBtn()
    {
        if (closeFlag)
        {
            return;
        }
        // The guard stops repeated taps, or a tap plus the timeout, from closing twice or
        // re-entering the finish state.
        closeFlag = true;
        CloseUI(UIInfo.ContinueRoot, null);
        SceneManager.Instance.ChangeState(GAME_STATE.FINISH, 0);
    }

    public void OnVideoAdsClosed()
    {
        // A skipped ad gives no revive and clears the flag, so the countdown resumes from where it
        // stopped.
        if (isSkip)
        {
            watchAdsFlag = false;
            return;
        }
        SceneManager.Instance.ChangeState(GAME_STATE.REVIVE, 0);

        if (Platform.isVideoAdsReady())
        {
            HasAdsBtn.SetActive(true);
            NoAdsBtn.SetActive(false);
        }
        else
        {
            HasAdsBtn.SetActive(false);
            NoAdsBtn.SetActive(true);
        }
        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.ContinueRoot);
    }

    public void OnVideoAdsSkipped()
    {
        isSkip = true;
        watchAdsFlag = false;
        if (Platform.isVideoAdsReady())
        {
            HasAdsBtn.SetActive(true);
            NoAdsBtn.SetActive(false);
        }
        else
        {
            HasAdsBtn.SetActive(false);
            NoAdsBtn.SetActive(true);
        }
    }

    void Update()
    {
        if (!isCountFinish && !watchAdsFlag)
        {
            // Five-second countdown: at 2.5 s the slider shows 0.5. Past 3 s the thanks tween
            // plays once, and at 5 s the prompt declines by itself.
            if (timeCount < 5)
            {
                timeCount += Time.deltaTime;

                ContinueSlider.value = timeCount/5;

                if (!showThanks && timeCount > 3)
                {
                    showThanks = true;
                    ThanksTw.ResetToBeginning();
                    ThanksTw.PlayForward();
                }
            }
            else
            {
                ContinueSlider.value = 1;

                // Setting this before the decline stops further countdown ticks and makes the ad
                // button ignore taps.
                isCountFinish = true;

                OnClickNoThanksBtn();
            }

        }
    }

    
}
