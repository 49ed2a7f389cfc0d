/*
 * Shows a reward popup for gold or for a ball or block item, with counters that Update animates
 * over about a second. Reset handles earned rewards. It credits gold or builds a preview item and
 * records it, then picks the buttons: an ad button with a multiplier when doubling is allowed,
 * otherwise OK. ResetBuy handles purchase offers. It sets a price tier from the item id and shows
 * a buy button, or a free ad button if gold is short. The ad callbacks, OnClickBuyBtn and
 * OnClickOkBtn work from shared state (mCurVal, mCurType, mIsBuyType, onClose, RestartGame) that
 * Reset and ResetBuy leave behind.
 */
using UnityEngine;

public class GetRewardLogic : UIBase<GetRewardLogic>
{
    public UILabel GoldLabel;

    public UILabel AdsTipLabel;
    public UILabel NoAdsTipLabel;

    public UILabel GetGoldLabel;
    public GameObject GetGoldRoot;

    public GameObject GetObjRoot;
    public UILabel GetObjLabel;

    public UILabel TopTipLabel;

    public Transform BallRoot;
    public Transform BlockRoot;

    public GameObject OkBtnRoot;
    public GameObject AdsBtnRoot;
    public GameObject HasAdsBtn;
    public GameObject NoAdsBtn;

    public GameObject BuyBtnRoot;
    public UILabel BuyLabel;

    readonly System.Text.StringBuilder sb = new System.Text.StringBuilder(32);

    /// <summary>
    /// A gold amount for GOLD rewards, otherwise a shop item id. Price tiers and ad re-rolls branch
    /// on its range.
    /// </summary>
    private int mCurVal = 0;
    private SHOP_TYPE mCurType;
    private int mValCount = 0;
    /// <summary>
    /// Seconds since the popup was set up, used as the lerp factor for the counters. Starting at -1
    /// holds the bonus counter at its first value for a second, because Lerp clamps negative
    /// factors to 0.
    /// </summary>
    private float mTimeCount = 0;
    /// <summary>
    /// Once true, Update stops touching the labels.
    /// </summary>
    private bool isFinish = false;
    private ShopData curShopData = null;
    private GameObject curItemObj = null;
    /// <summary>
    /// Passed into every Reset call made from the ad and buy paths, so the caller's close callback
    /// survives those calls.
    /// </summary>
    private GameDefine.NoParamFunc onClose = null;
    /// <summary>
    /// Picks the purchase-offer path over the earned-reward path for the thanks button, ad logging
    /// and ad re-rolls.
    /// </summary>
    private bool mIsBuyType = false;

    private Vector3 preCamPos;
    private bool preBloomFlag;

    public TweenAlpha doubleTwAlpha;
    public TweenPosition doubleTwPos;
    public TweenAlpha doubleLabel;

    public TweenAlpha okTw;
    public TweenAlpha buyTw;

    public UILabel ButtonOkLabel;

    /// <summary>
    /// When true, closing through OK logs event 102 and clears NewRecordFlag.
    /// </summary>
    private bool RestartGame = false;
    /// <summary>
    /// Applied when a rewarded ad closes on a gold reward. For example, 50 gold at rate 4 re-enters
    /// Reset with 200.
    /// </summary>
    private int goldRate = 1;

    /// <summary>
    /// GetLabelTipCount turns on the score-bonus counter in Update, which runs from preAdditionVal
    /// up to curAdditionVal.
    /// </summary>
    private bool GetLabelTipCount = false;
    private int preAdditionVal = 0;
    private int curAdditionVal = 0;

