/*
 * Runs the end-of-round results screen for level and endless modes. Reset computes the final score
 * with the skin bonus, fills the labels, records task progress and analytics events, and snapshots
 * each task row's old and new values. After a half-second delay, Update counts the gold label up
 * and animates the task rows one at a time, paying the reward of any row that reaches its target.
 * Once the rows are done, Update commits the task values, unlocks the bottom button and may pick
 * an item to offer. OnClickFinishBottom and onInterstitialAdClosed close the screen and return to
 * the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;

public class FinishRootLogic : UIBase<FinishRootLogic>
{

	public UILabel GoldLabel;

	public UILabel ScoresLabel;
	public UILabel LevelScoresLabel;
	public UILabel BestScoresLabel;

	public UILabel BottomTipLabel ;

	public GameObject LevelRoot;
	public GameObject EndlessRoot;

	public UISlider LevelSlider;
	public UILabel LevelLabel;

	public List<UILabel> TaskNameLabel ;
	public List<UILabel> TaskValLabel;
	public List<UISlider> ValSlider;

	private float updateTime = 0f;
	private bool finishFlag = false;

	private bool lockBtnFlag = false;

	private float levelPercent = 0f;
	private bool isLevelFinish;
	private List<int> curTaskVal = new List<int>();
	private List<int> preTaskVal = new List<int>();

	private GameDefine.NoParamFunc nextAction;

	private StringBuilder sb = new StringBuilder(32);
	private int FinalScores;
	private bool mIsNewRecord;

	public List<GameObject> FinishTaskEffectObj;

	public List<TweenAlpha> FinishTaskTw1;

	public List<TweenScale> FinishTaskTw2;

	public List<UISprite> FinishCircle;

	public List<GameObject> FlyCoinPos;

	public List<UILabel> TaskRewardLabel;
	public UILabel EndlessSkinAddLabel;


	public GameObject LevelWinObj;
	public GameObject LevelLoseObj;
	public GameObject TaskRoot;

	public List<TaskData> CurTaskData;

	public GameObject SucessEffect;
	public GameObject NewRecordEffect;

	private int recordLabelCount = 0;
	private float recordTimeCount = 0;
	private float recordInterval = 0.05f;

	private string recordStr=string.Empty;

	private int mCurGoldVal = 0;

	private vp_Timer.Handle handle = new vp_Timer.Handle();

	public void Reset (int param)
	{
		SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-1300);

		// The score is floored after applying the skin bonus: 1000 points with a 0.15 addition
		// gives floor(1150) = 1150.
		FinalScores = Mathf.FloorToInt (PlayerData.Scores * (1f + PlayerData.GetSkinAddition ())) ;
		mIsNewRecord = false;

		if (GameManager.CurGameType == GAME_TYPE.LEVEL) {
			LevelRoot.SetActive (true);
			EndlessRoot.SetActive (false);

			LevelSlider.value = 0f;
			// A param of 2 takes the level-win branch. Any other value takes the lose branch,
			// where progress is distance moved over level length.
			if (param == 2) {
				levelPercent = 1f;
				isLevelFinish = true;
				LevelWinObj.SetActive (true);
				LevelLoseObj.SetActive (false);
				SucessEffect.SetActive (true);
				PlayerData.WinTimes++;
				PlayerPrefs.SetInt ("WinTimes", PlayerData.WinTimes);

				// The rate flag is set only on these exact win counts and cleared on every other
				// win, so it reflects the current win alone.
				if (PlayerData.WinTimes == 3 || PlayerData.WinTimes == 10 || PlayerData.WinTimes == 25 || PlayerData.WinTimes == 30  ) {
					 PlayerData.ShowRateFlag = true;
				} else {
					PlayerData.ShowRateFlag = false;
				}


			} else {

				// For example, moving 300 of a 1200 distance gives 0.25, which Update later fills
				// into LevelSlider.
				levelPercent = SceneManager.Instance.PlayerMoveDis / GameManager.CurLevelDistance;
				isLevelFinish = false;
				LevelWinObj.SetActive (false);
				LevelLoseObj.SetActive (true);
				SucessEffect.SetActive (false);
			}
			// A win shows and logs CurLevel minus one, and a loss shows CurLevel as it is.
			if (isLevelFinish) {
				LevelLabel.text = string.Format("Lv.{0}",PlayerData.CurLevel - 1);
				Platform.flurryLogEventMap (302, (PlayerData.CurLevel - 1).ToString() );
			} else {
				LevelLabel.text = string.Format("Lv.{0}",PlayerData.CurLevel);
				Platform.flurryLogEventMap (302, PlayerData.CurLevel.ToString ());
			}
			LevelScoresLabel.text = "0";

			TaskRoot.transform.localPosition = Vector3.zero;
			NewRecordEffect.SetActive (false);
		} else {
			PlayerData.AddTempTaskVal (TASK_VAL_TYPE.ENDLESS_ROUNDS, 1);
			// The result of SetBestScores decides between the new-record effect with the highlight
			// color and the plain BEST SCORE label.
			mIsNewRecord = PlayerData.SetBestScores (FinalScores);
			LevelRoot.SetActive (false);
			EndlessRoot.SetActive (true);

			Platform.flurryLogEventMap (301);
			ScoresLabel.text = "0";
			EndlessSkinAddLabel.text = string.Format ("SKIN BONUS: {0}%", Mathf.FloorToInt(PlayerData.GetSkinAddition() * 100f ));

			TaskRoot.transform.localPosition = new Vector3 (0, -30f, 0);

			if (mIsNewRecord) {
				NewRecordEffect.SetActive (true);
				ScoresLabel.color = new Color (229.0f / 255.0f, 241.0f / 255.0f, 98.0f / 255.0f, 1);
				BestScoresLabel.enabled = false;

				SucessEffect.SetActive (true);


			} else {
				BestScoresLabel.enabled = true;
				ScoresLabel.color = new Color (42.0f / 255.0f, 253.0f / 255.0f, 193.0f / 255.0f, 1);
				NewRecordEffect.SetActive (false);
				BestScoresLabel.text = string.Format("BEST SCORE: {0}", PlayerData.BestScores );

				SucessEffect.SetActive (false);
			}
		}
		// The score is added in both modes before the task snapshot below, so score tasks include
		// this round.
		PlayerData.AddTempTaskVal (TASK_VAL_TYPE.SCORES, FinalScores);

		// A separate list is taken, so the rows shown stay fixed for this screen.
		CurTaskData = new List<TaskData> (PlayerData.TaskDataList);

		preTaskVal.Clear ();
		curTaskVal.Clear ();

		for (int i = 0; i < CurTaskData.Count; i++) {

			TaskNameLabel [i].text = CurTaskData [i].Text;

			// preVal is saved progress, and cur adds this round's value for the task type, capped
			// at Param: saved 3, round 4 and Param 5 give 5, not 7.
			int preVal=  PlayerData.TaskValDic [CurTaskData [i].ID];
			preTaskVal.Add (preVal);
			int cur = Mathf.Min(PlayerData.TaskValList [CurTaskData [i].Type] + PlayerData.TaskValDic [CurTaskData [i].ID], CurTaskData [i].Param);
			curTaskVal.Add (cur);
			// The label and slider start at the saved value, and Update animates them toward cur.
			TaskValLabel [i].text = string.Format ("{0}/{1}", PlayerData.TaskValDic [CurTaskData [i].ID], CurTaskData [i].Param);
			ValSlider [i].value = (float)PlayerData.TaskValDic [CurTaskData [i].ID] / (float)CurTaskData [i].Param;
			TaskRewardLabel [i].text = CurTaskData [i].Reward.ToString ();

		}
		updateTime = 0f;
		finishFlag = false;
		// This keeps the bottom button locked until Update has finished every row.
		lockBtnFlag = true;

		List<TaskData> dailyTask = PlayerData.DailyTaskDataList;

		for (int i = 0; i < dailyTask.Count; i++) {
			// Daily tasks use the same capped sum but are written back and saved here at once,
			// while regular tasks are committed later through SetTaskVal.
			PlayerData.DailyTaskValDic [dailyTask [i].ID] = Mathf.Min(PlayerData.TaskValList[dailyTask[i].Type] + PlayerData.DailyTaskValDic[dailyTask[i].ID], dailyTask[i].Param); 
		}

		PlayerData.SaveDailyTask ();

		// Effects from an earlier showing are hidden. FinishCircle is indexed with the same index,
		// so it needs at least as many entries as FinishTaskEffectObj.
		for (int i = 0; i < FinishTaskEffectObj.Count; i++) {
			FinishTaskEffectObj [i].SetActive (false);
			FinishCircle [i].gameObject.SetActive (false);
		}

		GoldLabel.text =	PlayerData.Gold.ToString ();
		// The counter starts at the current gold, so Update only counts up gold added afterwards,
		// such as task rewards.
		mCurGoldVal = PlayerData.Gold;

		// Score buckets: below 4000 logs 303, 4000–9999 logs 304, 10000–29999 logs 305,
		// 30000–99999 logs 306, and higher logs 307. For example, 5000 logs 304.
		if (FinalScores < 4000) {
			Platform.flurryLogEventMap (303);
		} else if (FinalScores < 10000) {
			Platform.flurryLogEventMap (304);
		} else if (FinalScores < 30000) {
			Platform.flurryLogEventMap (305);
		} else if (FinalScores < 100000) {
			Platform.flurryLogEventMap (306);
		} else {
			Platform.flurryLogEventMap (307);
		}

		Platform.flurryLogEventMap (308, PlayerData.BallId.ToString());
		Platform.flurryLogEventMap (309, PlayerData.BlockId.ToString());

		// Rows animate one at a time from row 0; offerItemId is set again once every row has
		// finished.
		lineIndex = 0;
		// -1 means no offer until Update decides.
		offerItemId = -1;
		nextAction = null;
		if (GameManager.CurGameType == GAME_TYPE.LEVEL) {
			if (isLevelFinish) {
				BottomTipLabel.text = "NEXT";
			} else {
				BottomTipLabel.text = "RETRY";
			}
		} else {
			BottomTipLabel.text = "OK";
		}
		BottomTipLabel.color = new Color (159.0f / 255.0f, 1f, 237.0f / 255.0f, 1);

		OnShowAction (false, null);
		// Resetting this makes Update wait another half second before animating.
		delayTime = 0f;
	}

	private int lineIndex = 0;

	private int offerItemId = -1;

	private float delayTime = 0;

	void Update ()
	{
		// For the first half second after Reset, neither the gold nor the rows move.
		if (delayTime < 0.5f) {
			delayTime += Time.deltaTime;
			return;
		}

		if (mCurGoldVal != PlayerData.Gold) {
			// Gold counts up by 4 per frame and is capped at the real value: going from 100 to 120
			// takes 5 frames.
			mCurGoldVal =Mathf.Min( mCurGoldVal + 4, PlayerData.Gold);
			sb.Length = 0;
			sb.AppendFormat ("{0}", mCurGoldVal);
			GoldLabel.text = sb.ToString ();
		}

		if (lineIndex < 3) {
			if (updateTime < 1f) {
				// Time is doubled, so each row takes about half a second to go from 0 to 1.
				updateTime += Time.deltaTime * 2f;
				sb.Length = 0;
				// For example, pre 2, cur 6 and updateTime 0.5 show 4 as "4/Param".
				float shownVal = Mathf.Lerp (preTaskVal[lineIndex], curTaskVal[lineIndex], updateTime);
				ValSlider [lineIndex].value = shownVal / CurTaskData[lineIndex].Param;
				TaskValLabel [lineIndex].text = sb.AppendFormat ("{0}/{1}", Mathf.FloorToInt (shownVal), CurTaskData[lineIndex].Param).ToString ();

				// Only row 0's pass counts the score label up from 0 to FinalScores and, in level
				// mode, fills the level slider to levelPercent.
				if (lineIndex == 0) {
					sb.Length = 0;
					if (GameManager.CurGameType == GAME_TYPE.LEVEL) {
						LevelScoresLabel.text = sb.AppendFormat ("{0}", Mathf.FloorToInt (Mathf.Lerp (0, FinalScores, updateTime))).ToString ();
					} else {
						ScoresLabel.text = sb.AppendFormat ("{0}", Mathf.FloorToInt (Mathf.Lerp (0, FinalScores, updateTime))).ToString ();
					}

					if (GameManager.CurGameType == GAME_TYPE.LEVEL) {
						LevelSlider.value = Mathf.Lerp (0f, levelPercent, updateTime);
					}



				} else {
					// In endless mode with a new record, later rows add time until recordInterval
					// is passed, and then clear the flag.
					if (GameManager.CurGameType == GAME_TYPE.ENDLESS && mIsNewRecord) {
						recordTimeCount += Time.deltaTime;
						if (recordTimeCount > recordInterval) {
							recordTimeCount -= recordInterval;
							sb.Length = 0;
							mIsNewRecord = false;
						}
					}


				}
			} else {

				// When a row's timer reaches 1 and its capped value meets the target, the
				// completion tweens and flying coins play, and the reward is added 0.3 seconds
				// later.
				if (curTaskVal[lineIndex] >= CurTaskData[lineIndex].Param) {
					FinishTaskEffectObj [lineIndex].SetActive (true);
					FinishCircle [lineIndex].gameObject.SetActive (true);
					FinishTaskTw1 [lineIndex].ResetToBeginning ();
					FinishTaskTw1 [lineIndex].PlayForward ();
					FinishTaskTw2 [lineIndex].ResetToBeginning ();
					FinishTaskTw2 [lineIndex].PlayForward ();
					SingletonUnity<FlyCoinLogic>.Instance.ShowScreen (FlyCoinPos [lineIndex].transform.position);
					// The index is copied because lineIndex is incremented before the timer fires,
					// and the closure would otherwise read the later value.
					int tempindex = lineIndex;
					vp_Timer.In (0.3f,()=>{
						PlayerData.Gold += CurTaskData[tempindex].Reward;
					});
				}

				lineIndex++;
				updateTime = 0;
			}

		} else if (!finishFlag) {
			// Setting the flag makes this block run only once per Reset, and the button then
			// depends on it.
			finishFlag = true;


			// The regular task values are committed here. The result is kept in offerItemId unless
			// an item id chosen below replaces it.
			int taskGold =	PlayerData.SetTaskVal (CurTaskData, curTaskVal);




			lockBtnFlag = false;

			offerItemId=taskGold;

			// The offer chance is randval below ShowBuyBallRate: a rate of 30 gives a 30% chance.
			int randval = UnityEngine.Random.Range(0,100);

			ConfigItem item = SingletonUnity<ConfigItem>.Instance;

			if(randval<item.ShowBuyBallRate)
			{


				int randball=UnityEngine.Random.Range(0,100);
				int id = -1;
				// Show200Rate chooses the 200 tier over the 400 tier. A coin flip then picks ball
				// or block first, and the other kind is tried when the first returns -1.
				if(randball<item.Show200Rate)
				{
					if(UnityEngine.Random.Range(0,100)<50)
					{
						id = PlayerData.GetRandomBall200Id();
						if(id==-1)
						{
							id =PlayerData.GetRandomBlock200Id();
						}
					}
					else
					{
						id = PlayerData.GetRandomBlock200Id();
						if(id==-1)
						{
							id= PlayerData.GetRandomBall200Id();
						}

					}
				}
				else
				{
					if(UnityEngine.Random.Range(0,100)<50)
					{
						id = PlayerData.GetRandomBall400Id();
						if(id==-1)
						{
							id =PlayerData.GetRandomBlock400Id();
						}

					}
					else
					{
						id = PlayerData.GetRandomBlock400Id();
						if(id==-1)
						{
							id=PlayerData.GetRandomBall400Id();
						}
					}

				}

				if(id!=-1 )
				{
					// ShowBuyItemAction is registered only when no other main-menu action is
					// already set.
					if(PlayerData.ShowMainMenuAction==null)
					{
						PlayerData.ShowMainMenuAction=ShowBuyItemAction;
					}
					offerItemId=id;
		
				}
			}
		}
	}

	public void AddGoldAction ()
	{
		// This closes the screen, switches to the menu and shows an interstitial.
		CloseUI (UIInfo.FinishRoot, () => {
			SceneManager.Instance.ChangeState (GAME_STATE.MENU, 0);
			Platform.showInterstitial();
		});
	}

	public void ShowBuyItemAction ()
	{
		int id = offerItemId;

		// Ids below 500 and from 1000 to 1499 need 400 gold, and the other ranges need 200, unless
		// a video ad is ready. For example, id 700 with 150 gold and no video returns without
		// showing anything.
		if (id < 500) {
			if (PlayerData.Gold < 400 && Platform.isVideoAdsReady () == false) {
				return;
			}
		} else if (id < 1000) {
			if (PlayerData.Gold < 200 && Platform.isVideoAdsReady () == false) {
				return;
			}
		} else if (id < 1500) {
			if (PlayerData.Gold < 400 && Platform.isVideoAdsReady () == false) {
				return;
			}
		} else {
			if (PlayerData.Gold < 200 && Platform.isVideoAdsReady () == false) {
				return;
			}
		}



		// Ids below 1000 open the reward screen as a ball purchase, and all others as a block
		// purchase.
		if (id < 1000)
			SingletonUnity<UIManager>.Instance.ShowUI (UIInfo.GetRewardRoot, (bool a, object b) => {
				SingletonUnity<GetRewardLogic>.Instance.ResetBuy (SHOP_TYPE.BALL, id, false, () => {
				});
		},null);
		else
			SingletonUnity<UIManager>.Instance.ShowUI (UIInfo.GetRewardRoot, (bool a, object b) => {
				SingletonUnity<GetRewardLogic>.Instance.ResetBuy (SHOP_TYPE.BLOCK, id, false, () => {
				});
			},null);
	}

	public void OnClickFinishBottom ()
	{

		// The button only acts after all rows are finished and while it is not locked, so repeated
		// taps are ignored.
		if (finishFlag && !lockBtnFlag) {
			handle.Cancel();
			lockBtnFlag = true;

			// If an interstitial is ready, it is shown and the button is unlocked, and leaving the
			// screen is left to onInterstitialAdClosed. Otherwise the screen closes straight to
			// the menu and the switch page.
			if (Platform.hasInterstitialAdsReady ()) {
					Platform.showInterstitial();

			
				lockBtnFlag= false;
			}else {


				CloseUI (UIInfo.FinishRoot, () => {
					SceneManager.Instance.ChangeState (GAME_STATE.MENU, 0);
				});
				SingletonUnity<UIManager>.Instance.ShowUI (UIInfo.SwitchPageRoot, (bool a, object b) => {
					SingletonUnity<SwitchPageLogic>.Instance.Reset (null);
				},null);

			}

		}

	}

	public void onInterstitialAdClosed(){

		// After a short 0.1 second delay, this performs the same close-and-switch-page steps as
		// the no-ad path of the bottom button.
		vp_Timer.In (0.1f, () => {
			CloseUI (UIInfo.FinishRoot, () => {
				SceneManager.Instance.ChangeState (GAME_STATE.MENU, 0);
			});
			SingletonUnity<UIManager>.Instance.ShowUI (UIInfo.SwitchPageRoot, (bool a, object b) => {
				SingletonUnity<SwitchPageLogic>.Instance.Reset (null);
			},null);
		});


	}

	public Material FinishEffectMat;
	public GameObject FinishEffectObj;

	public void FinishEffect ()
	{
		// The UI camera is rendered once into a screen-sized texture that feeds the material.
		// _Phase is tweened to 0 over one second and back to 1 over the next, and at two seconds
		// the object is hidden and the texture freed.
		RenderTexture rt = new RenderTexture (Screen.width, Screen.height, 0);
		UICamera.currentCamera.targetTexture = rt;

		UICamera.currentCamera.Render ();

		FinishEffectMat.SetTexture ("_MainTex", rt);



		// The camera target is cleared straight after the single render, so normal drawing
		// resumes.
		UICamera.currentCamera.targetTexture = null;

		FinishEffectObj.SetActive (true);
		// Width follows the aspect ratio at a height of 800: 1920x1080 gives floor(1422.2) = 1422.
		FinishEffectObj.transform.localScale = new Vector3 (Mathf.FloorToInt (800f * Screen.width / Screen.height) , 800,  1);

		FinishEffectMat.DOFloat (0, "_Phase",1);

		vp_Timer.In (1f, () => {
			FinishEffectMat.DOFloat (1, "_Phase",1f);
		});

		vp_Timer.In (2f, () => {
			FinishEffectObj.SetActive (false);
			rt.Release ();
			Destroy (rt);
		});


	}

	public override void CloseUI (UIPathData info, GameDefine.NoParamFunc onFinish)
	{
		// This only forwards to the base implementation.
		base.CloseUI (info, onFinish);
	}
}
