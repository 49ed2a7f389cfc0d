/*
 * Runs a lottery screen where the player spends 200 or 400 gold, watches a video ad, or uses a
 * timed free spin. A reel (ChangeSizeScrowView) then spins to a slot, and after a short delay
 * GetReward opens the reward screen with an item or gold. randomFlag works as a busy lock: entry
 * points return early while it is set, a spin sets it, and OnGetFinish, OnVideoSkipped or Reset
 * clear it. The shown gold counts over one second from PlayerData.Gold to mTargetGoldNum in
 * Update, while GetReward deducts gold only when a paid spin has set isCostGold. Reset must run
 * when the screen opens: it fills the reels, picks the starting reel and disables the camera's
 * SelfBloom.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

public class LotteryRootLogic : UIBase<LotteryRootLogic>
{
    /// <summary>
    /// Update rewrites this label every frame while the one-second gold count is running.
    /// </summary>
    public UILabel GoldLabel;
    /// <summary>
    /// Reels indexed by (int)LOTTERY_TYPE. Reset fills index 0 with six mixed pictures, and indexes
    /// 1 and 2 with five-picture ball and block lists.
    /// </summary>
    public List<ChangeSizeScrowView> LotteryView;
    /// <summary>
    /// Started with BeginRun when a spin begins and stopped with StopRun once it ends.
    /// </summary>
    public SwitchingLightTool LightObj;

    /// <summary>
    /// FreeObj is shown when the free spin is ready. Otherwise AdsObj is shown, HasAdsObj or
    /// NoAdsObj tells whether a video ad is ready, and FreeTimeLabel shows the countdown.
    /// </summary>
    public GameObject FreeObj;
    public GameObject AdsObj;
    public GameObject HasAdsObj;
    public GameObject NoAdsObj;
    public UILabel FreeTimeLabel;

    /// <summary>
    /// UpdateBtn swaps each buy button with its sold-out marker when the matching
    /// PlayerData.GetRandom...Id call returns -1.
    /// </summary>
    public GameObject BallBtn200;
    public GameObject BallBtn400;

    public GameObject BallSoldOut200;
    public GameObject BallSoldOut400;

    public GameObject BlockBtn200;
    public GameObject BlockBtn400;

    public GameObject BlockSoldOut200;
    public GameObject BlockSoldOut400;

    /// <summary>
    /// DisableBtn and EnableBtn toggle these so only the button that started a spin stays enabled
    /// while it runs.
    /// </summary>
    public UIButton Ball200Btn;
    public UIButton Ball400Btn;

    public UIButton Block200Btn;
    public UIButton Block400Btn;

    public UIButton FreeBtn;
    public UIButton AdsBtn;

    /// <summary>
    /// ShacePic replays these tweens when a purchase is refused for lack of gold.
    /// </summary>
    public TweenScale TwSc;
    public TweenRotation TwRot;

    /// <summary>
    /// COUNT means no reel has been shown yet. ChangeType uses it to place the first reel without a
    /// slide.
    /// </summary>
    LOTTERY_TYPE curType = LOTTERY_TYPE.COUNT;

    /// <summary>
    /// Cumulative weight tables built by UpdateLotteryRate. Each value is a running total, not a
    /// single weight.
    /// </summary>
    List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> LotteryRate1 = new List<KeyValuePair<LOTTERY_ITEM_TYPE, int>>();
    List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> LotteryRate2 = new List<KeyValuePair<LOTTERY_ITEM_TYPE, int>>();

    /// <summary>
    /// Page to return to on back. OnClickBackBtn compares it with UIInfo.ShopRoot.
    /// </summary>
    UIPathData prePageInfo = null;

    /// <summary>
    /// Each list holds five entries, which matches the Random.Range(0, 5) stop index used by the
    /// paid spins.
    /// </summary>
    List<string> Ball200Pic = new List<string>() { "ball_buy", "ball_buy", "ball_buy", "ball_buy", "ball_buy" };
    List<string> Ball400Pic = new List<string>() { "ball_buy400", "ball_buy400", "ball_buy400", "ball_buy400", "ball_buy400" };
    List<string> Block200Pic = new List<string>() { "block_buy", "block_buy", "block_buy", "block_buy", "block_buy" };
    List<string> Block400Pic = new List<string>() { "block_buy400", "block_buy400", "block_buy400", "block_buy400", "block_buy400" };

    /// <summary>
    /// Palette of five colours. GetRandomColList returns each colour once in shuffled order.
    /// </summary>
    List<Color> RandomColor = new List<Color>()
    {
        new Color(0f,1f,153f/255f),
        new Color(1f,204f/255f,0f),
        new Color(1f,0.0f,203f/255f),
        new Color(0f,1f,1f),
        new Color(252f/255f,30f/255,13f/255f)
    };

    /// <summary>
    /// Busy lock shared by every click handler. While it is true, no other spin, reel change or
    /// back action can start.
    /// </summary>
    bool randomFlag = false;
    /// <summary>
    /// Read once in Awake. The countdown is this value minus PlayerData.GetFreeLotteryRemainTime(),
    /// and the free spin is ready when that difference is zero or less.
    /// </summary>
    int freeLotteryTime = 0;

    /// <summary>
    /// Update draws the gold label by lerping from PlayerData.Gold to mTargetGoldNum while
    /// mGoldTimeCount runs from 0 to 1 second.
    /// </summary>
    int mTargetGoldNum = 0;
    float mGoldTimeCount = 0f;

    /// <summary>
    /// Set by paid spins. GetReward subtracts the price once and clears this flag. The ad and free
    /// paths force it to false so nothing is charged.
    /// </summary>
    bool isCostGold = false;

    /// <summary>
    /// Tells OnVideoClosed what a watched ad grants: 0 means a spin of the mixed reel, 1 means a
    /// flat 50 gold.
    /// </summary>
    int adsType = 0;
    /// <summary>
    /// Set by OnVideoSkipped so that the next OnVideoClosed returns without granting anything.
    /// </summary>
    bool isSkip = false;

    void Awake()
    {
        base.Awake();
        // The weight tables are built once here. UpdateLotteryRate is public so it can be run
        // again if ConfigItem changes.
        UpdateLotteryRate();
        freeLotteryTime = SingletonUnity<ConfigItem>.Instance.FreeLotteryTime;
    }

    public void UpdateGold()
    {
        GoldLabel.text = PlayerData.Gold.ToString();
    }

    /// <summary>
    /// Turns the per-item weights from ConfigItem into running totals for GetRandomType. Weights
    /// 50, 30, 20 become 50, 80, 100. Both tables are walked with LotteryRate1's count, so
    /// LotteryRate2 must have at least that many entries.
    /// </summary>
    public void UpdateLotteryRate()
    {
        List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> tempLotteryRate1 = SingletonUnity<ConfigItem>.Instance.LotteryRate1;
        List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> tempLotteryRate2 = SingletonUnity<ConfigItem>.Instance.LotteryRate2;
        // Clearing first lets this run again without the totals piling up.
        LotteryRate1.Clear();
        LotteryRate2.Clear();
        int tempCount1 = 0,tempCount2 = 0;
        for (int i = 0; i < tempLotteryRate1.Count; i++)
        {
            tempCount1 += tempLotteryRate1[i].Value;
            LotteryRate1.Add(new KeyValuePair<LOTTERY_ITEM_TYPE, int>(tempLotteryRate1[i].Key, tempCount1));

            tempCount2 += tempLotteryRate2[i].Value;
            LotteryRate2.Add(new KeyValuePair<LOTTERY_ITEM_TYPE, int>(tempLotteryRate2[i].Key, tempCount2));
        }
    }

    public void Reset(LOTTERY_TYPE type,UIPathData preInfo)
    {
        OnShowAction(false,null);
        GoldLabel.text = PlayerData.Gold.ToString();
        // Setting the target to the current gold makes the count in Update show a steady value
        // until a paid spin changes it.
        mTargetGoldNum = PlayerData.Gold;

        // Slot order of the mixed reel. OnVideoClosed and OnClickFreeAdsBtn depend on it:
        // BALL_200→0, BLOCK_200→1, GOLD_50→2, BALL_400→3, BLOCK_400→4, GOLD_100→5.
        List<string> tempPicList = new List<string>() {
            "ball_buy",
            "block_buy",
            "sroce",
            "ball_buy400",
            "block_buy400",
            "sroce"
        };

        // One tint per slot in the list above, with random strong hues for the item slots and
        // white for the two "sroce" slots.
        List<Color> tempColList = new List<Color>
        {
            new Color(UnityEngine.Random.Range(0.7f,1),UnityEngine.Random.Range(0.1f,0.3f),UnityEngine.Random.Range(0.7f,1)),
            new Color(UnityEngine.Random.Range(0.7f,1), UnityEngine.Random.Range(0.7f,1),UnityEngine.Random.Range(0.1f,0.3f)),
            Color.white,
            new Color(UnityEngine.Random.Range(0.1f,0.3f), UnityEngine.Random.Range(0.7f,1),UnityEngine.Random.Range(0.7f,1)),
            new Color(UnityEngine.Random.Range(0.7f,1), UnityEngine.Random.Range(0.7f,1),UnityEngine.Random.Range(0.1f,0.3f)),
            Color.white
        };
        UpdateLotteryView(LotteryView[0], tempPicList, tempColList);

        // Both single-type reels start on their 200 pictures, so the tier flags are set to match.
        // The buy handlers use the flags to avoid rebuilding a reel that already shows the right
        // tier.
        UpdateLotteryView(LotteryView[2], Block200Pic, GetRandomColList());
        UpdateLotteryView(LotteryView[1], Ball200Pic, GetRandomColList());
        ball200PicFlag = true;
        block200PicFlag = true;

        ChangeType(type);
        prePageInfo = preInfo;
        LightObj.StopRun();

        SingletonUnity<BlackScreen>.Instance.WhiteScreen();

        // Stores the bloom state in preBloomFlag before disabling it so OnClickBackBtn can restore
        // it. This requires a SelfBloom component on Camera.main.
        SelfBloom preBloom = Camera.main.GetComponent<SelfBloom>();
        preBloomFlag = preBloom.enabled;
        preBloom.enabled = false;
        UpdateBtn();

        isCostGold = false;

        // The lock is released last, after all views and buttons are ready.
        randomFlag = false;
    }

    /// <summary>
    /// Draws palette colours without replacement. Each pick removes its index from RandomColIndex,
    /// so the five colours appear exactly once each in random order, for example [2, 0, 4, 1, 3].
    /// </summary>
    List<Color> GetRandomColList()
    {
        List<int> RandomColIndex = new List<int>();
        for (int i = 0; i < RandomColor.Count; i++)
        {
            RandomColIndex.Add(i);
        }

        List<Color> ColList = new List<Color>();
        for (int i = 0; i < RandomColor.Count; i++)
        {
            int index = UnityEngine.Random.Range(0, RandomColIndex.Count);
            ColList.Add(RandomColor[RandomColIndex[index]]);
            RandomColIndex.RemoveAt(index);
        }
        return ColList;
    }

    /// <summary>
    /// With a null colList, each picture gets its own random light tint, each channel in 0.7 to 1.
    /// </summary>
    public void UpdateLotteryView(ChangeSizeScrowView view,List<string> picList,List<Color> colList)
    {
        if (colList != null)
        {
            view.Reset(picList, colList);
        }
        else
        {
            List<Color> tempColList = new List<Color>();
            for (int i = 0; i < picList.Count; i++)
            {
                tempColList.Add(new Color(UnityEngine.Random.Range(0.7f, 1), UnityEngine.Random.Range(0.7f, 1), UnityEngine.Random.Range(0.7f, 1)));
            }
            view.Reset(picList, tempColList);
        }
    }

    /// <summary>
    /// Acts only when the "no ad" state is showing, so a late ready signal does nothing while the
    /// free panel is up.
    /// </summary>
    public void OnVideoAdsReady()
    {
        if(NoAdsObj.activeInHierarchy)
        {
            NoAdsObj.SetActive(false);
            HasAdsObj.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing if the type is unchanged. On the first call (curType is COUNT), reel 0 is
    /// placed at the origin with no slide. Later calls slide the old reel out and the new one in
    /// over 0.5 s.
    /// </summary>
    public void ChangeType(LOTTERY_TYPE type)
    {
        if (curType != type)
        {
            if (curType != LOTTERY_TYPE.COUNT)
                ChangeLottery(LotteryView[(int)curType].transform,LotteryView[(int)type].transform, 0.5f, null);
            else
                LotteryView[0].transform.localPosition = Vector3.zero;
            // curType changes right away, before the slide ends, so code that runs next already
            // sees the new reel type.
            curType = type;
            UpdateBtn();
        }
    }

    /// <summary>
    /// Refreshes every buy button and the free/ad panel from PlayerData. It runs after any spin or
    /// reel change, since a reward can leave a tier with nothing left.
    /// </summary>
    public void UpdateBtn()
    {
        if (PlayerData.GetRandomBall200Id() != -1)
        {
            BallBtn200.SetActive(true);
            BallSoldOut200.SetActive(false);
        }
        else
        {
            BallBtn200.SetActive(false);
            BallSoldOut200.SetActive(true);
        }

        if (PlayerData.GetRandomBall400Id() != -1)
        {
            BallBtn400.SetActive(true);
            BallSoldOut400.SetActive(false);
        }
        else
        {
            BallBtn400.SetActive(false);
            BallSoldOut400.SetActive(true);
        }

        if (PlayerData.GetRandomBlock200Id() != -1)
        {
            BlockBtn200.SetActive(true);
            BlockSoldOut200.SetActive(false);
        }
        else
        {
            BlockBtn200.SetActive(false);
            BlockSoldOut200.SetActive(true);
        }

        if (PlayerData.GetRandomBlock400Id() != -1)
        {
            BlockBtn400.SetActive(true);
            BlockSoldOut400.SetActive(false);
        }
        else
        {
            BlockBtn400.SetActive(false);
            BlockSoldOut400.SetActive(true);
        }

        // Example: freeLotteryTime 600 and GetFreeLotteryRemainTime 450 leave 150, so the ads
        // panel shows and the label formats 150 with GetMinSecStr. A result of 0 or less shows the
        // free panel.
        if (freeLotteryTime - PlayerData.GetFreeLotteryRemainTime() <= 0)
        {
            FreeObj.SetActive(true);
            AdsObj.SetActive(false);
        }
        else
        {
            AdsObj.SetActive(true);
            if (Platform.isVideoAdsReady())
            {
                NoAdsObj.SetActive(false);
                HasAdsObj.SetActive(true);
            }
            else
            {
                HasAdsObj.SetActive(false);
                NoAdsObj.SetActive(true);
            }        
            
            FreeObj.SetActive(false);
            FreeTimeLabel.text = string.Format("Next Free In: " + TimeTools.GetMinSecStr(freeLotteryTime - PlayerData.GetFreeLotteryRemainTime()));
        }
    }

    public void OnClickAdsBtn()
    {
        // The lock is set before the ad is shown, so taps during playback are ignored until
        // OnVideoSkipped or the spin's OnGetFinish clears it.
        if (randomFlag)
            return;
        randomFlag = true;
        // adsType 0 tells OnVideoClosed to spin the mixed reel.
        adsType = 0;
        isSkip = false;
        Platform.showVideoAds();
        Platform.flurryLogEventMap(108);

        // GOLD_50 maps to AdsBtn in DisableBtn, so only the ad button stays enabled.
        DisableBtn(LOTTERY_ITEM_TYPE.GOLD_50);
    }

    /// <summary>
    /// Treats a skipped ad as cancelled: it releases the lock and buttons and redraws the same
    /// free/ad panel as the end of UpdateBtn.
    /// </summary>
    public void OnVideoSkipped()
    {
        isSkip = true;

        EnableBtn();
        randomFlag = false;
        if (freeLotteryTime - PlayerData.GetFreeLotteryRemainTime() <= 0)
        {
            FreeObj.SetActive(true);
            AdsObj.SetActive(false);
        }
        else
        {
            AdsObj.SetActive(true);
            if (Platform.isVideoAdsReady())
            {
                NoAdsObj.SetActive(false);
                HasAdsObj.SetActive(true);
            }
            else
            {
                HasAdsObj.SetActive(false);
                NoAdsObj.SetActive(true);
            }
            FreeObj.SetActive(false);
            FreeTimeLabel.text = string.Format("Next Free In: " + TimeTools.GetMinSecStr(freeLotteryTime - PlayerData.GetFreeLotteryRemainTime()));
        }
    }

    public void OnVideoClosed()
    {
        // A close that follows a skip consumes the flag and grants nothing.
        if (isSkip)
        {
            isSkip = false;
            return;
        }

        // An ad reward is never charged, even if an earlier paid spin left the flag set.
        isCostGold = false;

        if (freeLotteryTime - PlayerData.GetFreeLotteryRemainTime() <= 0)
        {
            FreeObj.SetActive(true);
            AdsObj.SetActive(false);
        }
        else
        {
            AdsObj.SetActive(true);
            if (Platform.isVideoAdsReady())
            {
                NoAdsObj.SetActive(false);
                HasAdsObj.SetActive(true);
            }
            else
            {
                HasAdsObj.SetActive(false);
                NoAdsObj.SetActive(true);
            }
            FreeObj.SetActive(false);
            FreeTimeLabel.text = string.Format("Next Free In: " + TimeTools.GetMinSecStr(freeLotteryTime - PlayerData.GetFreeLotteryRemainTime()));
        }

        if (adsType==0)
        {
            LOTTERY_ITEM_TYPE targetType = GetRandomType();
            // The count is raised before the spin. GetRandomType reads LotteryCount to choose
            // between the two weight tables.
            PlayerData.SetLotteryCount(PlayerData.LotteryCount + 1);

            int targetObj = 0;
            // Maps the drawn item to its slot on the mixed reel, following the picture order set
            // in Reset.
            if (targetType == LOTTERY_ITEM_TYPE.BALL_200)
            {
                targetObj = 0;
            }
            else if (targetType == LOTTERY_ITEM_TYPE.BALL_400)
            {
                targetObj = 3;
            }
            else if (targetType == LOTTERY_ITEM_TYPE.GOLD_50)
            {
                targetObj = 2;
            }
            else if (targetType == LOTTERY_ITEM_TYPE.GOLD_100)
            {
                targetObj = 5;
            }
            else if (targetType == LOTTERY_ITEM_TYPE.BLOCK_200)
            {
                targetObj = 1;
            }
            else if (targetType == LOTTERY_ITEM_TYPE.BLOCK_400)
            {
                targetObj = 4;
            }

            // Sets the lock again because OnClickAdsBtn's lock is in place but OnVideoSkipped
            // could not have run on this path.
            randomFlag = true;

            LightObj.BeginRun();
            // If another reel is shown, it first slides to the mixed reel and only then spins. The
            // first path waits an extra 0.8 s before the reward. The path where the mixed reel is
            // already shown calls GetReward as soon as the spin stops.
            if (curType != LOTTERY_TYPE.ALL)
            {
                float moveTime = 0.5f;
                ChangeLottery(LotteryView[(int)curType].transform, LotteryView[(int)LOTTERY_TYPE.ALL].transform, moveTime, ()=> {
                    curType = LOTTERY_TYPE.ALL;
                    LotteryView[(int)LOTTERY_TYPE.ALL].StartMove(5f, targetObj, ()=> {
                        vp_Timer.In(0.8f, () => {
                            GetReward(targetType);
                            LightObj.StopRun();
                            EnableBtn();
                        });
                    });
                });
            }
            else
            {
                LotteryView[(int)LOTTERY_TYPE.ALL].StartMove(5f, targetObj, () => {                   
                    GetReward(targetType);
                    LightObj.StopRun();
                    EnableBtn();
                });
            }
        }
        else if(adsType == 1)
        {
            // The adsType 1 path shows the reward screen for 50 gold straight away, with no spin
            // and no change to the lock.
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 50, true);
            });
        }
    }

    /// <summary>
    /// Free spin: it stamps the current system ticks into PlayerData.FreeLotteryTime, switches to
    /// the mixed reel and spins to a weighted item.
    /// </summary>
    public void OnClickFreeAdsBtn()
    {
        if (randomFlag)
            return;

        isCostGold = false;

        // The time is stored before UpdateBtn runs further down, so the panel switches from free
        // to the ad/countdown state within this same call.
        PlayerData.FreeLotteryTime = TimeTools.GetCurSystemTimeTicks();
        // ChangeType sets curType to ALL right away, so the StartMove below runs on the mixed reel
        // while it is still sliding in.
        ChangeType(LOTTERY_TYPE.ALL);
        LOTTERY_ITEM_TYPE targetType = GetRandomType();
        PlayerData.SetLotteryCount(PlayerData.LotteryCount + 1);
        int targetObj = 0;
        // Same item-to-slot mapping as in OnVideoClosed's spin. It must stay in step with the
        // picture list in Reset.
        if (targetType == LOTTERY_ITEM_TYPE.BALL_200)
        {
            targetObj = 0;
        }
        else if (targetType == LOTTERY_ITEM_TYPE.BALL_400)
        {
            targetObj = 3;
        }
        else if (targetType == LOTTERY_ITEM_TYPE.GOLD_50)
        {
            targetObj = 2;
        }
        else if (targetType == LOTTERY_ITEM_TYPE.GOLD_100)
        {
            targetObj = 5;
        }
        else if (targetType == LOTTERY_ITEM_TYPE.BLOCK_200)
        {
            targetObj = 1;
        }
        else if (targetType == LOTTERY_ITEM_TYPE.BLOCK_400)
        {
            targetObj = 4;
        }

        // GOLD_100 maps to FreeBtn in DisableBtn, so only the free button stays enabled.
        DisableBtn(LOTTERY_ITEM_TYPE.GOLD_100);

        randomFlag = true;
        LightObj.BeginRun();

        UpdateBtn();
        LotteryView[(int)curType].StartMove(5f, targetObj, () => {
            vp_Timer.In(0.8f, () =>
            {
                GetReward(targetType);
                LightObj.StopRun();
                EnableBtn();
            });
        });

        Platform.flurryLogEventMap(107);
    }

    /// <summary>
    /// Sets adsType 1 so the matching OnVideoClosed grants 50 gold instead of a spin. It leaves
    /// randomFlag as it is.
    /// </summary>
    public void OnClickAdsGoldBtn()
    {
        if (randomFlag)
            return;
        adsType = 1;
        isSkip = false;
        Platform.showVideoAds(); 
    }
    
    /// <summary>
    /// Weighted pick. Random.Range(0, total) returns an int in [0, total), and the first running
    /// total above it wins. With totals 50, 80, 100, a draw of 73 stops at 80, the second entry.
    /// LotteryRate1 is used while LotteryCount is below 6, that is, for counts 0 through 5.
    /// </summary>
    public LOTTERY_ITEM_TYPE GetRandomType()
    {
        if (PlayerData.LotteryCount < 6)
        {
            int index = UnityEngine.Random.Range(0, LotteryRate1[LotteryRate1.Count - 1].Value);
            for (var i = 0; i < LotteryRate1.Count; i++)
            {
                if (index < LotteryRate1[i].Value)
                {
                    // In both branches, the key is read from LotteryRate2 at the index found.
                    return LotteryRate2[i].Key;
                }
            }
        }
        else
        {
            int index = UnityEngine.Random.Range(0, LotteryRate2[LotteryRate2.Count - 1].Value);

            for (var i = 0; i < LotteryRate2.Count; i++)
            {
                if (index < LotteryRate2[i].Value)
                {
                    return LotteryRate2[i].Key;
                }
            }
        }
        // Reached only if no running total is greater than the drawn index.
        return LOTTERY_ITEM_TYPE.GOLD_50;        
    }

    /// <summary>
    /// Grants the prize for a finished spin. Each item tier first charges the price if a paid spin
    /// set isCostGold. It then opens the reward screen and, in its callback, asks PlayerData for an
    /// item at that tier. A result of -1 falls back to gold equal to the price. Every path ends in
    /// OnGetFinish.
    /// </summary>
    public void GetReward(LOTTERY_ITEM_TYPE type)
    {
        // The effect is hidden while the reward screen is up. OnGetFinish shows it again.
        EffectObj.SetActive(false);
        if (type == LOTTERY_ITEM_TYPE.BALL_200)
        {
            // The flag is cleared right after charging, so the price is taken once even if the
            // flag was set long before. Example: Gold 1000 with a 200 spin becomes 800 here.
            if(isCostGold)
            {
                PlayerData.Gold = PlayerData.Gold - 200;
                isCostGold = false;
            }
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                int sellId = PlayerData.GetRandomBall200Id();
                if (sellId > -1)
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, sellId, false, OnGetFinish);
                }
                else
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 200, false, () => {
                        // When gold is given instead, the target is reset to PlayerData.Gold as it
                        // stands in this callback, with the count restarted. Lerp between two
                        // equal values then just shows that number.
                        mTargetGoldNum = PlayerData.Gold;
                        mGoldTimeCount = 0f;
                        OnGetFinish();
                    });
                }
            });
        }
        else if (type == LOTTERY_ITEM_TYPE.BALL_400)
        {
            if (isCostGold)
            {
                PlayerData.Gold = PlayerData.Gold - 400;
                isCostGold = false;
            }
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                int sellId = PlayerData.GetRandomBall400Id();
                if (sellId > -1)
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, sellId, false, OnGetFinish);
                }
                else
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 400, false, () => {
                        mTargetGoldNum = PlayerData.Gold;
                        mGoldTimeCount = 0f;
                        OnGetFinish();
                    });
                }
            });
        }
        else if (type == LOTTERY_ITEM_TYPE.BLOCK_200)
        {
            if (isCostGold)
            {
                PlayerData.Gold = PlayerData.Gold - 200;
                isCostGold = false;
            }
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                int sellId = PlayerData.GetRandomBlock200Id();
                if (sellId > -1)
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BLOCK, sellId, false, OnGetFinish);
                }
                else
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 200, false, () => {
                        mTargetGoldNum = PlayerData.Gold;
                        mGoldTimeCount = 0f;
                        OnGetFinish();
                    });
                }
            });
        }
        else if (type == LOTTERY_ITEM_TYPE.BLOCK_400)
        {
            if (isCostGold)
            {
                PlayerData.Gold = PlayerData.Gold - 400;
                isCostGold = false;
            }
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                int sellId = PlayerData.GetRandomBlock400Id();
                if (sellId > -1)
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BLOCK, sellId, false, OnGetFinish);
                }
                else
                {
                    SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 400, false, () => {
                        mTargetGoldNum = PlayerData.Gold;
                        mGoldTimeCount = 0f;
                        OnGetFinish();
                    });
                }
            });
        }
        else if (type == LOTTERY_ITEM_TYPE.GOLD_50)
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 50, false, () => {
                    mTargetGoldNum = PlayerData.Gold;
                    mGoldTimeCount = 0f;
                    OnGetFinish();
                });
            });
        }
        else if (type == LOTTERY_ITEM_TYPE.GOLD_100)
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool flag, object data) => {
                SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 100, false, () => {
                    mTargetGoldNum = PlayerData.Gold;
                    mGoldTimeCount = 0f;
                    OnGetFinish();
                });
            });
        }
    }

    /// <summary>
    /// Last step of every reward path. It releases the lock, brings back the effect hidden by
    /// GetReward, and redraws the buttons in case that tier is now sold out.
    /// </summary>
    public void OnGetFinish()
    {
        randomFlag = false;
		EffectObj.SetActive(true);
        UpdateBtn();
    }

    /// <summary>
    /// Kept so the next ChangeLottery can end a slide that is still running.
    /// </summary>
    Tween curMoveTw, nextMoveTw;

    /// <summary>
    /// Slides curTrans down to y = -130 and brings nextTrans in from y = 130 to the origin over
    /// moveTime. func runs when the incoming slide finishes.
    /// </summary>
    public void ChangeLottery(Transform curTrans,Transform nextTrans,float moveTime,GameDefine.NoParamFunc func)
    {
        // Kill(true) completes an old tween before removing it, so a reel that was mid-slide snaps
        // to its end position and its completion callback still fires.
        if (curMoveTw != null)
            curMoveTw.Kill(true);
        if (nextMoveTw != null)
            nextMoveTw.Kill(true);
        nextTrans.localPosition = new Vector3(0, 130, 0);
        curMoveTw = curTrans.DOLocalMove(new Vector3(0, -130, 0), moveTime);
        nextMoveTw = nextTrans.DOLocalMove(Vector3.zero, moveTime).OnComplete(()=> {
            if (func != null)
                func();
        });
    }
    
    /// <summary>
    /// 200-gold spin on the reel shown now. It returns silently if gold is below 200. The stop slot
    /// is random from 0 to 4 and is only visual: the prize is the 200 tier of curType, read after
    /// the spin.
    /// </summary>
    public void OnClickLeftBuyBtn()
    {
        if (randomFlag)
            return;
        if (PlayerData.Gold < 200)
            return;

        isCostGold = true;
        // The label starts counting down to the price now. The real deduction waits for GetReward,
        // about 5.8 s later.
        mTargetGoldNum = PlayerData.Gold - 200;
        mGoldTimeCount = 0f;

        randomFlag = true;
        LightObj.BeginRun();

        if (curType == LOTTERY_TYPE.BALL)
        {
            // Swaps in the 200 pictures only if the reel last showed the 400 set, so the colours
            // are not reshuffled on every spin.
            if (!ball200PicFlag)
            {
                ball200PicFlag = true;
                UpdateLotteryView(LotteryView[(int)curType], Ball200Pic, GetRandomColList());
            }
            Platform.flurryLogEventMap(109);
        }
        else
        {
            if (!block200PicFlag)
            {
                block200PicFlag = true;
                UpdateLotteryView(LotteryView[(int)curType], Block200Pic, GetRandomColList());
            }
            Platform.flurryLogEventMap(111);
        }
        LotteryView[(int)curType].StartMove(5f, UnityEngine.Random.Range(0, 5), ()=> {
            vp_Timer.In(0.8f,()=> {
                LightObj.StopRun();
                if (curType == LOTTERY_TYPE.BALL)
                {
                    GetReward(LOTTERY_ITEM_TYPE.BALL_200);
                }
                else
                {
                    GetReward(LOTTERY_ITEM_TYPE.BLOCK_200);
                }
            });
        });

    }

    /// <summary>
    /// Same as OnClickLeftBuyBtn but for 400 gold. It sets the tier flag to false after swapping in
    /// the 400 pictures.
    /// </summary>
    public void OnClickRightBuyBtn()
    {
        if (randomFlag)
            return;
        if (PlayerData.Gold < 400)
            return;

        isCostGold = true;
        mTargetGoldNum = PlayerData.Gold - 400;
        mGoldTimeCount = 0f;

        if (curType == LOTTERY_TYPE.BALL)
        {
            if (ball200PicFlag)
            {
                ball200PicFlag = false;
                UpdateLotteryView(LotteryView[(int)curType], Ball400Pic, GetRandomColList());
            }
            Platform.flurryLogEventMap(110);
        }
        else
        {
            if (block200PicFlag)
            {
                block200PicFlag = false;
                UpdateLotteryView(LotteryView[(int)curType], Block400Pic, GetRandomColList());
            }
            Platform.flurryLogEventMap(112);
        }

        randomFlag = true;      
        LightObj.BeginRun();
        LotteryView[(int)curType].StartMove(5f, UnityEngine.Random.Range(0, 5), () => {
            vp_Timer.In(0.8f, () => {
                LightObj.StopRun();
                if (curType == LOTTERY_TYPE.BALL)
                {
                    GetReward(LOTTERY_ITEM_TYPE.BALL_400);
                }
                else
                {
                    GetReward(LOTTERY_ITEM_TYPE.BLOCK_400);
                }
            });
        });
    }

    /// <summary>
    /// The reel-switch buttons are ignored during a spin so the reel being spun stays on screen.
    /// </summary>
    public void OnClickFreeBtn()
    {
        if (randomFlag)
            return;
        ChangeType(LOTTERY_TYPE.ALL);
    }

    public void OnClickBallBtn()
    {
        if (randomFlag)
            return;
        ChangeType(LOTTERY_TYPE.BALL);
    }

    public void OnClickBlockBtn()
    {
        if (randomFlag)
            return;
        ChangeType(LOTTERY_TYPE.BLOCK);
    }

    /// <summary>
    /// Locks the screen so back cannot fire twice. After the close finishes, it returns to the shop
    /// if that opened the lottery. Otherwise it opens the main screen and restores the bloom state
    /// saved by Reset.
    /// </summary>
    public void OnClickBackBtn()
    {
        if (randomFlag)
            return;
        randomFlag = true;
        SingletonUnity<BlackScreen>.Instance.GrayScreen();
        CloseUI(UIInfo.LotteryRoot,()=> {
            if(prePageInfo == UIInfo.ShopRoot)
            {
                SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.ShopRoot,(bool flag,object data)=> {
                    SingletonUnity<ShopRootLogic>.Instance.Reset();
                });
            }
            else
            {
                SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.MainRoot, (bool flag, object data) => {
                    SingletonUnity<MainRootLogic>.Instance.Reset();
                });
                SelfBloom preBloom = Camera.main.GetComponent<SelfBloom>();
                preBloom.enabled = preBloomFlag;
            }
        });
    }

    /// <summary>
    /// Camera bloom state saved by Reset. OnClickBackBtn writes it back on the path to the main
    /// screen.
    /// </summary>
    bool preBloomFlag = false;

    float timeCount = 0;
    void Update()
    {
        // While the countdown panel is visible, the label updates once a second. Subtracting 1
        // instead of zeroing keeps the leftover fraction, so the ticks do not drift. When the time
        // reaches 0 or less, the free panel replaces it.
        if (AdsObj.activeInHierarchy)
        {
            timeCount += Time.deltaTime;
            if (timeCount > 1)
            {
                timeCount -= 1;
                int time = freeLotteryTime - PlayerData.GetFreeLotteryRemainTime();
                FreeTimeLabel.text = string.Format("Next Free In: " + TimeTools.GetMinSecStr(time));
                if (time <= 0)
                {
                    FreeObj.SetActive(true);
                    AdsObj.SetActive(false);
                }
            }
        }
        // Gold count: Mathf.Lerp clamps t to 1. Example: Gold 1000 and target 800 show 900 at 0.5
        // s and 800 once t reaches 1, after which the label stops updating.
        if (mGoldTimeCount < 1)
        {
            mGoldTimeCount += Time.deltaTime;
            GoldLabel.text = string.Format("{0}", Mathf.FloorToInt(Mathf.Lerp(PlayerData.Gold, mTargetGoldNum, mGoldTimeCount)));
        }

        // Escape acts like the back button, unless escape is locked or the reward screen is open.
        if(!isLockEscape && Input.GetKeyUp(KeyCode.Escape) && SingletonUnity<GetRewardLogic>.IsActive==false)
        {
            OnClickBackBtn();
        }
    }

    /// <summary>
    /// Button version of the 200-gold ball spin. Unlike OnClickLeftBuyBtn, it shakes the picture
    /// when gold is short, keeps only this button enabled, and switches to the ball reel first. The
    /// other buttons are re-enabled before GetReward runs.
    /// </summary>
    public void OnClickBall200Btn()
    {
        if (randomFlag)
            return;
        if (PlayerData.Gold < 200)
        {
            ShacePic();
            return;
        }
        isCostGold = true;
        mTargetGoldNum = PlayerData.Gold - 200;
        mGoldTimeCount = 0f;

        DisableBtn(LOTTERY_ITEM_TYPE.BALL_200);
        ChangeType(LOTTERY_TYPE.BALL);

        randomFlag = true;
        LightObj.BeginRun();
        // ChangeType has just set curType to BALL, so this refreshes the ball reel.
        if (!ball200PicFlag)
        {
            ball200PicFlag = true;
            UpdateLotteryView(LotteryView[(int)curType], Ball200Pic, GetRandomColList());
        }
        Platform.flurryLogEventMap(109);
        LotteryView[(int)LOTTERY_TYPE.BALL].StartMove(5f, UnityEngine.Random.Range(0, 5), () => {
            vp_Timer.In(0.8f, () => {               
                LightObj.StopRun();
                EnableBtn();
                if (curType == LOTTERY_TYPE.BALL)
                {                
                    GetReward(LOTTERY_ITEM_TYPE.BALL_200);
                }
                else
                {
                    GetReward(LOTTERY_ITEM_TYPE.BLOCK_200);
                }
            });
        });

    }

    /// <summary>
    /// 400-gold ball spin. It follows the same steps as OnClickBall200Btn but swaps the reel to the
    /// 400 pictures.
    /// </summary>
    public void OnClickBall400Btn()
    {
        if (randomFlag)
            return;
        if (PlayerData.Gold < 400)
        {
            ShacePic();
            return;
        }
        isCostGold = true;
        mTargetGoldNum = PlayerData.Gold - 400;
        mGoldTimeCount = 0f;

        DisableBtn(LOTTERY_ITEM_TYPE.BALL_400);
        ChangeType(LOTTERY_TYPE.BALL);

        if (ball200PicFlag)
        {
            ball200PicFlag = false;
            UpdateLotteryView(LotteryView[(int)curType], Ball400Pic, GetRandomColList());
        }
        Platform.flurryLogEventMap(110);

        randomFlag = true;
        LightObj.BeginRun();
        LotteryView[(int)LOTTERY_TYPE.BALL].StartMove(5f, UnityEngine.Random.Range(0, 5), () => {
            vp_Timer.In(0.8f,()=> {
                EnableBtn();
                LightObj.StopRun();
                if (curType == LOTTERY_TYPE.BALL)
                {
                    GetReward(LOTTERY_ITEM_TYPE.BALL_400);
                }
                else
                {
                    GetReward(LOTTERY_ITEM_TYPE.BLOCK_400);
                }
            });

        });
    }

    /// <summary>
    /// 200-gold block spin on the block reel, mirroring OnClickBall200Btn. The prize depends on
    /// curType when the delay ends.
    /// </summary>
    public void OnClickBlock200Btn()
    {
        if (randomFlag)
            return;
        if (PlayerData.Gold < 200)
        {
            ShacePic();
            return;
        }
        isCostGold = true;
        mTargetGoldNum = PlayerData.Gold - 200;
        mGoldTimeCount = 0f;

        DisableBtn(LOTTERY_ITEM_TYPE.BLOCK_200);
        ChangeType(LOTTERY_TYPE.BLOCK);

        randomFlag = true;
        LightObj.BeginRun();
        if (!block200PicFlag)
        {
            block200PicFlag = true;
            UpdateLotteryView(LotteryView[(int)curType], Block200Pic, GetRandomColList());
        }
        Platform.flurryLogEventMap(111);
        LotteryView[(int)LOTTERY_TYPE.BLOCK].StartMove(5f, UnityEngine.Random.Range(0, 5), () => {
            vp_Timer.In(0.8f, () => {
                LightObj.StopRun();
                EnableBtn();
                if (curType == LOTTERY_TYPE.BALL)
                {
                    GetReward(LOTTERY_ITEM_TYPE.BALL_200);
                }
                else
                {
                    GetReward(LOTTERY_ITEM_TYPE.BLOCK_200);
                }
            });
        });
    }

    /// <summary>
    /// True while the matching reel shows its 200 pictures and false while it shows the 400 set.
    /// The buy handlers rebuild a reel only when its tier changes.
    /// </summary>
    bool ball200PicFlag = false;
    bool block200PicFlag = false;

    /// <summary>
    /// Rewinds both tweens before playing, so quick repeated taps restart the shake instead of
    /// ignoring it.
    /// </summary>
    public void ShacePic()
    {
        TwSc.ResetToBeginning();
        TwSc.PlayForward();

        TwRot.ResetToBeginning();
        TwRot.PlayForward();
    }

    /// <summary>
    /// 400-gold block spin, mirroring OnClickBall400Btn on the block reel.
    /// </summary>
    public void OnClickBlock400Btn()
    {
        if (randomFlag)
            return;
        if (PlayerData.Gold < 400)
        {
            ShacePic();
            return;
        }
        isCostGold = true;
        mTargetGoldNum = PlayerData.Gold - 400;
        mGoldTimeCount = 0f;

        DisableBtn(LOTTERY_ITEM_TYPE.BLOCK_400);
        ChangeType(LOTTERY_TYPE.BLOCK);

        if (block200PicFlag)
        {
            block200PicFlag = false;
            UpdateLotteryView(LotteryView[(int)curType], Block400Pic, GetRandomColList());
        }
        Platform.flurryLogEventMap(112);

        randomFlag = true;
        LightObj.BeginRun();
        LotteryView[(int)LOTTERY_TYPE.BLOCK].StartMove(5f, UnityEngine.Random.Range(0, 5), () => {
            vp_Timer.In(0.8f, () => {
                EnableBtn();
                LightObj.StopRun();
                if (curType == LOTTERY_TYPE.BALL)
                {
                    GetReward(LOTTERY_ITEM_TYPE.BALL_400);
                }
                else
                {
                    GetReward(LOTTERY_ITEM_TYPE.BLOCK_400);
                }
            });

        });
    }

    /// <summary>
    /// Leaves only the button that matches type enabled and disables the other five. GOLD_50 stands
    /// for AdsBtn and GOLD_100 for FreeBtn.
    /// </summary>
    public void DisableBtn(LOTTERY_ITEM_TYPE type)
    {
        if (type == LOTTERY_ITEM_TYPE.BALL_200)
            Ball200Btn.isEnabled = true;
        else
            Ball200Btn.isEnabled = false;

        if (type == LOTTERY_ITEM_TYPE.BALL_400)
            Ball400Btn.isEnabled = true;
        else
            Ball400Btn.isEnabled = false;

        if (type == LOTTERY_ITEM_TYPE.BLOCK_200)
            Block200Btn.isEnabled = true;
        else
            Block200Btn.isEnabled = false;

        if (type == LOTTERY_ITEM_TYPE.BLOCK_400)
            Block400Btn.isEnabled = true;
        else
            Block400Btn.isEnabled = false;

        if (type == LOTTERY_ITEM_TYPE.GOLD_50)
            AdsBtn.isEnabled = true;
        else
            AdsBtn.isEnabled = false;

        if (type == LOTTERY_ITEM_TYPE.GOLD_100)
            FreeBtn.isEnabled = true;
        else
            FreeBtn.isEnabled = false;
    }

    /// <summary>
    /// Re-enables all six buttons after a spin or a skipped ad.
    /// </summary>
    public void EnableBtn()
    {
        Ball200Btn.isEnabled = true;
        Ball400Btn.isEnabled = true;
        Block200Btn.isEnabled = true;
        Block400Btn.isEnabled = true;
        AdsBtn.isEnabled = true;
        FreeBtn.isEnabled = true;
    }

    /// <summary>
    /// Hidden by GetReward while the reward screen is open and shown again by OnGetFinish.
    /// </summary>
    public GameObject EffectObj;

}