    public void Reset(SHOP_TYPE type, int val, bool canDouble, GameDefine.NoParamFunc close = null, bool checkScreen = true, bool restartGame = false, int rewardType = 3, bool fakeAddGold = false)
    {
        GetLabelTipCount = false;
        SingletonUnity<MainRootLogic>.Instance.CloseAnima();

        RestartGame = restartGame;
        sb.Length = 0;
        GoldLabel.text = sb.AppendFormat("{0}", PlayerData.Gold).ToString();

        mCurVal = val;
        mCurType = type;
        mTimeCount = 0;
        isFinish = false;

        if (type == SHOP_TYPE.GOLD)
        {
            GetGoldRoot.SetActive(true);
            GetObjRoot.SetActive(false);
            GetGoldLabel.text = val.ToString();
            // With fakeAddGold the amount is shown but not credited. Update's counter still rolls
            // from Gold - val up to Gold.
            if (fakeAddGold == false)
            {
                PlayerData.Gold += val;
                MoneyTools.UpdateGold();
            }
            SoundManager.Instance.PlaySoundEffect(203);

            if (canDouble == true)
            {
                // Random.Range with int bounds returns 0 to 3, so the X10 offer comes up one time
                // in four and X4 otherwise. Without doubling the rate stays 1.
                if(Random.Range(0, 4) < 1)
                {
                    goldRate = 10;
                    AdsTipLabel.fontSize = 50;
                    NoAdsTipLabel.fontSize = 50;
                    AdsTipLabel.text = "X10";
                    NoAdsTipLabel.text = "X10";
                }
                else
                {
                    goldRate = 4;
                    AdsTipLabel.fontSize = 50;
                    NoAdsTipLabel.fontSize = 50;
                    AdsTipLabel.text = "X4";
                    NoAdsTipLabel.text = "X4";
                }
            }
            else
            {
                goldRate = 1;
                AdsTipLabel.fontSize = 30;
                NoAdsTipLabel.fontSize = 30;
                AdsTipLabel.text = "DOUBLE";
                NoAdsTipLabel.text = "DOUBLE";
            }

            GetObjLabel.text = string.Empty;
            ButtonOkLabel.text = "OK";
        }
        else
        {
            AdsTipLabel.fontSize = 30;
            NoAdsTipLabel.fontSize = 30;
            AdsTipLabel.text = "ONE MORE";
            NoAdsTipLabel.text = "ONE MORE";
            SoundManager.Instance.PlaySoundEffect(204);
            GetObjRoot.SetActive(true);
            GetGoldRoot.SetActive(false);
            ButtonOkLabel.text = "USE";

            // Reset can run again over an open popup, from the ad or buy paths, so the old preview
            // is removed before a new one is built.
            if (curItemObj != null)
            {
                Object.Destroy(curItemObj);
                curItemObj = null;
            }

            curShopData = DataManager.GetShopDataById(val);
            // Recorded with false here. OnClickOkBtn records the same id again with true when the
            // player confirms.
            PlayerData.SetGetItem(curShopData.ID, false);

            if (type == SHOP_TYPE.BALL)
            {
                curItemObj = ResourcesManager.LoadAndInstantiate(string.Format("Balls/{0}", curShopData.ObjName)) as GameObject;
                curItemObj.transform.parent = BallRoot;
                curItemObj.transform.localPosition = Vector3.zero;
                curItemObj.transform.localScale = Vector3.one;

                var mat = curItemObj.GetComponent<MeshRenderer>().sharedMaterial;
                var c = mat.GetColor("_Color");
                // Writes alpha 1 to the shared material itself, so every renderer that uses this
                // material gets the change.
                mat.color = new Color(c.r, c.g, c.b, 1);

                // Two specific ids get preview tweaks. One has its first two child particle
                // systems slowed and shrunk. The other is scaled to 0.66.
                if (curShopData.ID == 2007)
                {
                    ParticleSystem ps = curItemObj.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
                    ps.startSpeed = 0.2f;
                    ps.startSize = 0.3f;
                    ps = curItemObj.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>();
                    ps.startSpeed = 0.2f;
                    ps.startSize = 0.3f;                     
                }
                else if (curShopData.ID == 2001)
                {
                    curItemObj.transform.localScale = Vector3.one * 0.66f;
                }
            }
            else if (type == SHOP_TYPE.BLOCK)
            {
                curItemObj = ResourcesManager.LoadAndInstantiate(string.Format("ShowBlocks/{0}", curShopData.ObjName)) as GameObject;
                curItemObj.transform.parent = BlockRoot;
                curItemObj.transform.localPosition = Vector3.zero;
                curItemObj.transform.localScale = Vector3.one;

                // Block previews are turned 20 degrees. The first child of the first child is
                // rescaled and rotated for the display.
                curItemObj.transform.localEulerAngles = new Vector3(0, 20, 0);
                var light = curItemObj.transform.GetChild(0).GetChild(0);
                light.localScale = new Vector3(80f, 20f, 25f);
                light.localEulerAngles = new Vector3(-15f, 17f, 10f);
            }

            NGUITools.SetLayer(curItemObj, 16);
        }

        // rewardType 0 titles the popup with the level just finished (CurLevel - 1), and 1 is a
        // task reward. Any other value is titled by type. The ball and block branches start the
        // bonus counter 5 points below the current skin addition. For example, an addition of 0.25
        // counts from 20% to 25%.
        if(rewardType == 0)
        {
            TopTipLabel.text = string.Format("LEVEL {0} REWARD!", PlayerData.CurLevel - 1);
            if (type == SHOP_TYPE.BALL)
            {
                GetLabelTipCount = true;
                curAdditionVal = Mathf.FloorToInt(PlayerData.GetSkinAddition() * 100);
                preAdditionVal = curAdditionVal - 5;
                GetObjLabel.text = string.Format("SCORE BONUS: {0}%", preAdditionVal);
                mTimeCount = -1f;
            }
            else if (type == SHOP_TYPE.BLOCK)
            {
                GetLabelTipCount = true;
                curAdditionVal = Mathf.FloorToInt(PlayerData.GetSkinAddition() * 100);
                preAdditionVal = curAdditionVal - 5;
                GetObjLabel.text = string.Format("SCORE BONUS: {0}%", preAdditionVal);
                mTimeCount = -1f;
            }
        }
        else if (rewardType == 1)
        {
            TopTipLabel.text = string.Format("TASK REWARD!");
        }
        else if (type == SHOP_TYPE.BALL)
        {
            TopTipLabel.text = "NEW BALL!";
            GetLabelTipCount = true;
            curAdditionVal = Mathf.FloorToInt(PlayerData.GetSkinAddition() * 100);
            preAdditionVal = curAdditionVal - 5;
            GetObjLabel.text = string.Format("SCORE BONUS: {0}%", preAdditionVal);
            mTimeCount = -1f;
        }
        else if (type == SHOP_TYPE.BLOCK)
        {
            TopTipLabel.text = "NEW BLOCK!";
            GetLabelTipCount = true;
            curAdditionVal = Mathf.FloorToInt(PlayerData.GetSkinAddition() * 100);
            preAdditionVal = curAdditionVal - 5;
            GetObjLabel.text = string.Format("SCORE BONUS: {0}%", preAdditionVal);
            mTimeCount = -1f;
        }
        else
        {
            TopTipLabel.text = "GOLD REWARD!";
            GetObjLabel.text = string.Empty;
        }

        // The gold group's parent sits higher only when doubling is allowed and rewardType isn't
        // 3.
        if(canDouble && rewardType != 3)
        {
            GetGoldLabel.transform.parent.localPosition = new Vector3(-37.53f, -97.89f, 0);
        }
        else
        {
            GetGoldLabel.transform.parent.localPosition = new Vector3(-37.53f, -122f, 0);
        }

        // With doubling, only the ad button shows, as its ready or not-ready variant. Without it,
        // only OK shows, and it fades in.
        if (canDouble == true)
        {
            AdsBtnRoot.SetActive(true);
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

            OkBtnRoot.SetActive(false);
            BuyBtnRoot.SetActive(false);
        }
        else
        {
            AdsBtnRoot.SetActive(false);
            OkBtnRoot.SetActive(true);
            BuyBtnRoot.SetActive(false);

            okTw.ResetToBeginning();
            okTw.PlayForward();
        }

        onClose = close;
        mIsBuyType = false;

        OnShowAction(false);
    }

