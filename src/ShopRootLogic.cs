/*
 * Shop screen that lists balls or blocks for the player to pick and shows a 3D preview of the
 * picked one. Reset, OnClickBallBtn and OnClickBlockBtn share one path. They build the data list,
 * which is all shop data for the type when GameDefine.IsShowAllItem is set and the player's own
 * IDs otherwise. Then they lay the list out, select the cell matching the current ball or block,
 * scroll to it and refresh the bonus labels. Selecting saves the choice to PlayerData at once, but
 * the preview is built half a second later. While the screen is enabled, the banner is hidden and
 * camera bloom is disabled; closing restores both.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopRootLogic : UIBase<ShopRootLogic> 
{
	public UILabel GoldLabel;
	public ShopTableItem TableRoot;
	public List<ShopItem> ShopItemList;
	public ScaleUI ScaleRoot;
	public Transform SelectObjRoot;

	public GameObject CurChooseObj;

	public UIToggle BallToggle;
	public UIToggle BlockToggle;
	public UILabel BallCountLabel;
	public UILabel BlockCountLabel;

	public UILabel BallPercentLabel;
	public UILabel BlockPercentLabel;

	public UIScrollBar ShopScrollBar;
	public UIScrollView ShopScrollView;
	
	private List<ShopData> mCurShopDataList = new List<ShopData>();

	private ShopItem mCurSelectItem;

	private int curSelectIndex;

	private SelfBloom mMainCamBloom;

	// 列表初始化个数
	private int curUpdateItemCount;

	/// <summary>
	/// COUNT means no tab has been chosen yet. Reset turns it into BALL the first time and keeps
	/// the last tab after that.
	/// </summary>
	private SHOP_TYPE mCurType = SHOP_TYPE.COUNT;

	public Material PicMat;

	#region 切换动画变量
	private bool isSwitching;
	private bool inverseFlag;
	/// <summary>
	/// pCount is the _Phase value written to PicMat. During a switch it runs from 1 down to 0 and
	/// back up to 1.
	/// </summary>
	private float pCount;
	#endregion

	/// <summary>
	/// SelectItem reuses this one handle, so a new selection cancels a preview build that is still
	/// pending.
	/// </summary>
	private vp_Timer.Handle handle = new vp_Timer.Handle();

	public void OnClickBackBtn()
	{
		CloseUI(UIInfo.ShopRoot,()=>
		        {
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.MainRoot, (a,b)=>
			                                          {SingletonUnity<MainRootLogic>.Instance.Reset();});
		});
	}

	/// <summary>
	/// 重置界面
	/// </summary>
	public void Reset ()
	{
		OnShowAction();

		if(mCurType == SHOP_TYPE.COUNT)
		{
			mCurType = SHOP_TYPE.BALL;
		}
		
		int curId = 0;
		if(mCurType == SHOP_TYPE.BALL)
		{
			curId = PlayerData.CurBall;
		}
		else
		{
			curId = PlayerData.CurBlock;
		}

		curUpdateItemCount = 0;

		if(GameDefine.IsShowAllItem)
		{
			mCurShopDataList = DataManager.GetShopDataByType(mCurType);
		}
		else
		{
			UpdateCurDataList();
		}

		UpdateShopList(mCurShopDataList, curId);

		// The search runs over cells, where cell 0 is the random entry, so curSelectIndex is a
		// cell index. If no cell matches curId, nothing is selected and curSelectIndex keeps its
		// old value.
		for(int i = 0; i < ShopItemList.Count; i++)
		{
			if(curId == ShopItemList[i].CurData.ID)
			{
				SelectItem(ShopItemList[i]);
				curSelectIndex = i;
				break;
			}
		}

		UpdateScrollView();

		UpdateTypeLabel(mCurType);

		GoldLabel.text = PlayerData.Gold.ToString();

		// The bloom component is fetched from the main camera once and cached. CloseUI relies on
		// this field, so Reset must run before the screen closes.
		if(mMainCamBloom == null)
		{
			mMainCamBloom = Camera.main.gameObject.GetComponent<SelfBloom>();
		}

		mMainCamBloom.enabled = false;

		SingletonUnity<BlackScreen>.Instance.WhiteScreen();

		// OnShow unlocks Escape when the show tweens end, and this timer also unlocks it 0.6
		// seconds after Reset.
		vp_Timer.In(0.6f, ()=>{isLockEscape = false;});
	}

	/// <summary>
	/// 更新道具列表
	/// </summary>
	public void UpdateShopList (List<ShopData> dataList, int selectId)
	{
		// The grid needs one cell per data entry plus cell 0 for the random pick. Clones of cell 0
		// make up any shortfall: 10 entries with 6 cells adds 5 clones. Cells are never removed;
		// surplus cells are hidden further down.
		if(ShopItemList.Count < dataList.Count + 1)
		{
			int addCount = dataList.Count - ShopItemList.Count + 1;
			for(int i = 0; i < addCount; i++)
			{
				GameObject temp = Instantiate(ShopItemList[0].gameObject) as GameObject;
				temp.transform.parent = ShopItemList[0].transform.parent;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localScale = Vector3.one;
				// Each clone is named after the index it takes in the list, in two digits, e.g.
				// 07.
				temp.name = string.Format("{0:D2}", ShopItemList.Count);
				ShopItem item = temp.GetComponent<ShopItem>();
				ShopItemList.Add(item);
			}
		}

		// Cell 0 always gets a made-up entry with ID -2 that stands for a random pick, and its
		// icon depends on the current tab.
		ShopData data = new ShopData();
		data.ID = -2;
		if(mCurType == SHOP_TYPE.BLOCK)
		{
			data.ObjName = "P0";
		}
		else
		{
			data.ObjName = "B0";
		}

		data.Type = 0;

		ShopItemList[0].Reset(data, true);

		for(int i = 1; i < ShopItemList.Count; i++)
		{
			if(i - 1 < dataList.Count)
			{
				ShopItemList[i].gameObject.SetActive(true);
				ShopItemList[i].Reset(dataList[i - 1], true);
			}
			else
			{
				ShopItemList[i].gameObject.SetActive(false);
			}
		}

		// TableRoot positions only active children, so hiding the surplus cells first keeps the
		// grid free of gaps.
		TableRoot.Reset();
	}

	/// <summary>
	/// 选中某个道具
	/// </summary>
	public void SelectItem (ShopItem item)
	{
		// Starts the _Phase animation that UpdateSwitch plays each frame.
		SwitchItem();

		if(mCurSelectItem != null)
		{
			mCurSelectItem.SelectItem(false);
		}
		mCurSelectItem = item;
		mCurSelectItem.SelectItem(true);

		// Cancelling the pending build means rapid clicks build a preview only for the last item
		// selected.
		handle.Cancel();

		if(mCurType == SHOP_TYPE.BALL)
		{
			PlayerData.SetBall(item.CurData.ID);
		}
		else
		{
			PlayerData.SetBlock(item.CurData.ID);
			// For blocks, the board lines are reset with the stored block right away, and again
			// when the preview is built.
			SingletonUnity<BoardLineManager>.Instance.Reset(GameManager.PlayerData.BlockId);
		}

		vp_Timer.In(0.5f, ()=>
	    {
			if(CurChooseObj != null)
			{
				Destroy(CurChooseObj);
				CurChooseObj = null;
			}

			// ID -2 builds the random preview from a copy of the current data list passed through
			// ListTool.GetRandomList, so mCurShopDataList itself is never handed over.
			if(item.CurData.ID == -2)
			{
				CurChooseObj = ResourcesManager.LoadAndInstantiate(string.Format("Balls/RandomItem")) as GameObject;
				SelectObjRoot.transform.localScale = Vector3.one * 100f;
				
				RandomItemCtl temp = CurChooseObj.GetComponent<RandomItemCtl>();
				List<ShopData> dataList = new List<ShopData>(mCurShopDataList);
				temp.Reset(ListTool.GetRandomList(dataList));
			}
			else if(item.CurData.Type == 0)
			{
				CurChooseObj = ResourcesManager.LoadAndInstantiate(string.Format("Balls/{0}", item.CurData.ObjName)) as GameObject;
				SelectObjRoot.transform.localScale = Vector3.one * 100f;

				// The alpha of _Color is forced to 1 so the preview is opaque. sharedMaterial is
				// the material asset itself, so every renderer that uses it sees the change.
				Material mat = CurChooseObj.GetComponent<MeshRenderer>().sharedMaterial;
				Color matColor = mat.GetColor("_Color");
				mat.SetColor("_Color", new Color(matColor.r, matColor.g, matColor.b, 1f));

				// For this one ID, the first two child particle systems get lower start speed and
				// size.
				if(item.CurData.ID == 2007)
				{
					ParticleSystem temp = CurChooseObj.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
					temp.startSpeed = 0.2f;
					temp.startSize = 0.3f;

					temp = CurChooseObj.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>();
					temp.startSpeed = 0.2f;
					temp.startSize = 0.3f;
				}
			}
			else
			{
				CurChooseObj = ResourcesManager.LoadAndInstantiate(string.Format("ShowBlocks/{0}", item.CurData.ObjName)) as GameObject;
				CurChooseObj.transform.GetChild(0).localScale = new Vector3(0.7f,0.1f,0.15f);
				SingletonUnity<BoardLineManager>.Instance.Reset(GameManager.PlayerData.BlockId);
			}
			
			// The preview is placed under SelectObjRoot at unit scale and zero position. Balls
			// keep identity rotation, while blocks get a fixed tilt.
			if(CurChooseObj != null)
			{
				NGUITools.SetLayer(CurChooseObj, 16);
				CurChooseObj.transform.parent = SelectObjRoot;
				CurChooseObj.transform.localScale = Vector3.one;
				CurChooseObj.transform.localPosition = Vector3.zero;
				
				if(item.CurData.Type == 0)
				{
					CurChooseObj.transform.localRotation = Quaternion.identity;
				}
				else
				{
					CurChooseObj.transform.localEulerAngles = new Vector3(-8.4f, 180f, 35.7f);
				}
			}
		
		}, handle);
	}

	/// <summary>
	/// 按下球按钮
	/// </summary>
	public void OnClickBallBtn()
	{
		// The ball tab returns early when it is already active, whereas OnClickBlockBtn always
		// rebuilds.
		if(mCurType == SHOP_TYPE.BALL)
		{
			return;
		}

		mCurType = SHOP_TYPE.BALL;
		
		curUpdateItemCount = 0;

		int curId = 0;
		curId = PlayerData.CurBall;

		if(GameDefine.IsShowAllItem)
		{
			mCurShopDataList = DataManager.GetShopDataByType(mCurType);
		}
		else
		{
			UpdateCurDataList();
		}

		UpdateShopList(mCurShopDataList, curId);

		for(int i = 0; i < ShopItemList.Count; i++)
		{
			if(curId == ShopItemList[i].CurData.ID)
			{
				curSelectIndex = i;
				SelectItem(ShopItemList[i]);
				break;
			}
		}

		UpdateScrollView();

		UpdateTypeLabel(mCurType);
	}

	/// <summary>
	/// Maps the selected cell to a vertical drag amount, assuming three cells per row and integer
	/// division. With 12 entries and index 7, 7 &gt; 6 gives (2+1)/4 = 0.75, while index 5 gives
	/// 1/4 = 0.25. Lists under 9 entries, and selections in cells 0–3, stay at the top.
	/// </summary>
	public void UpdateScrollView()
	{
		float dragPercent = 0f;

		if(mCurShopDataList.Count < 9)
		{
			dragPercent = 0f;
		}
		else if(curSelectIndex <= 3)
		{
			dragPercent = 0f;
		}
		else if(curSelectIndex > mCurShopDataList.Count / 2)
		{
			dragPercent = (float)(curSelectIndex / 3 + 1) / (float)(mCurShopDataList.Count / 3);
		}
		else
		{
			dragPercent = (float)(curSelectIndex / 3) / (float)(mCurShopDataList.Count / 3);
		}

		// The calls alternate updateScrollbars off and on, so the position is applied and the
		// scrollbar is synced to it.
		ShopScrollView.SetDragAmount(0.5f, dragPercent,false);
		ShopScrollView.SetDragAmount(0.5f, dragPercent,true);
		ShopScrollView.SetDragAmount(0.5f, dragPercent,false);
		ShopScrollView.SetDragAmount(0.5f, dragPercent,true);
	}

	/// <summary>
	/// 按下方块按钮
	/// </summary>
	public void OnClickBlockBtn()
	{
		mCurType = SHOP_TYPE.BLOCK;

		curUpdateItemCount = 0;

		int curId = 0;
		curId = PlayerData.CurBlock;

		if(GameDefine.IsShowAllItem)
		{
			mCurShopDataList = DataManager.GetShopDataByType(mCurType);
		}
		else
		{
			UpdateCurDataList();
		}

		UpdateShopList(mCurShopDataList, curId);

		for(int i = 0; i < ShopItemList.Count; i++)
		{
			if(curId == ShopItemList[i].CurData.ID)
			{
				SelectItem(ShopItemList[i]);
				curSelectIndex = i;
				break;
			}
		}

		UpdateScrollView();

		UpdateTypeLabel(mCurType);
	}

	/// <summary>
	/// Builds the owned-only list by looking up each stored ID, in the order PlayerData keeps them.
	/// </summary>
	private void UpdateCurDataList()
	{
		mCurShopDataList.Clear();
		if(mCurType == SHOP_TYPE.BALL)
		{
			for(int i = 0; i < PlayerData.GetBallIdList.Count; i++)
			{
				mCurShopDataList.Add(DataManager.GetShopDataById(PlayerData.GetBallIdList[i]));
			}
		}
		else if(mCurType == SHOP_TYPE.BLOCK)
		{
			for(int i = 0; i < PlayerData.GetBlockIdList.Count; i++)
			{
				mCurShopDataList.Add(DataManager.GetShopDataById(PlayerData.GetBlockIdList[i]));
			}
		}
	}

	/// <summary>
	/// Turns on the given tab's toggle and fills only that tab's bonus and owned-count labels.
	/// </summary>
	public void UpdateTypeLabel(SHOP_TYPE type)
	{
		switch(type)
		{
		case SHOP_TYPE.BLOCK:
			BlockToggle.value = true;
			BlockCountLabel.text = string.Format ("SCORE BONUS: {0}%", PlayerData.GetBlockAddtionInt());
			BlockPercentLabel.text = string.Format ("{0}/{1}", PlayerData.GetBlockNum, PlayerData.AllBlockNum);

			break;

		case SHOP_TYPE.BALL:
			BallToggle.value = true;
			BallCountLabel.text = string.Format ("SCORE BONUS: {0}%", PlayerData.GetBallAddtionInt());
			BallPercentLabel.text = string.Format ("{0}/{1}", PlayerData.GetBallNum, PlayerData.AllBallNum);

			break;
		}
	}

	public void OnClickShopBtn()
	{
		// 打开抽奖
		CloseUI(UIInfo.ShopRoot, ()=>
		        {
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.LotteryRoot, (a, b)=>
			                                          {SingletonUnity<LotteryRootLogic>.Instance.Reset(LOTTERY_TYPE.ALL, UIInfo.ShopRoot);});
		});
		// The analytics event is logged at once, before the close tweens finish.
		Platform.flurryLogEventMap(120);
	}

	/// <summary>
	/// Bloom and the gray screen are restored as soon as closing starts, not when the close tweens
	/// end.
	/// </summary>
	public override void CloseUI (UIPathData info, GameDefine.NoParamFunc onFinish)
	{
		base.CloseUI (info, onFinish);

		mMainCamBloom.enabled = true;
		SingletonUnity<BlackScreen>.Instance.GrayScreen();
	}

	#region 道具切换效果
	public void SwitchItem()
	{
		isSwitching = true;
		inverseFlag = false;
		pCount = 1f;
	}

	private void StopSwitch()
	{
		isSwitching = false;
		pCount = 1f;
	}

	/// <summary>
	/// The phase falls from 1 to 0 at 2 per second (0.5 s), then rises back at 3 per second (about
	/// 0.33 s). The frame that crosses 0 writes nothing, and the final frame clamps to exactly 1.
	/// </summary>
	private void UpdateSwitch()
	{
		if(isSwitching)
		{
			if(!inverseFlag)
			{
				// 在旋转变小
				pCount -= 2f * Time.deltaTime;
				if(pCount < 0f)
				{
					inverseFlag = true;
					pCount = 0f;
				}
				else
				{
					PicMat.SetFloat("_Phase", pCount);
				}
			}
			else
			{
				// 在旋转变大
				pCount += 3f * Time.deltaTime;
				if(pCount < 1f)
				{
					PicMat.SetFloat("_Phase", pCount);
				}
				else
				{
					pCount = 1f;
					PicMat.SetFloat("_Phase", pCount);
					isSwitching = false;
				}
			}
		}
	}
	#endregion

	// Update is called once per frame
	void Update () 
	{
		if(curUpdateItemCount < mCurShopDataList.Count / 2 + 1)
		{
			curUpdateItemCount++;
		}

		if(!isLockEscape && Input.GetKeyUp(KeyCode.Escape) && !SingletonUnity<GetRewardLogic>.IsActive)
		{
			OnClickBackBtn();
		}		

		UpdateSwitch();
	}

	void OnEnable()
	{
		Platform.showBanner (false);
	}

	void OnDisable(){
		Platform.showBanner (true);
	}
}
