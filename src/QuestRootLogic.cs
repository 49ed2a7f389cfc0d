/*
 * Runs the daily-quest screen. Three quest rows are filled from the player's daily task data, and
 * the page shows one of three states: tasks unfinished, an all-done bonus ready to claim, or, once
 * the bonus is claimed, a video-ad offer. Update keeps a one-second tick that redraws the
 * countdown and re-checks for a task rollover, and it also animates the gold label from the old
 * total to the new one over about a second. Finishing a task feeds that animation and a coin
 * effect. Ad callbacks either refresh the tasks or toggle the ad buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class QuestRootLogic : UIBase<QuestRootLogic>
{
    public UILabel TimeLabel;
    public UILabel GoldLabel;
    public List<QuestLineLogic> QuestLineList;

    public GameObject FinishTaskRoot;
    public GameObject NotFinishRoot;

    public GameObject AdsRoot;
    public GameObject HasAdsRoot;
    public GameObject NoAdsRoot;


    /// <summary>
    /// Seconds gathered toward the next one-second tick in Update.
    /// </summary>
    private float timeCount = 0;
    /// <summary>
    /// Position in the gold count-up animation, from 0 to 1; Update animates only while it is below
    /// 1.
    /// </summary>
    private float goldTimeCount = 0;
    /// <summary>
    /// Gold total the count-up animation starts from.
    /// </summary>
    private int preGold = 0;

    public void Reset() {
        OnShowAction(false, null);
        UpdatePage();
        // Any value of 1 or more stops the count-up, so the label just shows the current gold with
        // no animation on open.
        goldTimeCount = 2f;
        GoldLabel.text = PlayerData.Gold.ToString();
        timeCount = 0;
        UpdateTimeLabel();
    }
    public void UpdatePage() {
        // Each row gets OnFinishTask as its callback, so finishing a task in a row comes back here
        // for gold and a redraw.
        QuestLineList[0].Reset(PlayerData.DailyTaskDataList[0], PlayerData, OnFinishTask);
        QuestLineList[1].Reset(PlayerData.DailyTaskDataList[1], PlayerData, OnFinishTask);
        QuestLineList[2].Reset(PlayerData.DailyTaskDataList[2], PlayerData, OnFinishTask);

        if (PlayerData.DailyTaskFinishFlagDic[PlayerData.DailyTaskDataList[0].ID]
            && PlayerData.DailyTaskFinishFlagDic[PlayerData.DailyTaskDataList[1].ID]
            && PlayerData.DailyTaskFinishFlagDic[PlayerData.DailyTaskDataList[2].ID]) {

            NotFinishRoot.SetActive(false);

            // The all-finished flag is set only when the bonus is claimed. Unclaimed shows the
            // claim button; claimed shows the ad offer instead.
            if (!PlayerData.DailyTaskFinishFlagDic[GameDefine.DAILY_TASK_FINISH_ALL_ID]) {
                FinishTaskRoot.SetActive(true);
                AdsRoot.SetActive(false);
            }
            else {
                FinishTaskRoot.SetActive(false);
                AdsRoot.SetActive(true);
                if (Platform.isVideoAdsReady()) {
                    HasAdsRoot.SetActive(true);
                    NoAdsRoot.SetActive(false);
                }
                else {
                    HasAdsRoot.SetActive(false);
                    NoAdsRoot.SetActive(true);
                }
            }
        }
        else {
            FinishTaskRoot.SetActive(false);
            NotFinishRoot.SetActive(true);
            AdsRoot.SetActive(false);
        }
        
    }
    public void UpdateTimeLabel() {
        long restTime = GetRemainFlashTime();
        TimeLabel.text = string.Format("NEW MISSIONS IN: {0}", TimeTools.GetHourMinSecTimeStr(restTime));
        if (PlayerData.CheckDailyTask()) {
            UpdatePage();
        }
    }
    /// <summary>
    /// Ticks modulo TimeTools.DAY give the time already gone in the current period, so the result
    /// is what is left. For example, three quarters of the way through, it returns a quarter of
    /// DAY.
    /// </summary>
    public long GetRemainFlashTime() {
        long curTicks = TimeTools.GetCurSystemTimeTicks();
        long remainTime = curTicks % TimeTools.DAY;
        return TimeTools.DAY - remainTime;
    }
    public void OnFinishTask(int addGold, GameObject obj) {
        // The old total is kept and the animation position reset before gold is added, so Update
        // counts from old to new. For example, 100 plus 50 gives 125 on the label at position 0.5.
        preGold = PlayerData.Gold;
        goldTimeCount = 0;
        PlayerData.Gold+=addGold;
        SingletonUnity<FlyCoinLogic>.Instance.ShowScreen(obj.transform.position);
        UpdatePage();
    }
    void Update() {
        timeCount += Time.deltaTime;
        if (timeCount > 1f) {
            // Subtracting one instead of zeroing keeps the leftover fraction, so ticks do not
            // drift later frame by frame.
            timeCount--;
            UpdateTimeLabel();
        }
        if (goldTimeCount < 1f) {
			goldTimeCount += Time.deltaTime;
            GoldLabel.text = Mathf.FloorToInt(Mathf.Lerp(preGold, PlayerData.Gold, goldTimeCount)).ToString();
        }
        if (Input.GetKeyUp(KeyCode.Escape)) {
            OnClickBackBtn();
        }
    }
    #region Button Method
    public void OnClickGetBallBtn() {
		// The bonus is marked before the reward screen opens, so the UpdatePage run on close
		// already shows the ad state.
		PlayerData.FinishDailyTask(GameDefine.DAILY_TASK_FINISH_ALL_ID);
        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, delegate(bool isopen, object data) {
            // Reward fallback: a random 400 ball, then a random 200 ball, then 400 gold. A value
            // of -1 means no ball of that tier is left.
            int bId = PlayerData.GetRandomBall400Id();
            if (bId != -1) {
                SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, bId, false, delegate() {
                    UpdatePage();
                }, true, false, 3, false);
            }
            else {
                bId = PlayerData.GetRandomBall200Id();
                if (bId != -1) {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, bId, false, delegate() {
                        UpdatePage();
                    }, true, false, 3, false);
                }
                else {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 400, false, delegate() {
                        UpdatePage();
                    }, true, false, 3, false);
                }
            }
        });
        Platform.flurryLogEventMap(122);
    }
    public void UpdateGold() {
        GoldLabel.text = PlayerData.Gold.ToString();
    }
    public void OnClickBackBtn() {
        CloseUI(UIInfo.QuestRoot, delegate () {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.MainRoot, delegate(bool isopen, object data) {
                SingletonUnity<MainRootLogic>.Instance.Reset();
                SingletonUnity<MainRootLogic>.Instance.ShowBeginAnima();
            });
        });
    }
    public void OnClickAdsBtn() {
        Platform.showVideoAds();
        Platform.flurryLogEventMap(123);
    }
    public void OnVideoAdsClosed() {
        // A finished video ad gives a fresh set of daily tasks, which UpdatePage then shows.
        PlayerData.FreshDailyTask();
        UpdatePage();
    }
    public void OnVideoAdsSkipped() {
        if (Platform.isVideoAdsReady()) {
            HasAdsRoot.SetActive(true);
            NoAdsRoot.SetActive(false);
        }
        else {
            HasAdsRoot.SetActive(false);
            NoAdsRoot.SetActive(true);
        }
    }
    public void OnVideoAdsReady() {
        if (Platform.isVideoAdsReady()) {
            HasAdsRoot.SetActive(true);
            NoAdsRoot.SetActive(false);
        }
        else {
            HasAdsRoot.SetActive(false);
            NoAdsRoot.SetActive(true);
        }
    }
    #endregion
}
