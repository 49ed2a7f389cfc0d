/*
 * Runs the game's state machine as the single scene instance. ChangeState records the previous
 * state, stores the new one and calls the matching On* handler, while Update does per-frame work
 * only in MENU and GAME. Handlers lead into each other through timers, UI-open callbacks and
 * tutorial completion callbacks: LOSE leads to REVIVE, the continue screen or FINISH, and WIN
 * leads to FINISH with parameter 2. OnStart chooses the launch popup and enters the menu. Distance
 * travelled, revive count and the previous z are shared run fields that ResetGame clears together.
 */
using UnityEngine;
using DG.Tweening;

// 场景管理
public class SceneManager : Controller
{
	public PlayerCtl Player2; //角色控制
	public BoardLineManager BoardManager;
	public GameNode CameraNode;
	public GAME_STATE CurGameState;
	public GAME_STATE PreGameState;
	/// <summary>
	/// Forward distance for the current run, summed each GAME frame from z changes and zeroed by
	/// ResetGame.
	/// </summary>
	private float mPlayerMoveDis;
	public float PlayerMoveDis
	{
		get { return mPlayerMoveDis; }
		set { mPlayerMoveDis = value; }
	}

	#region
	/// <summary>
	/// Revives granted this run outside level mode; OnLose offers one only while this is below 1,
	/// and ResetGame clears it.
	/// </summary>
	private int mReviveCount;
	public int ReviveCount
	{
		get { return mReviveCount; }
		set { mReviveCount = value; }
	}

	/// <summary>
	/// Set by OnLose to 0 on the early-level automatic revive and to 0.9 when the continue screen
	/// is shown.
	/// </summary>
	private float tutorialDelayTime = 0.0f; 
	#endregion
	/// <summary>
	/// Makes OnReady show the tutorial only the first time it leaves the main menu in this
	/// instance's lifetime; later starts go straight to GAME.
	/// </summary>
	private bool firstShowTutorialFlag = true;
	private static SceneManager mInstance;
	public static SceneManager Instance
	{
		get { return mInstance; }
	}

	protected override void Awake()
	{
		// The first instance wins: a later one destroys its own object and returns before
		// base.Awake, so it never replaces Instance.
		if (mInstance != null) { Destroy(gameObject); return; }
		mInstance = this;
		base.Awake();
	}

	protected override void OnStart()
	{
		base.OnStart();
		// The menu is entered inside ResetGameBegin by calling OnMenu(0) directly, not through
		// ChangeState, so CurGameState and PreGameState keep whatever values they had.
		ResetGameBegin();
	}