    /// <summary>
    /// A purchase offer. It has no ad multiplier and no level or task titles.
    /// </summary>
    public void ResetBuy(SHOP_TYPE type, int val, bool canDouble, GameDefine.NoParamFunc close = null)
    {
        GetLabelTipCount = false;
        mIsBuyType = true;
        OkBtnRoot.SetActive(false);

        sb.Length = 0;
        GoldLabel.text = sb.AppendFormat("{0}", PlayerData.Gold).ToString();

        mCurVal = val;
        mCurType = type;
        mTimeCount = 0;
        isFinish = false;

        if (type == SHOP_TYPE.GOLD)
        {
            GetGoldRoot.SetActive(true);
            GetObjRoot.SetActive(false);
            GetGoldLabel.text = val.ToString();
            // Gold offers credit the amount at once and show only the buy button.
            PlayerData.Gold += val;

            AdsBtnRoot.SetActive(false);
            BuyBtnRoot.SetActive(true);
        }
        else
        {
            AdsTipLabel.fontSize = 30;
            NoAdsTipLabel.fontSize = 30;
            AdsTipLabel.text = "FREE";
            NoAdsTipLabel.text = "FREE";
            GetObjRoot.SetActive(true);
            GetGoldRoot.SetActive(false);

            curShopData = DataManager.GetShopDataById(val);

            if (type == SHOP_TYPE.BALL)
            {
                GetObjLabel.text = "GET BALL!";
                TopTipLabel.text = "GET BALL!";

                curItemObj = ResourcesManager.LoadAndInstantiate(string.Format("Balls/{0}", curShopData.ObjName)) as GameObject;
                curItemObj.transform.parent = BallRoot;
                curItemObj.transform.localPosition = Vector3.zero;
                curItemObj.transform.localScale = Vector3.one;

                var mat = curItemObj.GetComponent<MeshRenderer>().sharedMaterial;
                var c = mat.GetColor("_Color");
                mat.color = new Color(c.r, c.g, c.b, 1);
            }
            else if (type == SHOP_TYPE.BLOCK)
            {
                GetObjLabel.text = "GET BLOCK!";
                TopTipLabel.text = "GET BLOCK!";

                curItemObj = ResourcesManager.LoadAndInstantiate(string.Format("ShowBlocks/{0}", curShopData.ObjName)) as GameObject;
                curItemObj.transform.parent = BlockRoot;
                curItemObj.transform.localPosition = Vector3.zero;
                curItemObj.transform.localScale = Vector3.one;

                curItemObj.transform.localEulerAngles = new Vector3(0, 20, 0);
                var light = curItemObj.transform.GetChild(0).GetChild(0);
                light.localScale = new Vector3(80f, 20f, 25f);
                light.localEulerAngles = new Vector3(-15f, 17f, 10f);
            }

            NGUITools.SetLayer(curItemObj, 16);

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

            // The price depends on the id range: under 500 costs 400, under 1000 costs 200, under
            // 1500 costs 400, and anything else costs 200. If gold is below the price, a FREE ad
            // button replaces the buy button. For example, id 1200 with 350 gold shows the ad
            // button.
            if(mCurVal < 500)
            {
                BuyLabel.text = "400";
                if(PlayerData.Gold < 400)
                {
                    AdsBtnRoot.SetActive(true);
                    BuyBtnRoot.SetActive(false);
                    AdsTipLabel.fontSize = 30;
                    NoAdsTipLabel.fontSize = 30;
                    AdsTipLabel.text = "FREE";
                    NoAdsTipLabel.text = "FREE";
                }
                else
                {
                    AdsBtnRoot.SetActive(false);
                    BuyBtnRoot.SetActive(true);
                }
            }
            else if (mCurVal < 1000)
            {
                BuyLabel.text = "200";
                if (PlayerData.Gold < 200)
                {
                    AdsBtnRoot.SetActive(true);
                    BuyBtnRoot.SetActive(false);
                    AdsTipLabel.fontSize = 30;
                    NoAdsTipLabel.fontSize = 30;
                    AdsTipLabel.text = "FREE";
                    NoAdsTipLabel.text = "FREE";
                }
                else
                {
                    AdsBtnRoot.SetActive(false);
                    BuyBtnRoot.SetActive(true);
                }
            }
            else if (mCurVal < 1500)
            {
                BuyLabel.text = "400";
                if (PlayerData.Gold < 400)
                {
                    AdsBtnRoot.SetActive(true);
                    BuyBtnRoot.SetActive(false);
                    AdsTipLabel.fontSize = 30;
                    NoAdsTipLabel.fontSize = 30;
                    AdsTipLabel.text = "FREE";
                    NoAdsTipLabel.text = "FREE";
                }
                else
                {
                    AdsBtnRoot.SetActive(false);
                    BuyBtnRoot.SetActive(true);
                }
            }
            else
            {
                BuyLabel.text = "200";
                if (PlayerData.Gold < 200)
                {
                    AdsBtnRoot.SetActive(true);
                    BuyBtnRoot.SetActive(false);
                    AdsTipLabel.fontSize = 30;
                    NoAdsTipLabel.fontSize = 30;
                    AdsTipLabel.text = "FREE";
                    NoAdsTipLabel.text = "FREE";
                }
                else
                {
                    AdsBtnRoot.SetActive(false);
                    BuyBtnRoot.SetActive(true);
                }
            }
        }

        // activeInHierarchy also needs active parents. The buy tween plays only when the buy
        // button is visible and the ad button isn't.
        if (!AdsBtnRoot.activeInHierarchy && BuyBtnRoot.activeInHierarchy)
        {
            buyTw.ResetToBeginning();
            buyTw.PlayForward();
        }

        onClose = close;
        OnShowAction(false);
    }

