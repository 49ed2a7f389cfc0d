/*
 * Drives the main menu panel. Reset refreshes gold, the mode toggles, the player's ball model, the
 * free-gift countdown, the level label and the daily-task tip, and decides which popup comes
 * first. Update ticks the gift countdown twice a second, blinks the title textures and opens the
 * exit panel on Escape. Most click handlers move the camera out and close this panel, then open
 * the next panel from the close callback. Gift timing is kept in PlayerData, so the countdown
 * carries over between visits to this menu.
 */
using UnityEngine;
using static GameDefine;
using DG.Tweening;

public class MainRootLogic : UIBase<MainRootLogic>
{
    public UILabel GoldLabel;

    public GameObject ShopTipRoot;
    public GameObject GiftTipRoot;

    public UIToggle LevelToggle;

    public UIToggle EndlessToggle;

    public UITweener GiftTw;
    public UILabel GiftTimeLabel;

    public Transform BallRoot;

    public Animation NameAnim;
    public GameObject Name1Obj;
    public GameObject Name2Obj;
    public Material Name1Mat;
    public Material Name2Mat;
    public Material BallMat;

    public UITexture NameTexture2;
    public UITexture NameTexture3;

    public UILabel LevelLabel;
    public UILabel LevelLabel1;

    public GameObject DailyTaskTipObj;

    public GameObject TimeGiftTipObj;


    private GameObject BallObj;
    /// <summary>
    /// Wait required between free gifts, looked up from config by how many gifts were already taken
    /// on the current day; it is compared with the ticks elapsed since PlayerData.FreeGiftTime.
    /// </summary>
    private long mGiftTime;

    /// <summary>
    /// True while the gift countdown is running; Update only refreshes the label and checks
    /// readiness while it is set.
    /// </summary>
    private bool mIsCountGiftTime;
    private bool LockBtnFlag;

    /// <summary>
    /// Accumulators for the half-second gift refresh and the three-second title blink in Update.
    /// </summary>
    private float mTimeCount;
    private float mTimeCount2;

    /// <summary>
    /// Frames left in the current title blink sequence; Update counts it down and swaps textures at
    /// fixed values.
    /// </summary>
    private int frameCount = 0;
    /// <summary>
    /// Set by CloseUI and cleared by Reset, so clicks that arrive while the panel is closing are
    /// ignored by the handlers that check it.
    /// </summary>
    private bool DisableBtn;

    /// <summary>
    /// Id of the ball model now under BallRoot; it starts at -1 while BallObj is still null, so the
    /// first FlashPlayerBall call loads a model.
    /// </summary>
    private int preBallId = -1;

    /// <summary>
    /// Static, so the intro in ShowBeginAnima plays at most once per run of the app rather than
    /// once per panel instance.
    /// </summary>
    static bool mIsFirstEnterFlag = true;