	private void ResetGameBegin()
	{
		GameManager gm = SingletonDontDestoryUnity<GameManager>.Instance;
		// OnFinish saves PassLevel as 1 on a level clear; if the popup block has not run yet,
		// PassLevelAction is queued as the main-menu action so a clear saved earlier still gets
		// its reward.
		if (!gm.OpenDailyFlag && PlayerPrefs.GetInt("PassLevel", 0) == 1)
		{
			gm.PlayerData.ShowMainMenuAction = PassLevelAction;
			Platform.EnableInput();
		}
		UIManager um = SingletonUnity<UIManager>.Instance;

		bool isShowRank = false;
		// OpenDailyFlag makes this popup block run once per GameManager lifetime, and it is set
		// before any popup is chosen.
		if (!gm.OpenDailyFlag)
		{
			gm.OpenDailyFlag = true;
			// No popup on the first open (OpenTimes 1). Otherwise a non-negative bonus day count
			// shows the daily screen; if not, the quest screen appears when OpenGameFlag was left
			// at 1, else the rank screen when ranking is open.
			if (gm.PlayerData.OpenTimes != 1)
			{
				if (Platform.getBonusDayCount() >= 0)
				{
					um.ShowUI(UIInfo.DailyRoot, (bool isSuccess, object userData) =>
					{
						SingletonUnity<DailyRootLogic>.Instance.Reset();
					});
				}
				else
				{
					if (PlayerPrefs.GetInt("OpenGameFlag", 0) == 1)
					{
						PlayerPrefs.SetInt("OpenGameFlag", 0);
						um.ShowUI(UIInfo.QuestRoot, (bool isSuccess, object userData) =>
						{
							SingletonUnity<QuestRootLogic>.Instance.Reset();
						});
						// Both the quest and the rank path set isShowRank, which later closes the
						// main menu that OnMenu opens.
						isShowRank = true;
					}
					else if (Platform.IsOpenRank())
					{
						um.ShowUI(UIInfo.RankRoot, (bool isSuccess, object userData) =>
						{
							SingletonUnity<RankRootLogic>.Instance.Reset();
						});
						isShowRank = true;
					}
				}
			}
			// OpenGameFlag is saved as 1 whenever a bonus day count is available, so a later start
			// without one shows the quest screen once and clears the flag.
			if (Platform.getBonusDayCount() >= 0)
			{
				PlayerPrefs.SetInt("OpenGameFlag", 1);
			}
		}
		OnMenu(0);
		if (isShowRank)
		{
			um.CloseUI(UIInfo.MainRoot);
		}

		// While the daily screen is active the camera is forced out to -800.
		if (SingletonUnity<DailyRootLogic>.IsActive)
		{
			SingletonUnity<CamMoveEffect>.Instance.ForceSetOut(-800f);
		}
		// Shop, lottery and finish screens are opened and closed at once, while the fly-coin
		// screen stays open and is reset in its callback.
		um.ShowUI(UIInfo.ShopRoot);
		um.CloseUI(UIInfo.ShopRoot);

		um.ShowUI(UIInfo.LotteryRoot);
		um.CloseUI(UIInfo.LotteryRoot);


		um.ShowUI(UIInfo.FinishRoot);
		um.CloseUI(UIInfo.FinishRoot);

		um.ShowUI(UIInfo.FlyCoinRoot, (bool isSuccess, object userData) =>
		{
			SingletonUnity<FlyCoinLogic>.Instance.Reset();
		});
	}