    /// <summary>
    /// Switches to the ready button only when the not-ready one is showing, so hidden ad roots are
    /// left alone.
    /// </summary>
    public void OnVideoAdsReady()
    {
        if (NoAdsBtn.activeInHierarchy)
        {
            HasAdsBtn.SetActive(true);
            NoAdsBtn.SetActive(false);
        }
    }

    private void Update()
    {
        if (!isFinish)
        {
            mTimeCount += Time.deltaTime;

            // Gold counts up from Gold - mCurVal to Gold, rounded up. For example, with Gold 300,
            // mCurVal 100 and 0.5 s gone, it shows 250. After one second it sets the exact final
            // value and stops.
            if (mCurType == SHOP_TYPE.GOLD)
            {
                if (mTimeCount < 1)
                {
                    sb.Length = 0;
                    GoldLabel.text = sb.AppendFormat("{0}", Mathf.CeilToInt(Mathf.Lerp(PlayerData.Gold - mCurVal, PlayerData.Gold, mTimeCount))).ToString();
                }
                else
                {
                    isFinish = true;
                    sb.Length = 0;
                    GoldLabel.text = sb.AppendFormat("{0}", PlayerData.Gold).ToString();
                }
            }
            else
            {
                if(GetLabelTipCount)
                {
                    if (mTimeCount < 1)
                    {
                        sb.Length = 0;
                        // Rounded down. With pre 20, cur 25 and a factor of 0.5, it shows 22%.
                        GetObjLabel.text = sb.AppendFormat("SCORE BONUS: {0}%", Mathf.FloorToInt(Mathf.Lerp(preAdditionVal, curAdditionVal, mTimeCount))).ToString();
                    }
                    else
                    {
                        sb.Length = 0;
                        isFinish = true;
                        GetObjLabel.text = sb.AppendFormat("SCORE BONUS: {0}%", Mathf.FloorToInt(curAdditionVal)).ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Confirms the item, saves PlayerPrefs so the record persists, then closes. onClose and the
    /// restart handling run in the close callback.
    /// </summary>
    public void OnClickOkBtn()
    {
        if (curItemObj != null)
        {
            Object.Destroy(curItemObj);
            curItemObj = null;
        }

        if (curShopData != null)
        {
            PlayerData.SetGetItem(curShopData.ID, true);
            curShopData = null;
        }

        PlayerPrefs.Save();

        CloseUI(UIInfo.GetRewardRoot, delegate
        {
            if (onClose != null)
            {
                onClose();
            }

            if (RestartGame)
            {
                Platform.flurryLogEventMap(102);
                PlayerData.NewRecordFlag = false;
            }
        });
    }

    public void OnClickAdsBtn()
    {
        // Clears any earlier skip so it can't cancel the reward for this ad.
        isSkiped = false;
        Platform.showVideoAds();

        // Earned rewards log 113. Purchase offers log 114 or 115 by item type.
        if (!mIsBuyType)
        {
            Platform.flurryLogEventMap(113);
        }
        else if (mCurType == SHOP_TYPE.BALL)
        {
            Platform.flurryLogEventMap(114);
        }
        else if (mCurType == SHOP_TYPE.BLOCK)
        {
            Platform.flurryLogEventMap(115);
        }
    }

    /// <summary>
    /// Declining goes to OK for earned rewards, so the item is still confirmed. Purchase offers go
    /// to the buy-decline path.
    /// </summary>
    public void OnClickThanksBtn()
    {
        if (!mIsBuyType)
            OnClickOkBtn();
        else
            OnClickBuyThanksBtn();
    }

    private bool isSkiped = false;

    public void OnVideoAdsClosed()
    {
        // A skip just before this close uses up the flag and grants nothing.
        if(isSkiped == true)
        {
            isSkiped = false;
            return;
        }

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

        // Gold grants the multiplied amount with doubling off, so the ad offer isn't shown again.
        if (mCurType == SHOP_TYPE.GOLD)
            Reset(mCurType, mCurVal * goldRate, false, onClose, false, RestartGame);
        else if (mCurType == SHOP_TYPE.BALL)
        {
            // Earned ball rewards re-roll a random id from the 400 or 200 pool, depending on the
            // current id's tier. Purchase offers keep the offered id. An id of -1 means the pool
            // gave nothing, so matching gold is granted instead.
            if (mCurVal < 500)
            {
                if (mIsBuyType == false)
                {
                    mCurVal = PlayerData.GetRandomBall400Id();
                }

                if (mCurVal != -1)
                {
                    Reset(mCurType, mCurVal, false, onClose, false, mIsBuyType);
                }
                else
                {
                    Reset(SHOP_TYPE.GOLD, 400, false, onClose, false);
                }
            }
            else
            {
                if (mIsBuyType == false)
                {
                    mCurVal = PlayerData.GetRandomBall200Id();
                }

                if (mCurVal != -1)
                {
                    Reset(mCurType, mCurVal, false, onClose, false, mIsBuyType);
                }
                else
                {
                    Reset(SHOP_TYPE.GOLD, 200, false, onClose, false);
                }
            }
        }
        else if (mCurType == SHOP_TYPE.BLOCK)
        {
            // Blocks split their tiers at 1500 instead of 500, otherwise the same as balls.
            if (mCurVal < 1500)
            {
                if (mIsBuyType == false)
                {
                    mCurVal = PlayerData.GetRandomBlock400Id();
                }

                if (mCurVal != -1)
                {
                    Reset(mCurType, mCurVal, false, onClose, false, mIsBuyType);
                }
                else
                {
                    Reset(SHOP_TYPE.GOLD, 400, false, onClose, false);
                }
            }
            else
            {
                if (mIsBuyType == false)
                {
                    mCurVal = PlayerData.GetRandomBlock200Id();
                }

                if (mCurVal != -1)
                {
                    Reset(mCurType, mCurVal, false, onClose, false, mIsBuyType);
                }
                else
                {
                    Reset(SHOP_TYPE.GOLD, 200, false, onClose, false);
                }
            }
        }
    }

    public void OnVideoAdsSkipped()
    {
        // Makes the next OnVideoAdsClosed return without a reward. The button is refreshed here
        // because that close won't do it.
        isSkiped = true;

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

    public void OnClickBuyBtn()
    {
        // Checks the same price tiers as ResetBuy. If gold is short it returns with nothing
        // changed.
        if(mCurVal < 500)
        {
            if (PlayerData.Gold < 400)
                return;
            else
                PlayerData.Gold -= 400;
        }
        else if(mCurVal < 1000)
        {
            if (PlayerData.Gold < 200)
                return;
            else
                PlayerData.Gold -= 200;
        }
        else if(mCurVal < 1500)
        {
            if (PlayerData.Gold < 400)
                return;
            else
                PlayerData.Gold -= 400;
        }
        else
        {
            if (PlayerData.Gold < 200)
                return;
            else
                PlayerData.Gold -= 200;
        }

        if (curItemObj != null)
        {
            Object.Destroy(curItemObj);
            curItemObj = null;
        }

        // Shows the bought item as a normal reward. Reset sets mIsBuyType back to false and passes
        // restartGame true, so OK confirms the item and runs the restart handling.
        Reset(mCurType, mCurVal, false, onClose, false, true);

        if (SingletonUnity<MainRootLogic>.IsActive)
        {
            SingletonUnity<MainRootLogic>.Instance.UpdateGold();
        }
    }

    /// <summary>
    /// Drops curShopData before closing, so the offered item is never confirmed with true.
    /// </summary>
    public void OnClickBuyThanksBtn()
    {
        if (curItemObj != null)
        {
            Object.Destroy(curItemObj);
            curItemObj = null;
        }
        curShopData = null;

        CloseUI(UIInfo.GetRewardRoot, delegate
        {
            if (onClose != null)
            {
                onClose();
            }
        });
    }
}