    public void Reset()
    {      
        // Re-enables the buttons that CloseUI disabled, since the same panel instance is reused
        // when it is shown again.
        DisableBtn = false;
        SingletonUnity<CamMoveEffect>.Instance.SetCamIn();
        UpdateGold();       
        UpdateGameType();      
        OnShowAction(false);
        FlashPlayerBall();

        // The wait grows or shrinks with FreeGiftDayCount, so it must be looked up again whenever
        // that count changes.
        mGiftTime = SingletonUnity<ConfigItem>.Instance.GetFreeGiftTime(PlayerData.FreeGiftDayCount);
     
        if (TimeTools.GetCurSystemTimeTicks() - PlayerData.FreeGiftTime >= mGiftTime)
        { 
            mIsCountGiftTime = false;
            GiftTw.enabled = true;

            GiftTimeLabel.text = "READY!";
            TimeGiftTipObj.SetActive(true);
        }
        else
        {
            // A negative elapsed time means the stored gift time lies in the future, for example
            // after the device clock moved back; the timer is restarted from now with a fresh day
            // and a count of 0.
            if (TimeTools.GetCurSystemTimeTicks() - PlayerData.FreeGiftTime < 0)
            {
                PlayerData.FreeGiftTime = TimeTools.GetCurSystemTimeTicks();
                PlayerData.FreeGiftDay = (int)(PlayerData.FreeGiftTime / TimeTools.DAY);
                PlayerData.FreeGiftDayCount = 0;
                mGiftTime = SingletonUnity<ConfigItem>.Instance.GetFreeGiftTime(PlayerData.FreeGiftDayCount);
            }
            mIsCountGiftTime = true;
            GiftTw.enabled = false;
            GiftTw.transform.localRotation = Quaternion.identity;

            mTimeCount = 0;
            // Shows the remaining wait: with a wait of 300 and 120 elapsed, 300 - 120 = 180 is
            // passed to GetMinSecStr.
            GiftTimeLabel.text = TimeTools.GetMinSecStr(mGiftTime - (TimeTools.GetCurSystemTimeTicks() - PlayerData.FreeGiftTime));
            TimeGiftTipObj.SetActive(false);
        }

        NameTexture2.enabled = true;
        NameTexture3.enabled = false;

        // On a qualifying first open the daily panel wins and neither the rate popup nor the
        // queued menu action runs during this Reset.
        if (PlayerData.OpenTimes == 1 && GameManager.OpenDailyFlag && Platform.getBonusDayCount() >= 0 && GameManager.PlayGameFlag)
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.DailyRoot, (flag, obj) =>
            {
                SingletonUnity<DailyRootLogic>.Instance.Reset();
            });
        }
        else
        {
            if (PlayerData.ShowRateFlag)
            {
                PlayerData.ShowRateFlag = false;
                SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.RateRoot, (flag, obj) =>
                {
                    SingletonUnity<RateRootLogic>.Instance.Reset();
                });
            }
            // The queued one-shot action runs and is cleared only when neither the daily nor the
            // rate panel is active; otherwise it stays queued for a later Reset.
            if (!SingletonUnity<DailyRootLogic>.IsActive && !SingletonUnity<RateRootLogic>.IsActive && PlayerData.ShowMainMenuAction != null)
            {
                PlayerData.ShowMainMenuAction();
                PlayerData.ShowMainMenuAction = null;
            }
        }

        // D2 pads to two digits: level 7 shows "LEVEL 07", while level 123 shows "LEVEL 123".
        LevelLabel.text = "LEVEL " + string.Format("{0:D2}", PlayerData.CurLevel);
        LevelLabel1.text = LevelLabel.text;

        if (PlayerData.IsDailyTaskComplete())
        {
            DailyTaskTipObj.SetActive(true);
        }
        else
        {
            DailyTaskTipObj.SetActive(false);
        }
    }

    public void FlashPlayerBall()
    {

        // The model is rebuilt only when the selected ball changed, so repeated Resets keep the
        // existing instance.
        if (preBallId != PlayerData.BallId)
        {
            if (BallObj != null)
            {
                GameObject.Destroy(BallObj);
                BallObj = null;
            }
            //记录这次的选球
            preBallId = PlayerData.BallId;

            // The prefab path comes from the shop entry's ObjName under "Balls/", and the instance
            // is parented under BallRoot with a zeroed local transform.
            BallObj = ResourcesManager.LoadAndInstantiate(string.Format("Balls/{0}", DataManager.GetShopDataById(PlayerData.BallId).ObjName)) as GameObject;
            NGUITools.SetLayer(BallObj, 16);
            BallObj.transform.parent = BallRoot;
            BallObj.transform.localPosition = Vector3.zero;
            BallObj.transform.localScale = Vector3.one;
            BallObj.transform.localRotation = Quaternion.identity;
            // This one ball id gets the speed and size of its first two child particle systems cut
            // to 0.15 and 0.25, so it expects at least two children with a ParticleSystem.
            if (PlayerData.BallId == 2007)
            {
                ParticleSystem particle1 = BallObj.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
                particle1.startSpeed = 0.15f;
                particle1.startSize = 0.25f;
                ParticleSystem particle2 = BallObj.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>();
                particle2.startSpeed = 0.15f;
                particle2.startSize = 0.25f;
            }
        }
        // Puts alpha back to 1 on the shared material; since it is the shared asset, every
        // renderer that uses it sees the change.
        Material mat = BallObj.GetComponent<MeshRenderer>().sharedMaterial;
        Color col = mat.GetColor("_Color");
        col.a = 1.0f;
        mat.SetColor("_Color", col);
    }

    public void CloseAnima()
    {
        Name1Obj.SetActive(false);
        Name2Obj.SetActive(false);
        NameAnim.gameObject.SetActive(false);
    }

    public void ShowBeginAnima()
    {
        // When the intro already played or the reward panel is up, the name objects are hidden and
        // nothing is scheduled.
        if (!mIsFirstEnterFlag || SingletonUnity<GetRewardLogic>.IsActive)
        {
            Name1Obj.SetActive(false);
            Name2Obj.SetActive(false);
            NameAnim.gameObject.SetActive(false);
            return;
        }
        mIsFirstEnterFlag = false;
        NameTexture3.enabled = false;
        NameTexture2.enabled = true;
        NameAnim.gameObject.SetActive(true);
        NameAnim.Play();
        Name1Obj.SetActive(true);
        Name2Obj.SetActive(true);

        // Timeline: at 1.5 s Name1's phase goes from 1 to 0 over 1 s, at 1.7 s the ball material
        // fades to transparent over 0.2 s, at 2.0 s Name2's phase goes from 0 to 1 over 1 s, and
        // at 3.0 s everything is hidden again.
        Name1Mat.SetFloat("_Phase", 1);
        Name2Mat.SetFloat("_Phase", 0);
        BallMat.SetColor("_Color", new Color(1, 1, 1, 1));
        vp_Timer.In(1.5f, delegate()
        {
            Name1Mat.DOFloat(0.0f, "_Phase", 1);
        });
        vp_Timer.In(1.7f, delegate()
        {
            BallMat.DOColor(new Color(1, 1, 1, 0), 0.2f);
        });
        vp_Timer.In(2.0f, delegate()
        {
            Name2Mat.DOFloat(1f, "_Phase", 1);
        });
        vp_Timer.In(3.0f, delegate()
        {
            Name1Obj.SetActive(false);
            Name2Obj.SetActive(false);
            NameTexture2.enabled = true;
            NameTexture3.enabled = false;
            NameAnim.gameObject.SetActive(false);
        });

        // Input is enabled at once, not after the timers finish, so the menu can be used during
        // the intro.
        Platform.EnableInput();
    }

    void Update()
    {
        if (mIsCountGiftTime)
        {
            mTimeCount += Time.deltaTime;
            // Subtracting 0.5 instead of zeroing keeps the overshoot: an accumulator of 0.52 drops
            // to 0.02, so checks stay close to every half second.
            if (mTimeCount > 0.5f)
            {
                mTimeCount -= 0.5f;
                if (TimeTools.GetCurSystemTimeTicks() - PlayerData.FreeGiftTime >= mGiftTime)
                {
                    GiftTimeLabel.text = "READY!";
                    mIsCountGiftTime = false;
                    GiftTw.enabled = true;

                    // The active checks avoid calling SetActive on the tip every half second when
                    // its state has not changed.
                    if (!TimeGiftTipObj.activeInHierarchy)
                    {
                        TimeGiftTipObj.SetActive(true);
                    }
                }
                else
                {
                    GiftTimeLabel.text = TimeTools.GetMinSecStr(mGiftTime - (TimeTools.GetCurSystemTimeTicks() - PlayerData.FreeGiftTime));
                    if (TimeGiftTipObj.activeInHierarchy)
                    {
                        TimeGiftTipObj.SetActive(false);
                    }
                }
            }
        }

        // Escape opens the exit panel only while the base UI is shown, escape is not locked and no
        // reward panel is open.
        if (!SingletonUnity<UIManager>.Instance.IsHideBaseUI && !isLockEscape && Input.GetKeyUp(KeyCode.Escape) && !SingletonUnity<GetRewardLogic>.IsActive)
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.ExitRoot, (flag, obj) =>
            {
                SingletonUnity<ExitRootLogic>.Instance.Reset();
            });
        }

        // Every 3 s the title shows texture 3 and a 20-frame sequence starts. In that same frame
        // the counter drops to 19, at 18 texture 2 returns, at 10 texture 3 shows again and at 8
        // texture 2 is back, giving a one-frame flash and then a two-frame flash.
        mTimeCount2 += Time.deltaTime;
        if (mTimeCount2 > 3.0f)
        {
            mTimeCount2 -= 3.0f;
            NameTexture2.enabled = false;
            NameTexture3.enabled = true;
            frameCount = 20;
        }
        if (frameCount > 0)
        {
            frameCount--;
            if (frameCount == 18)
            {
                NameTexture2.enabled = true;
                NameTexture3.enabled = false;
            }
            if (frameCount == 10)
            {
                NameTexture2.enabled = false;
                NameTexture3.enabled = true;
            }
            if (frameCount == 8)
            {
                NameTexture2.enabled = true;
                NameTexture3.enabled = false;
            }
        }
    }


    public void UpdateGold()
    {
        GoldLabel.text = PlayerData.Gold.ToString();
    }
    public void UpdateGameType()
    {
        switch (GameManager.CurGameType)
        {
            case GAME_TYPE.ENDLESS:
                EndlessToggle.value = true;
                break;
            case GAME_TYPE.LEVEL:
                LevelToggle.value = true;
                break;
            // Any other game type leaves the endless toggle selected.
            default:
                EndlessToggle.value = true;
                break;
        }
    }

    public void OnClickBottomStartBtn()
    {
        // The flag is set before the state change so later code can tell that a game was started
        // from this menu.
        if (DisableBtn) return;

        GameManager.PlayGameFlag = true;
        SceneManager.Instance.ChangeState(GAME_STATE.READY);

        //统计
        Platform.flurryLogEventMap(102);
    }

    public void OnClickSettingBtn()
    {
        if (DisableBtn) return;
        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.SettingRoot, (flag, obj) =>
        {
            SingletonUnity<SettingRoot>.Instance.Reset();
        });
    }

    public void OnClickLeftBtn()
    {
        if (DisableBtn) return;
        GameManager.SetGameType(GAME_TYPE.LEVEL);
        UpdateGameType();
        //统计
        Platform.flurryLogEventMap(105);
    }

    public void OnClickRightBtn()
    {
        if (DisableBtn) return;
        GameManager.SetGameType(GAME_TYPE.ENDLESS);
        UpdateGameType();
        //统计
        Platform.flurryLogEventMap(106);
    }

    public void OnClickStarBtn()
    {
        if (DisableBtn) return;

        //检测是否可以获得
        if (TimeTools.GetCurSystemTimeTicks() - PlayerData.FreeGiftTime >= mGiftTime)
        {
            //获得道具
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (flag, obj) =>
            {
                // The reward panel grants 50 gold, and its completion callback refreshes GoldLabel
                // so the new total shows.
                SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 50, true, () =>
                {
                    UpdateGold();
                }, true, false, 3, false);
            });
            // The gift time is stamped at the moment of claiming. A claim on a new day resets the
            // day's count to 0, and a claim on the same day increments it, so a later lookup can
            // return a different wait.
            PlayerData.FreeGiftTime = TimeTools.GetCurSystemTimeTicks();
            if (PlayerData.FreeGiftTime / TimeTools.DAY != PlayerData.FreeGiftDay)
            {
                PlayerData.FreeGiftDay = (int)(PlayerData.FreeGiftTime / TimeTools.DAY);
                PlayerData.FreeGiftDayCount = 0;
            }
            else
            {
                PlayerData.FreeGiftDayCount++;
            }
            mGiftTime = SingletonUnity<ConfigItem>.Instance.GetFreeGiftTime(PlayerData.FreeGiftDayCount);

            //重新计时
            mIsCountGiftTime = true;
            // The tweener is stopped and its rotation zeroed so the icon does not stay tilted
            // while counting down.
            GiftTw.enabled = false;
            GiftTw.transform.localRotation = Quaternion.identity;
        }
        else
        {
            //动画
            Sequence mySequence = DOTween.Sequence();
            // Not ready yet: the icon shakes to -15°, then to +15° and back to 0° over 0.5 s in
            // total, and the timer is left as it is.
            mySequence.Append(GiftTw.transform.DOLocalRotate(new Vector3(0, 0, -15), 0.125f));
            mySequence.Append(GiftTw.transform.DOLocalRotate(new Vector3(0, 0, 15), 0.25f));
            mySequence.Append(GiftTw.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.125f));
            mySequence.Play();
        }
        //统计
        Platform.flurryLogEventMap(103);
    }
    public void OnClickShopBtn()
    {
        if (DisableBtn) return;
        // The camera moves out first; the shop opens only from the close callback, once this panel
        // has finished closing.
        SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-800f);

        CloseUI(UIInfo.MainRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.ShopRoot, (flag, obj) =>
            {
                SingletonUnity<ShopRootLogic>.Instance.Reset();
            });
        });

        //统计
        Platform.flurryLogEventMap(101);
    }

    public void OnClickGiftBtn()
    {
        if (DisableBtn) return;

        SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-800f);
        SingletonUnity<MainRootLogic>.Instance.CloseUI(UIInfo.MainRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.LotteryRoot, (flag, obj) =>
            {
                // The lottery is told to show all types and to return to the main menu.
                SingletonUnity<LotteryRootLogic>.Instance.Reset(LOTTERY_TYPE.ALL, UIInfo.MainRoot);
            });
        });

        //统计
        Platform.flurryLogEventMap(104);
    }

    public override void CloseUI(UIPathData info, NoParamFunc onFinish)
    {
        // Buttons are disabled before the base close starts, so clicks during the close animation
        // cannot start a second transition.
        DisableBtn = true;
        base.CloseUI(info, onFinish);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OnClickBtn1()
    {
        //顶部显示
        Platform.showBanner(true);
    }

    public void OnClickBtn2()
    {
        //底部
        Platform.showBanner(false);
    }

    public void OnClickBtn3()
    {
        Platform.showInterstitial();
    }

    public void OnClickBtn4()
    {
    }

    public void OnClickBtn5()
    {
        // Same close-then-show pattern as the other panels, here opening the daily panel.
        SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-800f);
        CloseUI(UIInfo.MainRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.DailyRoot, (flag, obj) =>
            {
                SingletonUnity<DailyRootLogic>.Instance.Reset();
            });
        });
    }
    public void OnClickRankBtn()
    {
        if (DisableBtn) return;

        SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-800f);
        CloseUI(UIInfo.MainRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.RankRoot, (flag, obj) =>
            {
                SingletonUnity<RankRootLogic>.Instance.Reset();
            });
        });

        //统计
        Platform.flurryLogEventMap(117);
    }

    public void OnClickDailyTaskBtn()
    {
        if (DisableBtn) return;

        SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-800f);
        CloseUI(UIInfo.MainRoot, () =>
        {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.QuestRoot, (flag, obj) =>
            {
                SingletonUnity<QuestRootLogic>.Instance.Reset();
            });
        });

        Platform.flurryLogEventMap(121);
    }
}
