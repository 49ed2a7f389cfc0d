/*
 * Drives the daily bonus screen. Reset reads the claimable day and the already-claimed count from
 * Platform and paints each DailyItem and button from them. There are two ways to claim.
 * OnClickCurDayBtn grants the plain reward. OnClickAdsBtn starts a video ad; unless
 * OnVideoAdsSkipped fires first, OnVideoAdsClosed then grants a doubled reward, which is twice the
 * gold or two item rewards shown one after another. Every reward path ends by closing DailyRoot,
 * moving the camera in and opening MainRoot.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class DailyRootLogic : UIBase<DailyRootLogic>{

	public UILabel GoldLabel;
	public List<DailyItem> ItemList;
	public GameObject AdsBtnRoot;
	public GameObject NoAdsBtnRoot;
	public GameObject OkBtnRoot;
	/// <summary>
	/// Already-claimed count reduced modulo 7 (a raw 9 becomes 2). It is only used when nothing can
	/// be claimed today.
	/// </summary>
	int alreadyGetDay;
	/// <summary>
	/// Index of today's claimable day. A negative value means there is nothing to claim, which
	/// drives Reset's second branch and blocks both click handlers.
	/// </summary>
	int bonusDayCount;
	bool preBloomFlag = false;
	/// <summary>
	/// Set by OnVideoAdsSkipped and cleared by OnClickAdsBtn just before the ad starts.
	/// OnVideoAdsClosed returns early while it is set, so a skipped ad grants nothing.
	/// </summary>
	bool isSkiped = false;
	public void Reset(){
		bool isOK = false;
		// A server time of zero or less only shows a "No Internet!" tip. The rest of Reset still
		// runs with whatever Platform returns.
		if (Platform.featchServerTime () > 0) {
			isOK = true;
		} else {
			isOK = false;
			if(TipRootLogic.Exists){
				TipRootLogic.Instance.ShowTip ("No Internet!");
			}
		}
		CamMoveEffect.Instance.ForceSetOut(-800);
		OnShowAction (false, null);
		GoldLabel.text = string.Format("{0}", PlayerData.Gold);
		bonusDayCount = Platform.getBonusDayCount ();
		alreadyGetDay = Platform.getBonusAlreadyGet ()%7;
		if(bonusDayCount >= 0){
			for (int i = 0; i < ItemList.Count; i++)  {
				// Example: with bonusDayCount 3, items 0–2 are finished, item 3 is marked as today
				// and items 4 and up stay normal.
				if (i < bonusDayCount) {
					ItemList[i].SetFinish();
				} else if (i == bonusDayCount) {
					ItemList[i].SetCurDay();
				} else {
					ItemList[i].SetNormal();
				}
				BonusData bd = DataManager.GetBonusDataById(i);
				// For item rewards (non-zero Type), Reset gets -1 if the player already owns item
				// bd.Val and 1 otherwise. Gold rewards (Type 0) pass the amount itself.
				if(bd.Type != 0){
					if (PlayerData.IsHaveItem (bd.Val)) {
						ItemList [i].Reset (-1);
					} else {
						ItemList [i].Reset (1);
					}
				}else{
					ItemList[i].Reset(bd.Val);
				}

			}
			// The ad button is offered only while a video is ready. OnVideoAdsReady can swap the
			// buttons later if one becomes ready.
			if(Platform.isVideoAdsReady()){
				AdsBtnRoot.SetActive(true);
				NoAdsBtnRoot.SetActive(false);
			}else{
				AdsBtnRoot.SetActive(false);
				NoAdsBtnRoot.SetActive(true);
			}
			OkBtnRoot.SetActive (false);
		}else{
			// Nothing to claim: days before alreadyGetDay are finished and that day shows as
			// already collected. Only the OK button is shown.
			for (int i = 0; i < ItemList.Count; i++)  {
				if (i < alreadyGetDay) {
					ItemList[i].SetFinish();
				} else if (i == alreadyGetDay) {
					ItemList[i].SetCurDayFinish();
				} else {
					ItemList[i].SetNormal();
				}
				BonusData bd = DataManager.GetBonusDataById(i);
				if(bd.Type != 0){
					if (PlayerData.IsHaveItem (bd.Val)) {
						ItemList [i].Reset (-1);
					} else {
						ItemList [i].Reset (1);
					}
				}else{
					ItemList[i].Reset(bd.Val);
				}

			}
			AdsBtnRoot.SetActive(false);
			NoAdsBtnRoot.SetActive(false);
			OkBtnRoot.SetActive(true);
		}

	}

	/// <summary>
	/// Grants today's reward without an ad. The reward is picked inside the GetRewardRoot callback,
	/// using the captured bd.
	/// </summary>
	public void OnClickCurDayBtn(){
		if(bonusDayCount >= 0){
			Platform.flurryLogEventMap (201, bonusDayCount.ToString ());
			BonusData bd = DataManager.GetBonusDataById(bonusDayCount);
			ClosePage ();
			UIManager.Instance.ShowUI (UIInfo.GetRewardRoot, (bool isExit, object param) => {
				if(bd.Type == 0){
					GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, bd.Val, false, () => {
						UIManager.Instance.CloseUI(UIInfo.DailyRoot);
						CamMoveEffect.Instance.SetCamIn ();
						UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
							MainRootLogic.Instance.Reset ();
							MainRootLogic.Instance.ShowBeginAnima ();
						});
					}, true);
				}else if(bd.Type == 1){
					// A Type 1 reward gives a random ball. If GetRandomBall400Id returns -1, it
					// gives 400 gold instead.
					int ballId = PlayerData.GetRandomBall400Id();
					if(ballId != -1){
						GetRewardLogic.Instance.Reset (SHOP_TYPE.BALL, ballId, false, () => {
							UIManager.Instance.CloseUI(UIInfo.DailyRoot);
							CamMoveEffect.Instance.SetCamIn ();
							UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
								MainRootLogic.Instance.Reset ();
								MainRootLogic.Instance.ShowBeginAnima ();
							});
						}, true);
					}else{
						GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
							UIManager.Instance.CloseUI(UIInfo.DailyRoot);
							CamMoveEffect.Instance.SetCamIn ();
							UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
								MainRootLogic.Instance.Reset ();
								MainRootLogic.Instance.ShowBeginAnima ();
							});
						}, true);
					}
				}else if(bd.Type == 2){
					// For Type 2, Val selects the item kind: below 2500 means a ball, anything
					// else a block (2600 gives BLOCK). If that item is already owned, a random one
					// of the same kind is given, falling back to 400 gold on -1.
					SHOP_TYPE addType = SHOP_TYPE.BALL;
					if(bd.Val < 2500){
						addType = SHOP_TYPE.BALL;
					}else{
						addType = SHOP_TYPE.BLOCK;
					}
					if(!PlayerData.IsHaveItem(bd.Val)){
						GetRewardLogic.Instance.Reset (addType, bd.Val, false, () => {
							UIManager.Instance.CloseUI(UIInfo.DailyRoot);
							CamMoveEffect.Instance.SetCamIn ();
							UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
								MainRootLogic.Instance.Reset ();
								MainRootLogic.Instance.ShowBeginAnima ();
							});
						}, true);
					}else{
						int randomId = 0;
						if(addType == SHOP_TYPE.BALL){
							randomId = PlayerData.GetRandomBall400Id();
						}else{
							randomId = PlayerData.GetRandomBlock400Id();
						}
						if(randomId != -1){
							GetRewardLogic.Instance.Reset (addType, randomId, false, () => {
								UIManager.Instance.CloseUI(UIInfo.DailyRoot);
								CamMoveEffect.Instance.SetCamIn ();
								UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
									MainRootLogic.Instance.Reset ();
									MainRootLogic.Instance.ShowBeginAnima ();
								});
							}, true);
						}else{
							GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
								UIManager.Instance.CloseUI(UIInfo.DailyRoot);
								CamMoveEffect.Instance.SetCamIn ();
								UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
									MainRootLogic.Instance.Reset ();
									MainRootLogic.Instance.ShowBeginAnima ();
								});
							}, true);
						}
					}

				}
			});
			// Records the claim right after ShowUI is requested, not inside its callback.
			Platform.setBonusDay ();
		}
	}

	/// <summary>
	/// Only starts the ad. The reward itself is granted in OnVideoAdsClosed.
	/// </summary>
	public void OnClickAdsBtn(){
		if(bonusDayCount >= 0){
			isSkiped = false;
			Platform.showVideoAds ();
		}
	}

	/// <summary>
	/// Grants the doubled reward for bonusDayCount. Unlike the click handlers, this method does not
	/// check bonusDayCount itself.
	/// </summary>
	public void OnVideoAdsClosed(){
		if(isSkiped){
			return;
		}
		BonusData bd = DataManager.GetBonusDataById(bonusDayCount);
		// Refreshes the ad buttons for the next time the page is shown.
		if(Platform.isVideoAdsReady()){
			AdsBtnRoot.SetActive(true);
			NoAdsBtnRoot.SetActive(false);
		}else{
			AdsBtnRoot.SetActive(false);
			NoAdsBtnRoot.SetActive(true);
		}
		ClosePage ();
		UIManager.Instance.ShowUI (UIInfo.GetRewardRoot, (bool isExit, object param) => {
			if(bd.Type == 0){
				// Gold is doubled, so a Val of 100 grants 200.
				GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, bd.Val * 2, false, () => {
					UIManager.Instance.CloseUI(UIInfo.DailyRoot);
					CamMoveEffect.Instance.SetCamIn ();
					UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
						MainRootLogic.Instance.Reset ();
						MainRootLogic.Instance.ShowBeginAnima ();
					});
				}, true);
			}else if(bd.Type == 1){
				// The first ball's close callback reopens GetRewardRoot for a second random ball.
				// If the first draw returns -1, only 400 gold is granted and there is no second
				// step.
				int ballId = PlayerData.GetRandomBall400Id();
				if(ballId != -1){
					GetRewardLogic.Instance.Reset (SHOP_TYPE.BALL, ballId, false, () => {
						UIManager.Instance.ShowUI (UIInfo.GetRewardRoot, (bool isExit2, object param2) => {
							int ballId2 = PlayerData.GetRandomBall400Id();
							if(ballId2 != -1){
								GetRewardLogic.Instance.Reset (SHOP_TYPE.BALL, ballId2, false, () => {
									UIManager.Instance.CloseUI(UIInfo.DailyRoot);
									CamMoveEffect.Instance.SetCamIn ();
									UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool3, object parm3) => {
										MainRootLogic.Instance.Reset ();
										MainRootLogic.Instance.ShowBeginAnima ();
									});
								}, true);
							}else{
								GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
									UIManager.Instance.CloseUI(UIInfo.DailyRoot);
									CamMoveEffect.Instance.SetCamIn ();
									UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool3, object parm3) => {
										MainRootLogic.Instance.Reset ();
										MainRootLogic.Instance.ShowBeginAnima ();
									});
								}, true);
							}
						});
					}, true);
				}else{
					GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
						UIManager.Instance.CloseUI(UIInfo.DailyRoot);
						CamMoveEffect.Instance.SetCamIn ();
						UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
							MainRootLogic.Instance.Reset ();
							MainRootLogic.Instance.ShowBeginAnima ();
						});
					}, true);
				}
			}else if(bd.Type == 2){
				SHOP_TYPE addType = SHOP_TYPE.BALL;
				if(bd.Val < 2500){
					addType = SHOP_TYPE.BALL;
				}else{
					addType = SHOP_TYPE.BLOCK;
				}
				// If the item is not owned, the fixed item comes first. A second random item
				// follows, with its kind chosen by the same 2500 split; a -1 on that draw gives
				// 400 gold.
				if(!PlayerData.IsHaveItem(bd.Val)){
					int targetId = bd.Val;
					if(targetId != -1){
						GetRewardLogic.Instance.Reset (addType, targetId, false, () => {
							UIManager.Instance.ShowUI (UIInfo.GetRewardRoot, (bool isExit2, object param2) => {
								int secondId = -1;
								if(targetId < 2500){
									secondId = PlayerData.GetRandomBall400Id();
								}else{
									secondId = PlayerData.GetRandomBlock400Id();
								}
								if(secondId != -1){
									GetRewardLogic.Instance.Reset (addType, secondId, false, () => {
										UIManager.Instance.CloseUI(UIInfo.DailyRoot);
										CamMoveEffect.Instance.SetCamIn ();
										UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool3, object parm3) => {
											MainRootLogic.Instance.Reset ();
											MainRootLogic.Instance.ShowBeginAnima ();
										});
									}, true);
								}else{
									GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
										UIManager.Instance.CloseUI(UIInfo.DailyRoot);
										CamMoveEffect.Instance.SetCamIn ();
										UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool3, object parm3) => {
											MainRootLogic.Instance.Reset ();
											MainRootLogic.Instance.ShowBeginAnima ();
										});
									}, true);
								}
							});
						}, true);
					}
				}else{
					// If the item is already owned, two random items of addType are given in a
					// chain. A -1 on either draw gives 400 gold and ends the chain.
					int randomId = 0;
					if(addType == SHOP_TYPE.BALL){
						randomId = PlayerData.GetRandomBall400Id();
					}else{
						randomId = PlayerData.GetRandomBlock400Id();
					}
					if(randomId != -1){
						GetRewardLogic.Instance.Reset (addType, randomId, false, () => {
							UIManager.Instance.ShowUI (UIInfo.GetRewardRoot, (bool isExit2, object param2) => {
								int secondId = -1;
								if(addType == SHOP_TYPE.BALL){
									secondId = PlayerData.GetRandomBall400Id();
								}else{
									secondId = PlayerData.GetRandomBlock400Id();
								}
								if(secondId != -1){
									GetRewardLogic.Instance.Reset (addType, secondId, false, () => {
										UIManager.Instance.CloseUI(UIInfo.DailyRoot);
										CamMoveEffect.Instance.SetCamIn ();
										UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool3, object parm3) => {
											MainRootLogic.Instance.Reset ();
											MainRootLogic.Instance.ShowBeginAnima ();
										});
									}, true);
								}else{
									GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
										UIManager.Instance.CloseUI(UIInfo.DailyRoot);
										CamMoveEffect.Instance.SetCamIn ();
										UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
											MainRootLogic.Instance.Reset ();
											MainRootLogic.Instance.ShowBeginAnima ();
										});
									}, true);
								}
							});
						}, true);
					}else{
						GetRewardLogic.Instance.Reset (SHOP_TYPE.GOLD, 400, false, () => {
							UIManager.Instance.CloseUI(UIInfo.DailyRoot);
							CamMoveEffect.Instance.SetCamIn ();
							UIManager.Instance.ShowUI (UIInfo.MainRoot, (bool resultBool2, object parm2) => {
								MainRootLogic.Instance.Reset ();
								MainRootLogic.Instance.ShowBeginAnima ();
							});
						}, true);
					}
				}
			}
		});
		// Records the claim after the doubled reward is queued.
		Platform.setBonusDay ();
	}

	/// <summary>
	/// Marks the ad as skipped before OnVideoAdsClosed runs, so that method returns without
	/// granting anything.
	/// </summary>
	public void OnVideoAdsSkipped(){
		isSkiped = true;
	}

	/// <summary>
	/// Used in the already-claimed state. It records the bonus day and returns to MainRoot without
	/// granting a reward.
	/// </summary>
	public void OnClickOkBtn(){
		Platform.setBonusDay ();
		CamMoveEffect.Instance.SetCamIn ();
		ClosePage ();
		UIManager.Instance.CloseUI (UIInfo.DailyRoot);
		UIManager.Instance.ShowUI (UIInfo.MainRoot, (isExit, param) => {
			MainRootLogic.Instance.ShowBeginAnima();
			MainRootLogic.Instance.Reset();
		});

	}

	void ClosePage(){
	}

	/// <summary>
	/// Swaps the buttons only when the no-ad button is currently active. In the already-claimed
	/// state both are hidden, so nothing changes there.
	/// </summary>
	public void OnVideoAdsReady(){
		if(NoAdsBtnRoot.activeInHierarchy){
			AdsBtnRoot.SetActive(true);
			NoAdsBtnRoot.SetActive(false);
		}
	}

	/// <summary>
	/// Re-reads PlayerData.Gold into the label, the same way Reset does.
	/// </summary>
	public void UpdateGold(){
		GoldLabel.text = string.Format("{0}", PlayerData.Gold);
	}

}
