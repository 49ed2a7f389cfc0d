/*
 * Runs the leaderboard screen on top of the shared ranking controller from GameManager. ResetPage
 * clones the first row until there is one row per ranking entry, then shows either the
 * reward-claim panel or the no-connection panel. Each second, Update redraws the countdown. While
 * connected and with no reward pending, it also advances the ranking, saves and redraws on change,
 * and opens the claim panel when a round ends. Claiming by the OK button or by a watched ad turns
 * the reward index into counts of 400 balls, 200 balls and gold. It then collects, opens a new
 * round and chains one reward screen after another.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class RankRootLogic : UIBase<RankRootLogic>
{
    /// <summary>
    /// Assigned in Reset; ResetPage, Update and the claim handlers all read it, so Reset must run
    /// first.
    /// </summary>
    FakeRankingCtl RankingCtl = null;

    public List<RankItem> ItemList;

    public UILabel PlayerRankLabel;
    public UILabel PlayerRankLabel1;
    public UILabel PlayerRankLabel2;
    public UISprite PlayerRankPic;
    public GameObject HighRankPlayerRoot;
    public GameObject LowRankPlayerRoot;
    public UIInput NameInput;
    public UILabel PlayerNameLabe;
    public UILabel PlayerScLabel;
    public UISprite PlayerRankBottomPic;

    public UIGrid RankGrid;
    public UILabel TimeLabel;


    public GameObject InfoRoot;
    public GameObject GetRoot;
    public GameObject NoInternetRoot;

    public UILabel GetTipsLabel;
    public GameObject GetRewardPicRoot;
    public UILabel Reward1Label;
    public UILabel Reward2Label;

    public UISprite Reward1Pic;
    public UISprite Reward2Pic;
    public UILabel GetQueLabel;
    public GameObject GetOkBtnRoot;
    public UIButton GetDoubleBtn;
    public GameObject GetDoubleBtnRoot;


    public List<UITweener> RankRewardTw;
    public List<UITweener> GetTw;
    public UIScrollView scView;
    public UIScrollBar scBar;
    public UIPanel pan;




    
    
    float timeCount = 0;

    public void Reset() {
        OnShowAction(false, null);
        SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-800f);
        RankingCtl = GameManager.RankingCtl;
        ResetPage();
        // Escape is ignored for the first half second after the screen opens.
        vp_Timer.In(0.5f, delegate() {
            isLockEscape = false;
        });
    }
    public void ResetPage() {
        // Rows are only ever added, never removed. For example, 20 entries and 8 rows clone 12
        // more; later, fewer entries just hide the extra rows in FlashRankList.
        int SurCount = RankingCtl.RankValList.Count - ItemList.Count;
        if (SurCount > 0) {
            for (int i = 0; i < SurCount; i++) {
                GameObject obj = Instantiate(ItemList[0].gameObject) as GameObject;
                obj.transform.parent = ItemList[0].transform.parent;
                obj.transform.localScale = Vector3.one;
                obj.transform.rotation = Quaternion.identity;
                ItemList.Add(obj.GetComponent<RankItem>());
                // Clones are named by the new list count padded to two digits, such as 09 or 10.
                obj.name = string.Format("{0:D2}", ItemList.Count);
            }
        }
        RankGrid.Reposition();

        if (RankingCtl.IsConnectServer) {
            NoInternetRoot.SetActive(false);
            // A RewardIndex other than -1 is a reward still waiting to be claimed, so the claim
            // panel comes back.
            if (RankingCtl.RewardIndex != -1) {
                ShowGetRoot();
                RankingCtl.FlashRankData(true, true);
            }
            else {
                // A true result means a round has ended and a reward was worked out. The info
                // panel is closed first so it does not cover the claim panel.
                if (RankingCtl.CountRankReward(-1)) {
                    RankingCtl.FlashRankData(true, true);
                    if (InfoRoot.activeInHierarchy) {
                        HideInfo();
                    }
                    ShowGetRoot();
                }
                else {
                    HideGetRoot();
                }
            }
        }
        else {
            NoInternetRoot.SetActive(true);
        }
        RankingCtl.FlashRankData(true, false);
        FlashRankList();

        // Closes the info panel at once, with no reverse tween.
        InfoRoot.SetActive(false);
        
        UpdateTimeLabel();
        PlayerNameLabe.gameObject.SetActive(true);
        NameInput.gameObject.SetActive(false);

        scBar.value = 0;
        scView.SetDragAmount(0.5f, 0, false);
        scView.SetDragAmount(0.5f, 0, true);

        scView.SetDragAmount(0.5f, 0, false);
        scView.SetDragAmount(0.5f, 0, true);
        RankGrid.transform.localPosition = RankGrid.transform.localPosition + Vector3.up * 0.1f;
    }
    public void ResetGetRoot() {
        string rankStr = string.Empty;
        // Indexes 0 to 2 get st, nd and rd; the rest use index plus one with th. For example,
        // index 4 gives 5th.
        if (RankingCtl.RewardIndex == 0) {
            rankStr = string.Format("1st");
        } else if (RankingCtl.RewardIndex == 1) {
            rankStr = string.Format("2nd");
        } else if (RankingCtl.RewardIndex == 2) {
            rankStr = string.Format("3rd");
        }
        else {
            rankStr = string.Format("{0}th", RankingCtl.RewardIndex+1);
        }
        GetTipsLabel.text = string.Format("You are the {0}\nin this rank activity", rankStr);
        // The preview matches the OK-button amounts: index 0 is two 400 balls and one 200 ball,
        // index 1 two 400 balls, index 2 one of each, index 3 one 400 ball, index 4 one 200 ball,
        // index 5 is 100 gold. Other indexes show no picture.
        if (RankingCtl.RewardIndex == 0) {
            GetRewardPicRoot.gameObject.SetActive(true);
            Reward1Pic.spriteName = "400";
            Reward2Pic.gameObject.SetActive(true);
            Reward2Pic.spriteName = "200";
            Reward1Label.text = "x2";
            Reward2Label.gameObject.SetActive(true);
            Reward2Label.text = "x1";
			GetQueLabel.enabled = true;
			Reward1Pic.transform.localPosition = new Vector3(-40, 0, 0);
        }
        else if (RankingCtl.RewardIndex == 1) {
            GetRewardPicRoot.gameObject.SetActive(true);
            Reward1Pic.spriteName = "400";
            Reward2Pic.gameObject.SetActive(false);
            Reward1Label.text = "x2";
            Reward2Label.gameObject.SetActive(false);
			GetQueLabel.enabled = true;
			Reward1Pic.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (RankingCtl.RewardIndex == 2) {
            GetRewardPicRoot.gameObject.SetActive(true);
            Reward1Pic.spriteName = "400";
            Reward2Pic.gameObject.SetActive(true);
            Reward2Pic.spriteName = "200";
            Reward1Label.text = "x1";
            Reward2Label.gameObject.SetActive(true);
            Reward2Label.text = "x1";
			Reward1Pic.transform.localPosition = new Vector3(-40, 0, 0);
			GetQueLabel.enabled = true;
        }
        else if (RankingCtl.RewardIndex == 3) {
            GetRewardPicRoot.gameObject.SetActive(true);
            Reward1Pic.spriteName = "400";
            Reward2Pic.gameObject.SetActive(false);
            Reward1Label.text = "x1";
            Reward2Label.gameObject.SetActive(false);
			Reward1Pic.transform.localPosition = new Vector3(0, 0, 0);
			GetQueLabel.enabled = true;
        }
        else if (RankingCtl.RewardIndex == 4) {
            GetRewardPicRoot.gameObject.SetActive(true);
            Reward1Pic.spriteName = "200";
            Reward2Pic.gameObject.SetActive(false);
            Reward1Label.text = "x1";
            Reward2Label.gameObject.SetActive(false);
			Reward1Pic.transform.localPosition = new Vector3(0, 0, 0);
			GetQueLabel.enabled = true;
        }
        else if (RankingCtl.RewardIndex == 5) {
            GetRewardPicRoot.gameObject.SetActive(true);
            Reward1Pic.spriteName = "sroce";
            Reward2Pic.gameObject.SetActive(false);
            Reward1Label.text = "x100";
            Reward2Label.gameObject.SetActive(false);
			Reward1Pic.transform.localPosition = new Vector3(0, 0, 0);
			GetQueLabel.enabled = false;
        }
        else {
            GetRewardPicRoot.gameObject.SetActive(false);
        }
        // Only indexes below 6 offer the doubling ad. It starts disabled if no ad is ready, and
        // the OK button moves left to make room.
        if (RankingCtl.RewardIndex < 6) {
            GetDoubleBtnRoot.gameObject.SetActive(true);
            if (Platform.isVideoAdsReady()) {
                GetDoubleBtn.isEnabled = true;
            } else {
                GetDoubleBtn.isEnabled = false;
            }
            GetOkBtnRoot.transform.localPosition = new Vector3(-75, 0, 0);
        }
        else {
            GetDoubleBtnRoot.gameObject.SetActive(false);
            GetOkBtnRoot.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Lets an ad that loads after the panel opened turn the doubling button on.
    /// </summary>
    public void OnVideoAdsReady() {
        GetDoubleBtn.isEnabled = true;
    }
	/// <summary>
	/// Set by the skip callback and cleared when the doubling button is pressed. A close after a
	/// skip returns early and pays nothing, so the reward stays pending.
	/// </summary>
	bool isAdsSkip = false;

    public void OnVideoAdsClosed() {
        if (isAdsSkip) {
            return;
        }
        HideGetRoot();
        int ball400num = 0;
        int ball200num = 0;
        int starnum = 0;

        
        // The ad-doubled counts are exactly twice those in OnClickGetOkBtn.
        if (RankingCtl.RewardIndex == 0) {
            ball400num = 4;
            ball200num = 2;
        }
        else if (RankingCtl.RewardIndex == 1) {
            ball400num = 4;
        }
        else if (RankingCtl.RewardIndex == 2) {
            ball400num = 2;
            ball200num = 2;
        }
        else if (RankingCtl.RewardIndex == 3) {
            ball400num = 2;
        }
        else if (RankingCtl.RewardIndex == 4) {
            ball200num = 2;
        }
        else if (RankingCtl.RewardIndex == 5) {
            starnum = 200;
        }
        else {
            // Indexes above 5 have no items, but the reward is still collected and a new round
            // opened.
            RankingCtl.GetRankReward();
            RankingCtl.OpenNewRank();
            FlashRankList();
            return;
        }

        // The reward is collected and a new round opened before any reward screen shows, so the
        // ranking state is settled first.
        RankingCtl.GetRankReward();
        RankingCtl.OpenNewRank();
        FlashRankList();

        // A shortfall of unowned 400 balls is paid as 400 gold each. For example, 4 owed with 1
        // unowned gives 3 times 400, 1200 gold, and 1 ball. An exact match leaves a shortfall of
        // zero.
        if (PlayerData.NotGetBall400List.Count <= ball400num) {
            int diffNum = ball400num - PlayerData.NotGetBall400List.Count;
            starnum += diffNum * 400;
            ball400num -= diffNum;
        }
        if (PlayerData.NotGetBall200List.Count <= ball200num) {
            int diffNum = ball200num - PlayerData.NotGetBall200List.Count;
            starnum += diffNum * 200;
            ball200num -= diffNum;
        }
        // Only the top tier with anything left starts; each reward screen's close callback opens
        // the next tier.
        if (ball400num > 0) {
            Get400Ball(ball400num, ball200num, starnum);
        }
        else if (ball200num > 0) {
            Get200Ball(ball200num, starnum);
        }
        else if (starnum > 0) {
            GetStar(starnum);
        }
        Platform.flurryLogEventMap(119);
    }
    public void OnVideoAdsSkiped() {
        isAdsSkip = true;
    }
    public void OnClickGetOkBtn() {
        Platform.flurryLogEventMap(118);
        // Logs the claimed reward index as text with event 501.
        Platform.flurryLogEventMap(501, RankingCtl.RewardIndex.ToString());
        HideGetRoot();
        int ball400num = 0;
        int ball200num = 0;
        int starnum = 0;
        if (RankingCtl.RewardIndex == 0) {
            ball400num = 2;
            ball200num = 1;
        }
        else if (RankingCtl.RewardIndex == 1) {
            ball400num = 2;
        }
        else if (RankingCtl.RewardIndex == 2) {
            ball400num = 1;
            ball200num = 1;
        }
        else if (RankingCtl.RewardIndex == 3) {
            ball400num = 1;
        }
        else if (RankingCtl.RewardIndex == 4) {
            ball200num = 1;
        }
        else if (RankingCtl.RewardIndex == 5) {
            starnum = 100;
        }
        else {
            RankingCtl.GetRankReward();
            RankingCtl.OpenNewRank();
            FlashRankList();
            return;
        }

        RankingCtl.GetRankReward();
        RankingCtl.OpenNewRank();
        FlashRankList();

        if (PlayerData.NotGetBall400List.Count <= ball400num) {
            int diffNum = ball400num - PlayerData.NotGetBall400List.Count;
            starnum += diffNum*400;
            ball400num -= diffNum;
        }
        if (PlayerData.NotGetBall200List.Count <= ball200num) {
            int diffNum = ball200num - PlayerData.NotGetBall200List.Count;
            starnum += diffNum * 200;
            ball200num -= diffNum;
        }
        if (ball400num > 0) {
            
            Get400Ball(ball400num, ball200num, starnum);
        }
        else if (ball200num > 0) {
            Get200Ball(ball200num, starnum);
        }
        else if (starnum > 0) {
            GetStar(starnum);
        }
    }
    /// <summary>
    /// The count drops before the screen shows, so the callback sees what is left. For example, a
    /// call with 2 shows one ball, then calls again with 1, then moves on to 200 balls or gold.
    /// </summary>
    public void Get400Ball(int ball400num, int ball200num, int starnum) {
        ball400num = ball400num - 1;

        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, delegate(bool isopen, object data) {
                SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, PlayerData.GetRandomBall400Id(), false, delegate() {
                    if (ball400num > 0) {
                        Get400Ball(ball400num, ball200num, starnum);
                    }
                    else if (ball200num > 0) {
                        Get200Ball(ball200num, starnum);
                    }
                    else if (starnum > 0) {
                        GetStar(starnum);
                    }
                }, true, false, 3, false);
        });
    }
    public void Get200Ball(int ball200num, int starnum) {
        ball200num = ball200num - 1;
        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, delegate(bool isopen, object data) {
            SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, PlayerData.GetRandomBall200Id(), false, delegate() {
                if (ball200num > 0) {
                    Get200Ball(ball200num, starnum);
                }
                else if (starnum > 0) {
                    GetStar(starnum);
                }
            }, true, false, 3, false);
        });
    }
    /// <summary>
    /// Last link of the chain; its close callback is null, so nothing follows.
    /// </summary>
    public void GetStar(int starnum) {
        SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, delegate(bool isopen, object data) {
            SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, starnum, false, null, true, false, 3, false);
        });
    }
    public void OnClickGetDoubleBtn() {
        isAdsSkip = false;
        Platform.showVideoAds();
    }
    public void FlashRankList() {
        // Rows past the end of the ranking are hidden. The Type 0 entry also fills the player
        // panel, with the same medal and colour rules as RankItem.
        for (int i = 0; i < ItemList.Count; i++) {
            if (i < RankingCtl.RankValList.Count) {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].Reset(RankingCtl.RankValList[i], i);
                if (RankingCtl.RankValList[i].Type == 0) {
                    PlayerRankLabel.text = (i + 1).ToString();
                    PlayerNameLabe.text = RankingCtl.RankValList[i].Name;
                    PlayerScLabel.text = string.Format("Best Score {0}", RankingCtl.RankValList[i].TargetVal);
                    if (i < 3) {
                        HighRankPlayerRoot.SetActive(true);
                        LowRankPlayerRoot.SetActive(false);
                        PlayerRankPic.spriteName = string.Format("{0}", i + 1);
                        PlayerRankLabel1.text = string.Format("{0}", i + 1);
                        if (i == 0) {
                            PlayerRankLabel2.text = "st";
                            PlayerRankBottomPic.color = new Color(1f, 176 / 255f, 22 / 255f, 1f);
                        }
                        else if (i == 1) {
                            PlayerRankLabel2.text = "nd";
                            PlayerRankBottomPic.color = new Color(126 / 255f, 157 / 255f, 181 / 255f, 1f);

                        }
                        else {
                            PlayerRankLabel2.text = "rd";
                            PlayerRankBottomPic.color = new Color(125 / 255f, 107 / 255f, 65 / 255f, 1f);
                        }
                    }
                    else {
                        HighRankPlayerRoot.SetActive(false);
                        LowRankPlayerRoot.SetActive(true);
                        PlayerRankLabel.text = string.Format("{0}", i + 1);
                        PlayerRankBottomPic.color = new Color(32 / 255f, 12 / 255f, 104 / 255f);
                    }
                }
            }
            else {
                ItemList[i].gameObject.SetActive(false);
            }
        }
    }
    void Update() {
        timeCount += Time.deltaTime;
        if (timeCount > 1f) {
            timeCount--;
            UpdateTimeLabel();
            UpdateRankList();
        }

        // The M key forces the controller to connect and rebuilds the page.
        if (Input.GetKeyUp(KeyCode.M)) {
            RankingCtl.SetConnctServer();
            ResetPage();
        }

        // Escape does nothing while locked or while a reward screen is up. Otherwise it closes the
        // info panel first, then claims the normal OK reward if the claim panel is open, and only
        // then leaves.
        if (!isLockEscape && Input.GetKeyUp(KeyCode.Escape) && !SingletonUnity<GetRewardLogic>.IsActive) {
            if (InfoRoot.activeInHierarchy) {
                OnClickCloseInfo();
            }
            else if (GetRoot.activeInHierarchy) {
                OnClickGetOkBtn();
            }
            else {
                OnClickCloseBtn();
            }
        }
    }
    /// <summary>
    /// Runs only with no pending reward and a live connection. Changes from all three steps are
    /// gathered so that saving and redraw happen once per tick.
    /// </summary>
    public void UpdateRankList() {
        if (RankingCtl.RewardIndex != -1) {
            return;
        }
        if (!RankingCtl.IsConnectServer) {
            return;
        }
        bool isChange = false;
        if (RankingCtl.StopRankTest()) {
            isChange = true;
        }
        if (RankingCtl.FlashRankData(false, false)) {
            isChange = true;
        }
        // A true result means the round is over. CountRankReward then sets RewardIndex, which
        // stops this method on later ticks until the reward is claimed.
        if (RankingCtl.PreCountRankReward()) {
            RankingCtl.CountRankReward(-1);
            isChange = true;
            if (InfoRoot.activeInHierarchy) {
                HideInfo();
            }
            ShowGetRoot();
        }
        if (isChange) {
            RankingCtl.SaveRankData();
            FlashRankList();
        }



    }
    public void ShowGetRoot() {
        GetRoot.SetActive(true);
        for (int i = 0; i < GetTw.Count; i++) {
            GetTw[i].ResetToBeginning();
            GetTw[i].PlayForward();
        }
        ResetGetRoot();
    }
    public void HideGetRoot() {
        GetRoot.SetActive(false);
    }
    public void UpdateTimeLabel() {
        // The countdown runs only while connected with no reward pending, and negative values show
        // as zero. While disconnected, every tick retries the connection and rebuilds the page
        // when it succeeds.
        if (RankingCtl.RewardIndex == -1 && RankingCtl.IsConnectServer) {
            long restTime = RankingCtl.GetCurAwardTime();
            if (restTime > 0) {
                TimeLabel.text = TimeTools.GetHourMinSecTimeStr(restTime);
            }
            else {
                TimeLabel.text = TimeTools.GetHourMinSecTimeStr(0);
            }
        }
        else {
            TimeLabel.text = TimeTools.GetHourMinSecTimeStr(0);
            if (!RankingCtl.IsConnectServer) {
                if (RankingCtl.CheckConnectServer()) {
                    ResetPage();
                }
            }
        }
    }

    
    public void OnClickInfoBtn() {
        ShowInfo();
    }
    public void OnClickCloseInfo() {
        HideInfo();
    }
    public void ShowInfo() {
        // Cancels a pending delayed hide, so a quick reopen is not closed by the old timer.
        mHideInfoTimer.Cancel();
        InfoRoot.SetActive(true);
        for (int i = 0; i < RankRewardTw.Count; i++) {
            RankRewardTw[i].ResetToBeginning();
            RankRewardTw[i].PlayForward();
        }
    }
    public void HideInfo() {
        for (int i = 0; i < RankRewardTw.Count; i++) {
            // Each tween jumps to its end and then plays back. The panel is turned off 0.3 seconds
            // later through mHideInfoTimer, which ShowInfo can cancel.
            RankRewardTw[i].Sample(1f, true);
            RankRewardTw[i].PlayReverse();
        }
        vp_Timer.In(0.3f, delegate() {
            InfoRoot.SetActive(false);
        }, mHideInfoTimer);
    }
    vp_Timer.Handle mHideInfoTimer = new vp_Timer.Handle();
    public void OnClickCloseBtn() {
        CloseUI(UIInfo.RankRoot, delegate () {
            SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.MainRoot, delegate (bool isOpen, object data) {
                SingletonUnity<MainRootLogic>.Instance.Reset();
                SingletonUnity<MainRootLogic>.Instance.ShowBeginAnima();
            });
        });
    }
    public void OnClickChangeNameBtn() {
        // The input starts from the current name, and the label is hidden while editing.
        NameInput.value = PlayerNameLabe.text;
        NameInput.gameObject.SetActive(true);
        PlayerNameLabe.gameObject.SetActive(false);
        NameInput.isSelected = true;
    }
    public void OnSubmitName() {
        if (!string.IsNullOrEmpty(NameInput.value)) {
            char[] nameChar = NameInput.value.ToCharArray();
            for (int i = 0; i < nameChar.Length; i++) {
                // Only ASCII digits and letters pass. Everything up to '/', from ':' to '@', from
                // '[' to '`', and from '{' up is rejected. For example, Ann_1 fails on the
                // underscore, and any space or non-ASCII character fails too.
                if (nameChar[i] >= '{' || nameChar[i] <= '/' || (nameChar[i] >= ':' && nameChar[i] <= '@') || (nameChar[i] >= '[' && nameChar[i] <= '`')) {
                    SingletonUnity<TipRootLogic>.Instance.ShowTip("Name Is Invalid!");
                    return;
                }
            }

            PlayerNameLabe.text = NameInput.value;
            NameInput.gameObject.SetActive(false);
            PlayerNameLabe.gameObject.SetActive(true);
            // The new name goes to the ranking controller, and the list is redrawn from its data.
            GameManager.RankingCtl.PlayerName = PlayerNameLabe.text;
            FlashRankList();
        }
        else {
            SingletonUnity<TipRootLogic>.Instance.ShowTip("Name Is Invalid!");
        }
    }
}