	#region Change State
	/// <summary>
	/// Closes the game UI, then after 1 s stops the player and picks what follows. In level mode,
	/// on level 1 before z 240 it revives by itself after another 0.5 s; otherwise the continue
	/// screen appears if a video ad is ready, else FINISH follows.
	/// </summary>
	protected virtual void OnLose(int parameter)
	{
		SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.GameRoot);
		vp_Timer.In(1.0f, () =>
		{
			if (Player2 != null) Player2.OnLose();
			if (GameManager.CurGameType == GAME_TYPE.LEVEL)
			{
				if (SingletonDontDestoryUnity<GameManager>.Instance.PlayerData.CurLevel == 1 && Player2.transform.position.z < 240.0f)
				{
					tutorialDelayTime = 0;
					vp_Timer.In(0.5f, delegate ()
					{
						Instance.ChangeState(GAME_STATE.REVIVE);
					});
				}
				else if (Platform.isVideoAdsReady())
				{
					tutorialDelayTime = 0.9f;
					SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.ContinueRoot, (bool isSuccess, object userData) =>
					{
						SingletonUnity<ContinueRootLogic>.Instance.Reset();
					});
				}
				else
				{
					ChangeState(GAME_STATE.FINISH);
				}
			}
			else
			{
				PlayerDataManager player = SingletonDontDestoryUnity<GameManager>.Instance.PlayerData;
				// Outside level mode one continue is offered per run. Example: score 60 with skin
				// bonus 0.5 gives 90, which beats half of a best score of 150 (75), so with an ad
				// ready and mReviveCount at 0 the offer is made; the increment stops a second one.
				if (mReviveCount < 1 && Platform.isVideoAdsReady() && player.Scores * (1 + player.GetSkinAddition()) > player.BestScores / 2)
				{
					mReviveCount++;
					SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.ContinueRoot, (bool isSuccess, object userData) =>
					{
						SingletonUnity<ContinueRootLogic>.Instance.Reset();
					});
				}
				else
				{
					ChangeState(GAME_STATE.FINISH);
				}
			}
		});
	}

	/// <summary>
	/// Changes the music, random ball and block, and sends the player and camera back to the
	/// origin. It then shows the rank screen once after a new record, clearing that flag, or else
	/// the main menu with its opening animation.
	/// </summary>
	protected virtual void OnMenu(int parameter)
	{
		SingletonDontDestoryUnity<GameManager>.Instance.PlayerData.ChangeBGM();

		GameManager gm = SingletonDontDestoryUnity<GameManager>.Instance;
		gm.PlayerData.ChangeRandomBall();
		gm.PlayerData.ChangeRandomBlock();

		Player2.Destroy(false);
		Player2.transform.position = Vector3.zero;
		Player2.CamPos.UpdatePos(Vector3.zero);
		Player2.CloseComboEffect();
		if (SingletonUnity<GameRootLogic>.Exists)
		{
			SingletonUnity<GameRootLogic>.Instance.CloseTip();
		}
		if (gm.PlayerData.NewRecordFlag && Platform.IsOpenRank())
		{
			gm.PlayerData.NewRecordFlag = false;
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.RankRoot, (bool isSuccess, object userData) =>
			{
				SingletonUnity<RankRootLogic>.Instance.Reset();
			});
		}
		else
		{
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.MainRoot, (bool isSuccess, object userData) =>
			{
				SingletonUnity<MainRootLogic>.Instance.Reset();
				SingletonUnity<MainRootLogic>.Instance.ShowBeginAnima();
			});
		}

		SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.GameRoot);

		// Hard-mode distance comes from the level's data, or a third of the level length when
		// there is none; for example, length 1000 gives FloorToInt(333.3) = 333.
		LevelData level = DataManager.GetLevelDataById(gm.PlayerData.CurLevel);

		gm.CurLevelDistance = LevelData.GetLevelDis(gm.PlayerData.CurLevel);
		BoardManager.LevelDistance = gm.CurLevelDistance;

		if (level != null)
			BoardManager.mHardModeDis = level.HardModeDis;
		else
			BoardManager.mHardModeDis = Mathf.FloorToInt(BoardManager.LevelDistance / 3f);

		BoardManager.Reset(gm.PlayerData.BlockId);
		ResetGame();

		SingletonUnity<BlackScreen>.Instance.GrayScreen();
	}

	/// <summary>
	/// Puts the player at the origin and stops its velocity only when its body is not kinematic.
	/// </summary>
	protected virtual void OnReady(int parameter)
	{
		if (Player2 != null) Player2.OnReady(0);
		Player2.transform.position = Vector3.zero;
		Player2.CamPos.UpdatePos(Vector3.zero);

		if (!Player2.rigidbody.isKinematic)
		{
			Player2.SetVelocity(Vector3.zero);
		}
		// Coming from the main menu, the menu is closed first. The first time, the tutorial plays
		// and its completion callback shows the game UI, zeroes the score and enters GAME; later
		// times enter GAME at once. Coming from elsewhere, score, board and counters are reset
		// here and the tutorial always runs before GAME.
		if (SingletonUnity<MainRootLogic>.Instance.gameObject.activeInHierarchy)
		{
			SingletonUnity<MainRootLogic>.Instance.CloseUI(UIInfo.MainRoot, () =>
			{
				if (firstShowTutorialFlag)
				{
					firstShowTutorialFlag = false;
					SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.TutorialRoot, (bool isSuccess, object userData) =>
					{
						SingletonUnity<BlackScreen>.Instance.WhiteScreen();
						SingletonUnity<TutorialRootLogic>.Instance.Reset(() =>
						{
							SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameRoot, (bool a, object b) =>
							{
								SingletonUnity<GameRootLogic>.Instance.Reset();
							});
							SingletonDontDestoryUnity<GameManager>.Instance.PlayerData.Scores = 0;
							ChangeState(GAME_STATE.GAME);
						});
					});
				}
				else
				{
					SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameRoot, (bool isSuccess, object userData) =>
					{
						SingletonUnity<BlackScreen>.Instance.WhiteScreen();
						SingletonUnity<GameRootLogic>.Instance.Reset();
					});
					SingletonDontDestoryUnity<GameManager>.Instance.PlayerData.Scores = 0;
					ChangeState(GAME_STATE.GAME);
				}
			});
		}
		else
		{
			GameManager gm = SingletonDontDestoryUnity<GameManager>.Instance;
			gm.PlayerData.Scores = 0;
			BoardManager.Reset(gm.PlayerData.BlockId);
			ResetGame();
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.TutorialRoot, (bool isSuccess, object userData) =>
			{
				SingletonUnity<TutorialRootLogic>.Instance.Reset(() =>
				{
					SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameRoot, (bool a, object b) =>
					{
                        SingletonUnity<BlackScreen>.Instance.WhiteScreen();
						SingletonUnity<GameRootLogic>.Instance.Reset();
					});
					ChangeState(GAME_STATE.GAME);
				});
			});
		}
	}

	/// <summary>
	/// Starts play by clearing the per-run temporary task values and setting the configured gravity
	/// on the y axis.
	/// </summary>
	protected virtual void OnGame(int parameter)
	{
		if (Player2 != null) Player2.OnGame();

		SingletonDontDestoryUnity<GameManager>.Instance.PlayerData.ClearTempTaskVal();

		// Physics.gravity is global, so this acts on every rigidbody in the scene.
		Physics.gravity = new Vector3(0, SingletonUnity<ConfigItem>.Instance.PhyGravity, 0);
	}

	/// <summary>
	/// Increments AdNumCount, closes the game UI and shows the finish screen, passing the parameter
	/// on. Parameter 2, sent by OnWin, marks a level clear: the camera is forced out,
	/// PassLevelAction is queued for the main menu and PassLevel is saved as 1 so ResetGameBegin
	/// can queue it again on a later start.
	/// </summary>
	protected virtual void OnFinish(int parameter)
	{
		SingletonDontDestoryUnity<GameManager>.Instance.AdNumCount++;
		SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.GameRoot);
		if (parameter == 2) //通关
		{
            SingletonUnity<CamMoveEffect>.Instance.ForceSetOut(-700 - 600f);
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.FinishRoot, (bool isSuccess, object userData) =>
			{
				SingletonUnity<FinishRootLogic>.Instance.Reset(parameter);
			});
			SingletonDontDestoryUnity<GameManager>.Instance.PlayerData.ShowMainMenuAction = PassLevelAction;
			PlayerPrefs.SetInt("PassLevel", 1);
		}
		else
		{
			SingletonUnity<CamMoveEffect>.Instance.SetCamOut(-700 - 600f);
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.FinishRoot, (bool isSuccess, object userData) =>
			{
				SingletonUnity<FinishRootLogic>.Instance.Reset(parameter);
			});
		}

		// The final z picks one of seven logged event ids by range, with bounds at 300, 600, 900,
		// 1200, 2400 and 3600; for example, z 1500 is below 2400 and logs 314.
		float z = Player2.transform.position.z;
		if (z < 300)
		{
			Platform.flurryLogEventMap(310);
		}
		else if (z < 600)
		{
			Platform.flurryLogEventMap(311);
		}
		else if (z < 900)
		{
			Platform.flurryLogEventMap(312);
		}
		else if (z < 1200)
		{
			Platform.flurryLogEventMap(313);
		}
		else if (z < 2400)
		{
			Platform.flurryLogEventMap(314);
		}
		else if (z < 3600)
		{
			Platform.flurryLogEventMap(315);
		}
		else
		{
			Platform.flurryLogEventMap(316);
		}
	}

	/// <summary>
	/// Clears the saved PassLevel flag and shows the reward screen, choosing the reward from
	/// CurLevel inside the show callback. Level 3 gives a ball, level 4 a ball from the 400 pool,
	/// levels 1, 11, 21… a block, levels 6, 16, 26… a ball, and any other level 50 gold; when a
	/// lookup returns -1, gold of the matching tier is given instead.
	/// </summary>
	public void PassLevelAction()
	{
		PlayerPrefs.SetInt("PassLevel", 0);
		PlayerDataManager PlayerData = SingletonDontDestoryUnity<GameManager>.Instance.PlayerData;
		SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot, (bool isSuccess, object userData) =>
		{
			if (PlayerData.CurLevel == 3)
			{
				int id = PlayerData.GetRandomBall200Id();
				if (id != -1)
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, id, false, () => { });
				}
				else
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 200, false, () => { });
				}
			}
			else if (PlayerData.CurLevel == 4)
			{
				int id = PlayerData.GetRandomBall400Id();
				if (id != -1)
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, id, false, () => { });
				}
				else
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 400, false, () => 
					{ MoneyTools.UpdateGold(); });
				}
			}
			else if ((PlayerData.CurLevel - 1) % 10 == 0)
			{
				int id = PlayerData.GetRandomBlock200Id();
				if (id != -1)
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BLOCK, id, false, () => { });
				}
				else
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 200, false, () => { });
				}
			}
			else if ((PlayerData.CurLevel - 1) % 5 == 0) 
			{
				int id = PlayerData.GetRandomBall200Id();
				if (id != -1)
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.BALL, id, false, () =>
					{
						MoneyTools.UpdateGold();
					});
				}
				else
				{
					SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 200, false, () => { });
				}
			}
			else 
			{
				SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, 50, false, () => { });
			}
		});
	}

	/// <summary>
	/// Re-readies the player in revive mode while keeping its position, disables its sphere
	/// collider and tweens it over 0.8 s to 20 units above the nearest board line. The camera moves
	/// with it, and the collider comes back when the tween ends.
	/// </summary>
	protected virtual void OnRevive(int parameter)
	{
		GameManager gm = SingletonDontDestoryUnity<GameManager>.Instance;
		// The position is read before OnReady(1) and written back after it, so the nearest line is
		// found from where the player fell.
		Vector3 preVec = Player2.transform.position;
		if (Player2 != null) Player2.OnReady(1);

		Player2.gameObject.GetComponent<SphereCollider>().enabled = false;
		Player2.transform.position = preVec;
		BoardLine line = SingletonUnity<BoardLineManager>.Instance.GetNearestLine(preVec.z);
		Vector3 moveTargetVec = line.transform.position + Vector3.up * 20;
		Player2.transform.DOMove(moveTargetVec, 0.8f).OnComplete(delegate()
		{
			Player2.gameObject.GetComponent<SphereCollider>().enabled = true;
		});

		Vector3 camVec = Player2.CamPos.GetTargetPos(moveTargetVec, moveTargetVec.x / Player2.border);
		Player2.CamPos.transform.DOMove(camVec, 0.8f);
		Player2.UpdateMat(moveTargetVec.z);

		// After the same 0.8 s the tutorial runs. Its callback sets the states directly rather
		// than through ChangeState, so OnGame's task clear does not run, then applies gravity
		// again and shows the game UI.
		vp_Timer.In(0.8f, () =>
		{
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.TutorialRoot, (bool isSuccess, object userData) =>
			{
				SingletonUnity<TutorialRootLogic>.Instance.Reset(() =>
				{
					Player2.OnGame();

					PreGameState = CurGameState;
					CurGameState = GAME_STATE.GAME;

					Physics.gravity = new Vector3(0, SingletonUnity<ConfigItem>.Instance.PhyGravity, 0);

					SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameRoot);

					Player2.UpdateCtlVal();
				});
			});
		});
	}

	/// <summary>
	/// After closing the game UI and waiting 0.5 s, stops the player, plays a sound, records the
	/// pass and enters FINISH with parameter 2, which OnFinish treats as a level clear.
	/// </summary>
	protected virtual void OnWin(int parameter)
	{
		SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.GameRoot);
		vp_Timer.In(0.5f, () =>
		{
			if (Player2 != null) Player2.OnLose();

			SingletonDontDestoryUnity<SoundManager>.Instance.PlaySoundEffect(205, 1.0f);

			SingletonDontDestoryUnity<GameManager>.Instance.PassLevel();

			ChangeState(GAME_STATE.FINISH, 2);
		});
	}

	/// <summary>
	/// Stops time, runs one more player update, then pauses the player and camera nodes; OnResume
	/// sets timeScale back to 1 and resumes both.
	/// </summary>
	protected override void OnPause()
	{
		Time.timeScale = 0.0f;

		Player2.UpdateGame();

		GameNode_Pause.Pause(Player2);

		GameNode_Pause.Pause(CameraNode);
	}

	protected override void OnResume()
	{
		Time.timeScale = 1.0f;

		GameNode_Pause.Resume(Player2);

		GameNode_Pause.Resume(CameraNode);
	}

	protected override void OnApplicationPause()
	{
	}

	protected override void OnApplicationFocus()
	{
	}

	public virtual void Reset()
	{
	}

	/// <summary>
	/// NONE means return to the previous state: from GAME with PreGameState READY, ChangeState()
	/// switches to READY and records GAME as previous. A state with no case is only recorded, and a
	/// handler that calls ChangeState runs the next handler straight away.
	/// </summary>
	public virtual void ChangeState(GAME_STATE state = GAME_STATE.NONE, int parameter = 0)
	{
		if (state == GAME_STATE.NONE)
		{
			state = PreGameState;
		}

		PreGameState = CurGameState;
		CurGameState = state;
		switch (CurGameState)
		{
			case GAME_STATE.LOSE:
				{
					OnLose(parameter);
				}
				break;

			case GAME_STATE.MENU:
				{
					OnMenu(parameter);
				}
				break;

			case GAME_STATE.READY:
				{
					OnReady(parameter);
				}
				break;

			case GAME_STATE.GAME:
				{
					OnGame(parameter);
				}
				break;

			case GAME_STATE.FINISH:
				{
					OnFinish(parameter);
				}
				break;

			case GAME_STATE.REVIVE:
				{
					OnRevive(parameter);
				}
				break;
			case GAME_STATE.WIN:
				{
					OnWin(parameter);
				}
				break;
		}
	}

	protected override void Update()
	{
		// pause is a base Controller member; while it is set, no per-state update runs.
		if (!pause)
		{
			UpdateStates();
		}
	}

	protected virtual void UpdateStates()
	{
		switch (CurGameState)
		{
			case GAME_STATE.MENU:
				{
					UpdateMenu();

				}
				break;

			case GAME_STATE.GAME:
				{
					UpdateGame();

				}
				break;
		}
	}

	protected virtual void UpdateMenu()
	{

	}

	float mPlayerPrePos;
	/// <summary>
	/// Each GAME frame advances the player and board, adds this frame's z change to PlayerMoveDis,
	/// and switches to LOSE when the player's y falls below the board's lose height at its z.
	/// </summary>
	protected virtual void UpdateGame()
	{
		if (CurGameState == GAME_STATE.GAME)
		{
			if (Player2 != null)
			{
				Player2.UpdateGame();
			}

			BoardManager.UpdateGame();

			// mPlayerPrePos is 0 after ResetGame, so the first frame adds the whole z: z 0 then
			// 5.2 adds 5.2.
			PlayerMoveDis += Player2.transform.position.z - mPlayerPrePos;
			mPlayerPrePos = Player2.transform.position.z;

			// 如果玩家跌出地图，游戏失败
			if (Player2.transform.position.y < BoardManager.GetLoseHeight(Player2.transform.position.z, Player2.transform.position.y))
			{
				ChangeState(GAME_STATE.LOSE);
			}
		}
	}

	#endregion

	/// <summary>
	/// Clears the per-run distance, revive count and last z together; OnMenu and the non-menu path
	/// of OnReady call it.
	/// </summary>
	public void ResetGame()
	{
		PlayerMoveDis = 0;
		mReviveCount = 0;
		mPlayerPrePos = 0;
	}
}
