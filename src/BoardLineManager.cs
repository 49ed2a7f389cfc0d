/*
 * Builds the track ahead of the player from pooled blocks and keeps pairs of pillars beside it.
 * Reset creates the pools, recycles live blocks, rewinds a generation cursor (mCurXPos, mCurYPos,
 * mCurZPos) and pre-builds five rows. After that, UpdateGame adds a row whenever the cursor is
 * within ShowBoardDis of the player's z. Each placed block moves the shared cursor down in y and
 * forward in z, so the track descends. Query methods scan BlockPoolGroup.EnableList by z or by the
 * row index stamped through SetIndex. Materials are captured when blocks are created, so Reset
 * must run before generation or highlighting.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Reached elsewhere through SingletonUnity&lt;BoardLineManager&gt;.Instance, and RefreshBoardLine
/// also gets BoosterBlockPool through that instance.
/// </summary>
public class BoardLineManager : SingletonUnity<BoardLineManager> {

	#region object pool
	public SimplePool<TrampolineBlock> TrampolinePool;
	public SimplePool<BoosterBlock> BoosterBlockPool;
	public SimplePoolGroup<int, GameObject> PillarPoolGroup;
	/// <summary>
	/// Keyed by block type: 0 is the flat BoardLine, and any other key loads CurveBlock/{type}.
	/// RefreshBoardLine asks for types 0, 4 and 5, and EnableList holds the live blocks that every
	/// query walks.
	/// </summary>
	public SimplePoolGroup<int, BlockRoot> BlockPoolGroup;
	public SimplePool<GoldItem> GoldItemPool;
	#endregion

	#region parameter
	/// <summary>
	/// Block type from the previous Reset. A different value clears every per-type list in
	/// BlockPoolGroup.ObjPoolDic and may reload the booster texture.
	/// </summary>
	private int mCurBlockType;
    private string mBoosterName;
	#endregion
	
	#region render
	/// <summary>
	/// The player whose z position decides when rows and pillars are generated. It must be assigned
	/// before Reset or UpdateGame runs.
	/// </summary>
	public PlayerCtl PlayerCtl2;
	#endregion

	#region private var
    /// <summary>
    /// Count of rows generated since Reset, raised once per row inside RefreshBoardLine. It drives
    /// the difficulty thresholds (10 and HardModeIndex) and is stamped on each block so rows can
    /// later be found by index.
    /// </summary>
    public int BoardIndex
    {
        get { return mBoardIndex; }
        set { mBoardIndex = value; }
    }

    private int mBoardIndex = -1;
	private int mCurBlock = -1;
	
	/// <summary>
	/// How far ahead of the player's z new rows are generated; pillars use this distance plus 60.
	/// </summary>
	private float ShowBoardDis;
	private float xPillarDis;
	private float zPillarDis;
	private float yPillarMinDis;
	private float yPillarMaxDis;
	/// <summary>
	/// z of the next pillar pair. Reset sets it to -80 and each pair moves it forward by
	/// zPillarDis.
	/// </summary>
	private float mPillarZPos;	
	
	private int CoinRate;
	
	/// <summary>
	/// Rows whose BoardIndex is above this are hard mode: random widths, swinging boards, and curve
	/// and U blocks.
	/// </summary>
	private int HardModeIndex;
	
	private float BlockRangeX;
	private float BlockSizeX;
	private float BlockSizeY;
	private float BlockSizeZ;
	private float BlockLength;
	private float BoardSpaceY;
	private float BoardSpaceZ;
	/// <summary>
	/// Bounds the base x of swinging blocks, while BlockRangeX bounds how far each swing may reach.
	/// </summary>
	private float BoardSettingMovePosX;

    private float CurveBlockRateX1;
    private float CurveBlockRateX2;

	#endregion
	
	private ConfigItem config;
	/// <summary>
	/// Generation cursor, rewound by Reset to x 0, y -40, z 10. Every block lowers y and advances z
	/// from here.
	/// </summary>
	private float mCurXPos = 0;
	private float mCurZPos = 0;
	private float mCurYPos = 0;
	/// <summary>
	/// Countdown to the next high-jump roll. It is reloaded from config only when a high jump
	/// actually happens, so after a failed roll every later row rolls again.
	/// </summary>
	private int mHighJumpCount;
	//parameters
	private int mHighJumpRate;
	private int mUBlockCount;
	private int mUBlockRate;
	/// <summary>
	/// Countdown before curve-block runs may start, reloaded from config when a run starts.
	/// </summary>
	private int mJumpBlockCount;
	private int mJumpBlockRate;
	private int mJumpBlockLastMin;
	private int mJumpBlockLastMax;
	/// <summary>
	/// Rows still left in the current curve-block run. Each RefreshBoardLine call decrements it and
	/// keeps curve blocks coming while it was above zero.
	/// </summary>
	private int mJumpBlockLastCount;
	
	/// <summary>
	/// Reused buffer that UpdateTutorialLine fills on every call.
	/// </summary>
	List<Vector3> mPlayerTutorialPosList = new List<Vector3>();

    #region level
    /// <summary>
    /// In LEVEL mode, once the cursor's z passes this value, the next row places the finish line
    /// instead of blocks.
    /// </summary>
    public float LevelDistance;
	public FinishLine FinishLineObj;
	#endregion

    /// <summary>
    /// BrightMat holds copies of NormalMat, and only element 0 gets a lighter tint. StopMoveLine
    /// and ReturnColor swap between the two arrays.
    /// </summary>
    public Material[] BrightMat;
    public Material[] NormalMat;
    public Material TargetMat;

    public Material TrampoLineMat;
    /// <summary>
    /// Taken from the first curve block with LineType 3. The bright copies differ only in the alpha
    /// of element 0 (90 against 20).
    /// </summary>
    public Material[] NormalJumpMat;
    public Material[] BrightJumpMat;
	
	/// <summary>
	/// Once set, RefreshBoardLine does nothing until Reset clears it.
	/// </summary>
	bool FinishFlag = false;
	
	/// <summary>
	/// Remembered so that rows generated later match the current centre-marker state.
	/// </summary>
	bool mShowCenterObjFlag = false;

    public Material BoosterMat;

    public int mHardModeDis = 0;

    /// <summary>
    /// Must be set before UpdateTutorialLine is called.
    /// </summary>
    public SelfLineRender TutorialLineEffect = null;

	void Start () {
	}

	#region Public Func
	
	
	/// <summary>
	/// Blocks are destroyed and recycled one at a time from the end of EnableList, which keeps the
	/// remaining indices valid. Boosters and trampolines are destroyed in place and then returned
	/// together by RecycleAll. Pillars and gold are not touched.
	/// </summary>
	public void ClearBlock()
	{
		for(int i = BlockPoolGroup.EnableList.Count - 1; i >= 0; i--)
		{
			BlockPoolGroup.EnableList[i].Destroy(true);
            BlockPoolGroup.Recycle(BlockPoolGroup.EnableList[i], BlockPoolGroup.EnableList[i].BlockType);
		}
		for(int i = 0; i < BoosterBlockPool.EnableObjList.Count; i++)
		{
			BoosterBlockPool.EnableObjList[i].Destroy(true);
		}
		BoosterBlockPool.RecycleAll();
		
		for(int i = 0; i < TrampolinePool.EnableObjList.Count; i++)
		{
			TrampolinePool.EnableObjList[i].Destroy(true);
		}
		TrampolinePool.RecycleAll();
	}
	
	/// <summary>
	/// Prepares a fresh run: it creates any missing pools, returns live blocks, rewinds the cursor
	/// and counters, reloads config, and pre-generates rows and pillars. It also recolours the jump
	/// materials for the player's chosen block.
	/// </summary>
	public void Reset(int blockType)
	{
		if(TrampolinePool == null)
		{
			TrampolinePool = new SimplePool<TrampolineBlock>();
			TrampolinePool.Reset(CreateTrampoline, DestroyTrampoline, 30);
		}
		if(BoosterBlockPool == null)
		{
			BoosterBlockPool = new SimplePool<BoosterBlock>();
			BoosterBlockPool.Reset(CreateBoosterBlock, DestroyBoosterBlock, 30);
		}
		if(PillarPoolGroup == null)
		{
			PillarPoolGroup = new SimplePoolGroup<int, GameObject>();
			PillarPoolGroup.Reset(CreatePillarPool, DestroyPillarPool, 4);
		}
		if(GoldItemPool == null)
		{
			GoldItemPool = new SimplePool<GoldItem>();
			GoldItemPool.Reset(CreateGoldItem, DestroyGoldItem, 40);
		}

        if (BlockPoolGroup == null)
        {
            BlockPoolGroup = new SimplePoolGroup<int, BlockRoot>();
            BlockPoolGroup.Reset(CreateBlockPoolGroup, DestroyBlockPoolGroup, 40);
        }
		
		// Walked backwards for the same reason as in ClearBlock.
		for(int i = BlockPoolGroup.EnableList.Count - 1; i >= 0; i--)
		{
			BlockPoolGroup.EnableList[i].Destroy(true);
            BlockPoolGroup.Recycle(BlockPoolGroup.EnableList[i], BlockPoolGroup.EnableList[i].BlockType);
		}
		
		
		// Shop entry for the player's chosen block. It supplies the booster texture name and the
		// jump and effect colours.
		ShopData blockShopData = DataManager.GetShopDataById(GameManager.Instance.PlayerData.BlockId);
		if(mCurBlockType != blockType)
		{
			mCurBlockType = blockType;
            // The keys are copied into a list before the loop.
            List<int> keyList = new List<int>(BlockPoolGroup.ObjPoolDic.Keys);
            for (int i = 0; i < keyList.Count; i++)
            {
                BlockPoolGroup.ObjPoolDic[keyList[i]].Clear();
            }


            if (!blockShopData.BoosterName.Equals(mBoosterName))
            {
                // The texture goes onto the shared BoosterMat, so every renderer that uses that
                // material shows it.
                Texture2D tex = Resources.Load(string.Format("CurveBlock/{0}", blockShopData.BoosterName)) as Texture2D;
                BoosterMat.SetTexture("_MainTex", tex);
            }
		}

       
		for(int i = 0; i < BoosterBlockPool.EnableObjList.Count; i++)
		{
			BoosterBlockPool.EnableObjList[i].Destroy(true);
		}
		BoosterBlockPool.RecycleAll();
		
		
		for(int i = 0; i < TrampolinePool.EnableObjList.Count; i++)
		{
			TrampolinePool.EnableObjList[i].Destroy(true);
		}
		TrampolinePool.RecycleAll();
		
		// Pillars are only deactivated here, not returned to their pool.
		for(int i = 0; i < PillarPoolGroup.EnableList.Count; i++)
		{
			PillarPoolGroup.EnableList[i].gameObject.SetActive(false);
		}
		
		
		// Blocks start at y -40, z 10, and pillars start 80 units behind the origin.
		mCurXPos = 0;
		mCurZPos = 10;
		mCurYPos = -40;
		mPillarZPos = -80;
		BoardIndex = 0;
		mJumpBlockLastCount = 0;
		
		// With the fallback height back at 0, the first pillar placed away from any block stands
		// at y 0.
		preheightPos = 0;
		
		// Must come before RefreshBoardLine, which reads the sizes, rates and config copied here.
		InitData();
		FinishFlag = false;
		if(FinishLineObj != null)
		{
			// The finish line from the previous run is destroyed outright, not pooled.
			GameObject.Destroy(FinishLineObj.gameObject);
		}
		// Five rows are generated up front. Each FlashPillar call places a pair only if
		// mPillarZPos is close enough to the player, so fewer than five pairs may appear.
		for(int i = 0; i < 5; i++)
		{
			RefreshBoardLine();
            FlashPillar();
		}


		if (TrampoLineMat != null)
		{
		}

		if (NormalJumpMat != null && NormalJumpMat.Length > 0)
		{
			// Normal jump tint uses alpha 20/255 and bright uses 90/255, matching the values set
			// when the jump materials were first created.
			NormalJumpMat[0].SetColor("_TintColor", new Color(blockShopData.JumpColorR1 / 255f, blockShopData.JumpColorG1 / 255f, blockShopData.JumpColorB1 / 255f, 20f / 255f));
			NormalJumpMat[1].color = new Color(blockShopData.JumpColorR2 / 255f, blockShopData.JumpColorG2 / 255f, blockShopData.JumpColorB2 / 255f, 255f / 255f);
			BrightJumpMat[0].SetColor("_TintColor", new Color(blockShopData.JumpColorR1 / 255f, blockShopData.JumpColorG1 / 255f, blockShopData.JumpColorB1 / 255f, 90f / 255f));
			BrightJumpMat[1].color = new Color(blockShopData.JumpColorR2 / 255f, blockShopData.JumpColorG2 / 255f, blockShopData.JumpColorB2 / 255f, 255f / 255f);
		}

		
		// Also clears mShowCenterObjFlag, so new rows start without the centre marker.
		DisableCenterObj();

        PlayerCtl2.ResetMat();
        PlayerCtl2.UpdateMat();
        PlayerCtl2.ShowDis = GameDefine.BlockAppearDis;
    }

    /// <summary>
    /// Copies ConfigItem values into fields. Reset calls it every time, so config changes take
    /// effect on the next Reset.
    /// </summary>
    public void InitData()
    {
        config = SingletonUnity<ConfigItem>.Instance;

        ShowBoardDis = config.BlockCreateZDis;
        xPillarDis = config.PillarXDis;
        zPillarDis = config.PillarZDis;
        yPillarMinDis = config.PillarYMinDis;
        yPillarMaxDis = config.PillarYMaxDis;
        CoinRate = config.CoinRate;
        HardModeIndex = config.HardModeIndex;

        mHighJumpCount = config.HighJumpCount;
        mHighJumpRate = config.HighJumpRate;
        mJumpBlockCount = config.Jump_BlockCount;
        mJumpBlockLastMin = config.Jump_BlockLastMin;
        mJumpBlockLastMax = config.Jump_BlockLastMax;
        mJumpBlockRate = config.Jump_BlockRate;
        mUBlockCount = config.U_BlockCount;
        mUBlockRate = config.U_BlockRate;

        BlockRangeX = config.BlockRangeX;
        BoardSettingMovePosX = config.BlockSettingMovePosX;
        BlockSizeX = config.BlockSizeX;
        BlockSizeY = config.BlockSizeY;
        BlockSizeZ = config.BlockSizeZ;
        // Diagonal of a block's side profile. For BlockSizeY 3 and BlockSizeZ 4 it is 5.
        BlockLength = Mathf.Sqrt(BlockSizeZ * BlockSizeZ + BlockSizeY * BlockSizeY);

        BoardSpaceY = config.BlockSpaceY;
        BoardSpaceZ = config.BlockSpaceZ;

        CurveBlockRateX1 = config.CurveBlockRateX1;
        CurveBlockRateX2 = config.CurveBlockRateX2;

    }

    #endregion
    #region create/destroy callback
    /// <summary>
    /// Pool factory: a null item means a new board is loaded from Resources with the chosen block
    /// model attached, and otherwise the given item is cloned.
    /// </summary>
    public BoardLine CreateBoardLine(object data, BoardLine item)
	{
		//first call
		if(item == null)
		{
            GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/BoardLine") as GameObject;
			BoardLine newLine = prefab.GetComponent<BoardLine>();
			newLine.ItemType = GAME_ITEM.BOARD_LINE;

            ShopData blockShopData = DataManager.GetShopDataById(GameManager.Instance.PlayerData.BlockId);

            GameObject blockPrefab = ResourcesManager.LoadAndInstantiate(string.Format("Blocks/{0}", blockShopData.ObjName)) as GameObject;
            blockPrefab.transform.parent = newLine.BoardItem.transform;
            blockPrefab.transform.localPosition = new Vector3(0, 0, 0);
            blockPrefab.transform.GetChild(0).localScale = new Vector3(6, 1, 15.63f);

            return newLine;
		}
		//cycle instance
		else
		{
			GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
			BoardLine line = obj.GetComponent<BoardLine>();
			line.ItemType = GAME_ITEM.BOARD_LINE;
			
			return line;
		}
	}
	
	/// <summary>
	/// Attachments are unparented before the line is destroyed; Unity destroys child objects
	/// together with their parent.
	/// </summary>
	public void DestroyBoardLine(BoardLine line)
	{
		if(line.Booster != null)
		{
			line.Booster.transform.parent = null;
			line.Booster.Destroy(true);	
		}
		if(line.Trampoline != null)
		{
			line.Trampoline.transform.parent = null;
			line.Trampoline.Destroy(true);	
		}
		if(line.GoldList.Count > 0)
		{
			for(int i = 0; i < line.GoldList.Count; i++)
			{
				line.GoldList[i].transform.parent = null;
				line.GoldList[i].Destroy(true);
			}
			line.GoldList.Clear();
		}

        GameObject.Destroy(line.gameObject);
	}
	
	/// <summary>
	/// The first trampoline's material is stored in TrampoLineMat, and later clones are given it as
	/// their shared material.
	/// </summary>
	public TrampolineBlock CreateTrampoline(object data, TrampolineBlock item)
	{
		//first call
		if(item == null)
		{
            GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/TrampolineBlock") as GameObject;
			TrampolineBlock newTrampoline = prefab.GetComponent<TrampolineBlock>();
			newTrampoline.ItemType = GAME_ITEM.TRAMPOLINE;
			// Captured here so later clones share the first instance's material.
			TrampoLineMat = newTrampoline.Mat;

            ShopData blockShopData = DataManager.GetShopDataById(GameManager.Instance.PlayerData.BlockId);
			 
			return newTrampoline;
		}
		//cycle instance
		else
		{
			GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
			TrampolineBlock trampoline = obj.GetComponent<TrampolineBlock>();
			trampoline.ItemType = GAME_ITEM.TRAMPOLINE;
			trampoline.MRender.sharedMaterial = TrampoLineMat;
			return trampoline;
		}
	}
	
	public void DestroyTrampoline(TrampolineBlock trampoline)
	{
		GameObject.Destroy(trampoline.gameObject);
	}
	
	
	
	public BoosterBlock CreateBoosterBlock(object data, BoosterBlock item)
	{
		//first call
		if(item == null)
		{
            GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/BoosterBlock") as GameObject;
			BoosterBlock newBooster = prefab.GetComponent<BoosterBlock>();
			newBooster.ItemType = GAME_ITEM.BOOSTER;
			return newBooster;
		}
		//cycle instance
		else
		{
			GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
			BoosterBlock booster = obj.GetComponent<BoosterBlock>();
			booster.ItemType = GAME_ITEM.BOOSTER;
			return booster;
		}
	}
	
	public void DestroyBoosterBlock(BoosterBlock booster)
	{
		GameObject.Destroy(booster.gameObject);
	}
    
	
	public GoldItem CreateGoldItem(object data, GoldItem item)
	{
		//first call
		if(item == null)
		{
            GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/GoldItem") as GameObject;
			GoldItem newGold = prefab.GetComponent<GoldItem>();
			newGold.ItemType = GAME_ITEM.GOLD_ITEM;
			return newGold;
		}
		//cycle instance
		else
		{
			GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
			GoldItem gold = obj.GetComponent<GoldItem>();
			gold.ItemType = GAME_ITEM.GOLD_ITEM;
			return gold;
		}
	}
	
	public void DestroyGoldItem(GoldItem gold)
	{
		GameObject.Destroy(gold.gameObject);
	}

	/// <summary>
	/// data is the pillar type, 0 to 3 from FlashPillar, and it picks the prefab
	/// GameItems/Pillar{type}.
	/// </summary>
	public GameObject CreatePillarPool(object data, GameObject item)
	{
		//first call
		if(item == null)
		{
            int type = (int)data;
            GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/Pillar" + type.ToString()) as GameObject;
			return prefab;
		}
		//cycle instance
		else
		{
			GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
			return obj;
		}

				
	}
	
	public void DestroyPillarPool(GameObject pillar)
	{
		GameObject.Destroy(pillar.gameObject);
	}


    /// <summary>
    /// A new type-0 block also sets NormalMat and builds BrightMat. Curve types choose materials by
    /// LineType: 2 takes NormalMat as it stands, so it relies on a type-0 block having been created
    /// earlier, and 3 builds the jump material sets.
    /// </summary>
    public BlockRoot CreateBlockPoolGroup(object data, BlockRoot item)
    {
        int type = (int)data;
        //first call
        if (item == null)
        {
            if (type == 0)
            {
                GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/BoardLine") as GameObject;
                BoardLine newLine = prefab.GetComponent<BoardLine>();
                newLine.ItemType = GAME_ITEM.BOARD_LINE;
                newLine.BlockType = type;

                ShopData blockShopData = DataManager.GetShopDataById(GameManager.Instance.PlayerData.BlockId);

                GameObject blockPrefab = ResourcesManager.LoadAndInstantiate(string.Format("Blocks/{0}", blockShopData.ObjName)) as GameObject;
                blockPrefab.transform.parent = newLine.BoardItem.transform;
                blockPrefab.transform.localPosition = new Vector3(0, 0, 0);
                blockPrefab.transform.GetChild(0).localScale = new Vector3(6, 1, 15.63f);

                // NormalMat is the shared array from this first board's renderer, so tinting it
                // affects every board that uses it.
                NormalMat = newLine.BoardItem.GetComponentInChildren<MeshRenderer>().sharedMaterials;
                BrightMat = new Material[NormalMat.Length];
                for (int i = 0; i < NormalMat.Length; i++)
                { BrightMat[i] = Material.Instantiate(NormalMat[i]) as Material;
                }
                // Only element 0 is brightened, to a 0.72 grey tint at full alpha.
                BrightMat[0].SetColor("_TintColor", new Color(0.72f, 0.72f, 0.72f, 255 / 255f));
                TargetMat = NormalMat[0];

                // The block's effect tint comes from the shop's effect colour, scaled from 0–255
                // to 0–1.
                newLine.Effect.renderer.sharedMaterial.SetColor("_TintColor",
                   new Color(blockShopData.EffectColorR / 255f, blockShopData.EffectColorG / 255f, blockShopData.EffectColorB / 255f, 255f / 255f));
                

                return newLine;
            }
            else
            {
                ShopData blockShopData = DataManager.GetShopDataById(GameManager.Instance.PlayerData.BlockId);

                GameObject prefab = ResourcesManager.LoadAndInstantiate(string.Format("CurveBlock/{0}", type)) as GameObject;
                CurveLine newLine = prefab.GetComponent<CurveLine>();

                newLine.ItemType = GAME_ITEM.BOARD_LINE;
                newLine.BlockType = type;
                if (newLine.LineType == 2)
                {
                    
                    newLine.MRender.sharedMaterials = NormalMat;
                }
                else if (newLine.LineType == 3)
                {
                    NormalJumpMat = new Material[2];
                    NormalJumpMat[0] = newLine.JumpMat1;
                    NormalJumpMat[1] = newLine.JumpMat2;
                    NormalJumpMat[0].SetColor("_TintColor", new Color(blockShopData.JumpColorR1 / 255f, blockShopData.JumpColorG1 / 255f, blockShopData.JumpColorB1 / 255f, 20f / 255f));
                    NormalJumpMat[1].color = new Color(blockShopData.JumpColorR2 / 255f, blockShopData.JumpColorG2 / 255f, blockShopData.JumpColorB2 / 255f, 255f / 255f);
                    BrightJumpMat = new Material[2];
                    BrightJumpMat[0] = Material.Instantiate(NormalJumpMat[0]) as Material;
                    BrightJumpMat[1] = Material.Instantiate(NormalJumpMat[1]) as Material;

                    BrightJumpMat[0].SetColor("_TintColor", new Color(blockShopData.JumpColorR1 / 255f, blockShopData.JumpColorG1 / 255f, blockShopData.JumpColorB1 / 255f, 90f / 255f));
                }
                newLine.Effect.renderer.sharedMaterial.SetColor("_TintColor",
                    new Color(blockShopData.EffectColorR / 255f, blockShopData.EffectColorG / 255f, blockShopData.EffectColorB / 255f, 255f / 255f));

                return newLine;
            }
        }
        //cycle instance
        else
        {
            // A clone gets its materials reassigned by type, because the source item may have
            // carried bright materials.
            GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
            BlockRoot blockRoot = obj.GetComponent<BlockRoot>();
            if (type == 0)
            {
                BoardLine line = blockRoot as BoardLine;
                // BoardItem is briefly activated because GetComponentInChildren skips inactive
                // objects by default. It is left inactive afterwards, whatever its state was
                // before.
                line.BoardItem.SetActive(true);
                line.BoardItem.GetComponentInChildren<MeshRenderer>().sharedMaterials = NormalMat;
                line.BoardItem.SetActive(false);
            }
            else
            {
                CurveLine line = obj.gameObject.GetComponent<CurveLine>();
                if (line.LineType == 2)
                {
                    line.MRender.sharedMaterials = NormalMat;
                }
                else if (line.LineType == 3)
                {
                    line.MRender.sharedMaterials = NormalJumpMat;
                }
            }
            return blockRoot;
        }
    }

    /// <summary>
    /// Only flat boards (type 0) carry boosters, trampolines and gold, which are detached before
    /// the block is destroyed.
    /// </summary>
    public void DestroyBlockPoolGroup(BlockRoot line)
    {
        if (line.BlockType == 0)
        {
            BoardLine newLine = line as BoardLine;
            if (newLine.Booster != null)
            {
                newLine.Booster.transform.parent = null;
                newLine.Booster.Destroy(true);
            }
            if (newLine.Trampoline != null)
            {
                newLine.Trampoline.transform.parent = null;
                newLine.Trampoline.Destroy(true);
            }
            if (newLine.GoldList.Count > 0)
            {
                for (int i = 0; i < newLine.GoldList.Count; i++)
                {
                    newLine.GoldList[i].transform.parent = null;
                    newLine.GoldList[i].Destroy(true);
                }
            }
        }

        GameObject.Destroy(line.gameObject);
    }
	
	#endregion
	private float preheightPos = 0f;
	private int pillarType = 0;
	#region update
	// return 是否已经刷新出支柱
	public bool FlashPillar()
	{
		
		// A pillar pair is placed when its z is within ShowBoardDis + 60 of the player, which
		// gives it a margin past the row limit.
		if(mPillarZPos - PlayerCtl2.transform.position.z < ShowBoardDis + 60)
		{
			// Height of the first block within 60 units of the pillar's z, or 0 when none is
			// found.
			float height = GetCurLineHeight(mPillarZPos);
			// A result above -1 (including the 0 for "no block") is replaced by the fallback. With
			// no block nearby after Reset, the height becomes 0 and the next fallback becomes
			// -400.
			if(height > -1)
			{
				height = preheightPos;
			}
			preheightPos = height - 400;
			
			int count = 4;
			// pillarType advances twice per call and cycles through 0 to 3, so the right-hand
			// pillar always gets an odd type and the left-hand one an even type.
			pillarType = (pillarType + 1) % count;
			GameObject obj = PillarPoolGroup.Get(pillarType, true, pillarType);
			obj.gameObject.SetActive(true);
			obj.transform.localScale = Vector3.one;
			obj.transform.eulerAngles = new Vector3(0, 0, 0);
			// The pillars mirror each other at ±(PlayerMoveBorder + xPillarDis).
			obj.transform.position = new Vector3(config.PlayerMoveBorder + xPillarDis,height,mPillarZPos);
			
			pillarType = (pillarType + 1) % count;
			obj = PillarPoolGroup.Get(pillarType, true, pillarType);
			obj.gameObject.SetActive(true);
			obj.transform.localScale = Vector3.one;
			obj.transform.position = new Vector3(-config.PlayerMoveBorder - xPillarDis, height, mPillarZPos);
				mPillarZPos += zPillarDis;
			
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Adds at most one RefreshBoardLine group per call, but calls FlashPillar repeatedly until it
	/// stops placing pairs.
	/// </summary>
	public virtual void UpdateGame()
	{
		if(mCurZPos - PlayerCtl2.transform.position.z < ShowBoardDis)
		{
			RefreshBoardLine();
		}
		
		while(FlashPillar());
	}

	/// <summary>
	/// Blocks whose z is below pos contribute the player's x at their own y and z; blocks further
	/// ahead keep their full position. The points follow EnableList order.
	/// </summary>
	public void UpdateTutorialLine(float pos)
	{
		float ZPos = 0;
		mPlayerTutorialPosList.Clear();

		for (int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
			ZPos = BlockPoolGroup.EnableList[i].transform.position.z;
			if (ZPos < pos)
			{
                mPlayerTutorialPosList.Add(new Vector3(PlayerCtl2.transform.position.x, BlockPoolGroup.EnableList[i].transform.position.y, BlockPoolGroup.EnableList[i].transform.position.z));
			}
			else
			{
				mPlayerTutorialPosList.Add(BlockPoolGroup.EnableList[i].transform.position);
			}
		}

		TutorialLineEffect.UpdatePosList(mPlayerTutorialPosList);
	}

	#endregion
	#region sub function
	/// <summary>
	/// Returns the y of the first block in EnableList order whose z is within ±60 of pos, or 0 when
	/// none matches.
	/// </summary>
	public float GetCurLineHeight(float pos)
	{
		float Zpos = 0;
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
            Zpos = BlockPoolGroup.EnableList[i].transform.position.z;
			if(Zpos - 60 < pos && Zpos + 60 > pos)
			{
                return BlockPoolGroup.EnableList[i].transform.position.y;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Narrower ±8 window that matches only flat boards (type 0); returns null when none matches.
	/// </summary>
	public BoardLine GetCurLine(float pos)
	{
		float Zpos = 0;
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
            Zpos = BlockPoolGroup.EnableList[i].transform.position.z;
			if (Zpos - 8 < pos && Zpos + 8 > pos && BlockPoolGroup.EnableList[i].BlockType == 0)
			{
                return BlockPoolGroup.EnableList[i] as BoardLine;
			}
		}
		return null;
	}
    /// <summary>
    /// Returns the first entry in EnableList order whose z exceeds pos, cast to BoardLine, which
    /// gives null for a curve block. If none is beyond pos it falls back to entry 0, which throws
    /// when the list is empty.
    /// </summary>
    public BoardLine GetNearestLine(float pos)
    {
        float Zpos = 0;
        for (int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
        {
            Zpos = BlockPoolGroup.EnableList[i].transform.position.z;
            if (Zpos > pos)
            {
                return BlockPoolGroup.EnableList[i] as BoardLine;
            }
        }
        return BlockPoolGroup.EnableList[0] as BoardLine;
    }
	
	/// <summary>
	/// Averages the heights 120 below two blocks: the one spanning pos (the last match wins) and
	/// the closest one wholly ahead. A missing one defaults to playerYpos. For blocks at y -200 and
	/// -260 the result is (-320 + -380) / 2 = -350.
	/// </summary>
	public float GetLoseHeight(float pos, float playerYpos)
	{
		float curYpos = playerYpos;
		float nextYpos = playerYpos;
		float blockZpos = 0;
		float blockLength = 0;
		float preZpos = float.MaxValue;
		
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
            blockZpos = BlockPoolGroup.EnableList[i].transform.position.z;
            blockLength = BlockPoolGroup.EnableList[i].BlockLength;
			if(blockZpos - blockLength < pos && blockZpos + blockLength > pos)
			{
                curYpos = BlockPoolGroup.EnableList[i].transform.position.y - 120;
			}
			else if(blockZpos - BlockPoolGroup.EnableList[i].BlockLength > pos)
			{
				if(blockZpos < preZpos)
				{
					preZpos = blockZpos;
                    nextYpos = BlockPoolGroup.EnableList[i].transform.position.y - 120;
				}
			}
		}

        
		return (curYpos + nextYpos) / 2;
	}

	/// <summary>
	/// Generates one group of rows. Each row is a finish line, a curve block, a U block, or
	/// boardCountOneLine flat boards laid end to end. After each row a gap and, on a high jump, an
	/// extra drop are added.
	/// </summary>
	public void RefreshBoardLine()
	{
		if(FinishFlag) return;
		int numOneLine = 1;
		int boardCountOneLine = 0;
		// Random.Range with ints excludes the maximum. Before index 10 a row has 1 or 2 boards,
		// and 2-board rows come in groups of 1 to 3 rows; later rows have 3 or 4 boards, one row
		// per call.
		if(BoardIndex < 10)
		{
			boardCountOneLine = Random.Range(1, 3);
			if(boardCountOneLine == 2)
			{
				numOneLine = Random.Range(1, 4);
			}
			else
			{
				numOneLine =1;
			}
		}
		else
		{
            boardCountOneLine = Random.Range(3, 5);
			numOneLine = 1;
		}
		
		if(BoardIndex == 0)
		{
			numOneLine = 1;
			boardCountOneLine = 3;
		}
		
		
		// Decided once for the whole group, before BoardIndex is incremented inside the loop.
		bool isHardMode = BoardIndex > HardModeIndex;
		
		// Shared by every board in the group, so they swing the same way: direction 0 or 1, speed
		// 1–2, reach 5–10.
		int randomZeroOrOne = Random.Range(0, 2);
		
		float randomSpeed = Random.Range(1f, 2f);
		
		int randomRange = Random.Range(5, 11);

		// Fraction of a board's width used as the sideways step after a row.
		float xStepRate = Random.Range(0.5f, 1f);
		
		
		bool isHighJump = false;
		bool hasGold = false;
		//在一定的几率随机生成金币
		bool showGold = Random.Range(0, 100) < CoinRate;
		//随机出现高弹
		if(BoardIndex > 10)
		{
			// The postfix decrement compares the old value. With a count of 2 the values 2, 1 and
			// 0 fail, and the fourth eligible row is the first to roll.
			if(mHighJumpCount-- < 0)
			{
				if(MathUtil.GetRate(mHighJumpRate))
				{
					isHighJump = true;
				}
			}
		}
		
		
		
		//弯曲垫子
		bool isCurveBlock = false;
		// A successful roll sets a length of, for example, 2. This call and the next two give
		// curve blocks (2 and 1 pass the test, 0 fails), so three calls in total. Runs continue
		// even outside hard mode.
		if(mJumpBlockLastCount-- > 0)
		{
			 isCurveBlock = true;
		}
		else if(isHardMode)
		{
			if(mJumpBlockCount-- < 0)
			{
				if(MathUtil.GetRate(mJumpBlockRate))
				{
				 	isCurveBlock = true;
					mJumpBlockLastCount = Random.Range(mJumpBlockLastMin, mJumpBlockLastMax + 1);
					mJumpBlockCount = config.Jump_BlockCount;
				}
			}
		}
		
		bool isUBlock = false;
		//弯曲垫子
		if(isHardMode && !isCurveBlock)
		{
			// U blocks are only rolled when this group is not a curve run, and the countdown
			// reloads only on success.
			if(mUBlockCount-- < 0)
			{
				if(MathUtil.GetRate(mUBlockRate))
				{
				 	isUBlock = true;
					mUBlockCount = config.U_BlockCount;
				}
			}
		}
		
		for(int i = 0; i < numOneLine; i++)
		{
			BoardIndex++;
			// In hard mode each row's width is a random float from 4 to BlockSizeX.
			Vector3 size = new Vector3(isHardMode ? Random.Range(4.0f, BlockSizeX) : BlockSizeX, BlockSizeY, BlockSizeZ);
			
			// The finish test happens per row, after BoardIndex has been incremented. The finish
			// line sits at the cursor and the rest of the group is abandoned.
			if(!FinishFlag)
            {
				if(GameManager.CurGameType == GAME_TYPE.LEVEL)
                {
                    if (mCurZPos > LevelDistance)
                        FinishFlag = true;
				}
			}
			
			
			//如果已经没有空间游戏，则结束这一关
			if(FinishFlag)
			{
				GameObject prefab = ResourcesManager.LoadAndInstantiate("GameItems/FinishLine") as GameObject;
				FinishLineObj = prefab.GetComponent<FinishLine>();
				FinishLineObj.transform.position = new Vector3(0, mCurYPos, mCurZPos);
				FinishLineObj.Reset();
				return;
			}
			//curve
			else if(isCurveBlock)
			{
                int type = 5;
				
				BlockRoot curveLine = BlockPoolGroup.Get(type, true, type);
                curveLine.Reset();
                curveLine.Create(true);
                // The cursor is centred on the block. First it goes down half the height, and z
                // steps back by BoardSpaceZ and forward half the length. Then the same halves are
                // added again, leaving the cursor at the far end. For z 100, gap 5 and length 40,
                // the centre is at 115, then the cursor is at 135 and, after the gap, at 140.
                mCurYPos -= curveLine.BlockHeight / 2;
                mCurZPos = mCurZPos - BoardSpaceZ + curveLine.BlockLength / 2;
								
				
				// Per-type x borders from config.CurveBlockData keep the block inside its own
				// limits.
				curveLine.transform.position = new Vector3(Mathf.Clamp(mCurXPos, config.CurveBlockData[type].LeftBorder, config.CurveBlockData[type].RightBorder), mCurYPos, mCurZPos);
						
				float movePosX = 0;
				// The base x is clamped to ±BoardSettingMovePosX and the swing target to
				// ±BlockRangeX. The sequence moves out, moves back, and ends with
				// Tweener_Tool.Loops.
				movePosX = Mathf.Clamp(curveLine.transform.position.x, -BoardSettingMovePosX, BoardSettingMovePosX);
				if(randomZeroOrOne == 0)
				{
					curveLine.transform.position = new Vector3(movePosX, mCurYPos, mCurZPos);
					curveLine.StopTweens(false);
					curveLine.Sequence(Tween_Move.Move(curveLine, randomSpeed, Mathf.Clamp(movePosX - randomRange, -BlockRangeX, BlockRangeX), mCurYPos, mCurZPos).SetEase(Ease.InOutSine),
					Tween_Move.Move(curveLine, randomSpeed, movePosX, mCurYPos, mCurZPos).SetEase(Ease.InOutSine), Tweener_Tool.Loops(curveLine));
				}
				else if(randomZeroOrOne == 1)
				{
					curveLine.transform.position = new Vector3(movePosX, mCurYPos, mCurZPos);
					curveLine.StopTweens(false);
					curveLine.Sequence(Tween_Move.Move(curveLine, randomSpeed, Mathf.Clamp(movePosX + randomRange, -BlockRangeX, BlockRangeX), mCurYPos, mCurZPos).SetEase(Ease.InOutSine),
					Tween_Move.Move(curveLine, randomSpeed, movePosX, mCurYPos, mCurZPos).SetEase(Ease.InOutSine), Tweener_Tool.Loops(curveLine));
				}
                curveLine.SetIndex(BoardIndex);
                // Jump curve blocks get speed 50 and U blocks get 35, whatever the row index.
                curveLine.SetSpeed(50);
				
                mCurYPos -= curveLine.BlockHeight / 2;
                mCurZPos += curveLine.BlockLength / 2;
                
			}
			else if(isUBlock)
			{
				
				int type = 4;
				
				
				// U blocks use the same centring on the cursor as curve blocks but are not given a
				// swing tween.
				BlockRoot curveLine = BlockPoolGroup.Get(type, true, type);
				curveLine.Reset();
				curveLine.Create(true);
                mCurYPos -= curveLine.BlockHeight / 2;
                mCurZPos = mCurZPos - BoardSpaceZ + curveLine.BlockLength / 2;
								
				
				curveLine.transform.position = new Vector3(Mathf.Clamp(mCurXPos, config.CurveBlockData[type].LeftBorder, config.CurveBlockData[type].RightBorder), mCurYPos, mCurZPos);
						
				curveLine.SetIndex(BoardIndex);
				curveLine.SetSpeed(35);
                
                mCurYPos -= curveLine.BlockHeight / 2;
                mCurZPos += curveLine.BlockLength / 2;
                
			}
			else
			{
				for(int j = 0; j < boardCountOneLine; j++)
				{
					BoardLine line = BlockPoolGroup.Get(0, true, 0) as BoardLine;
					line.Reset(j == 0, boardCountOneLine);
                    line.Create(true);

                    // Materials are reset because a recycled board may still carry BrightMat from
                    // StopMoveLine.
                    line.meshRender.sharedMaterials = NormalMat;

					// Later rows call EnableCenterObj with -1, not the index last passed to
					// EnableCenterObj.
					if(mShowCenterObjFlag)
						line.EnableCenterObj(-1);
					else
						line.DisableCenterObj();
					
					// Only the x scale of the model's inner mesh follows the row width.
					line.BoardItem.transform.GetChild(0).GetChild(0).localScale = new Vector3(size.x,1,1);
					line.SetIndex(BoardIndex);
					if(isHardMode)
					{
						float movePosX = 0;
						movePosX = Mathf.Clamp(mCurXPos, -BoardSettingMovePosX, BoardSettingMovePosX);
						if(randomZeroOrOne == 0)
						{
							line.transform.position = new Vector3(movePosX, mCurYPos, mCurZPos);
							line.StopTweens(false);
							line.Sequence(Tween_Move.Move(line, randomSpeed, Mathf.Clamp(movePosX - randomRange, -BlockRangeX, BlockRangeX), mCurYPos, mCurZPos).SetEase(Ease.InOutSine),
							Tween_Move.Move(line, randomSpeed, movePosX, mCurYPos, mCurZPos).SetEase(Ease.InOutSine), Tweener_Tool.Loops(line));
						}
						else if(randomZeroOrOne == 1)
						{
							line.transform.position = new Vector3(movePosX, mCurYPos, mCurZPos);
							line.StopTweens(false);
							line.Sequence(Tween_Move.Move(line, randomSpeed, Mathf.Clamp(movePosX + randomRange, -BlockRangeX, BlockRangeX), mCurYPos, mCurZPos).SetEase(Ease.InOutSine),
							Tween_Move.Move(line, randomSpeed, movePosX, mCurYPos, mCurZPos).SetEase(Ease.InOutSine), Tweener_Tool.Loops(line));
						}
					}
					else
					{
						line.transform.position = new Vector3(mCurXPos, mCurYPos, mCurZPos);
					}
					
					
					//第一个平台可以踩到
					if(j == 0)
					{
						// Only the first board gets colliders, sized for the whole row, and a
						// speed. The speed base for 1–4 boards is 35/45/55/60, plus a bonus with
						// the index capped at 100: 3 boards at index 40 give 55 + 8 = 63, and at
						// index 250 give 55 + 20 = 75.
						line.EnableColliders(boardCountOneLine, size.x);
						switch(boardCountOneLine)
						{
							case 1:
								line.SetSpeed(35 + Mathf.Min(mBoardIndex, 100) * 0.3f);
								break;
							case 2:
								line.SetSpeed(45 + Mathf.Min(mBoardIndex, 100) * 0.3f);
								break;
							case 3:
								line.SetSpeed(55 + Mathf.Min(mBoardIndex, 100) * 0.2f);
								break;
							case 4:
								line.SetSpeed(60 + Mathf.Min(mBoardIndex, 100) * 0.2f);
								break;
						}
					}
					else
					{
						// Gold appears only in 4-board rows and only on boards 1–3. leftIndex is
						// always 0 here, and the last board's rightIndex of 8 cuts its coins from
						// four to two.
						line.DisableColliders();
						//生成金币
						if(boardCountOneLine == 4)
						{
							if(showGold)
							{
								hasGold = true;
								int leftIndex = j == 0 ? 2 : 0;
								int rightIndex = j == boardCountOneLine - 1 ? 8 : 0;
								float randomOffset = Random.Range(-0.2f, 0.2f);
								for(int k = 0; k < (16 - leftIndex * 2 - rightIndex); k += 4)
								{
									GoldItem item = GoldItemPool.Get(true);
									item.Create(true);
									item.Reset();
									line.GoldList.Add(item);
									item.transform.parent = line.transform;
									// For k = 0, 4, 8, 12 the local z is 0, 3.07, 6.15 and 9.22,
									// and the y is 0.5, -2.06, -4.62 and -7.18.
									item.transform.localPosition = new Vector3(randomOffset, 0.5f - k / 15.62f * 10, (k + leftIndex * 2) / 15.62f * 12f);
								}
							}
						}
					
						//是否添加蹦床
						if(!isHighJump && !hasGold && j == boardCountOneLine - 1)
						{
                            // Only the last board can get extras, and only with no high jump and
                            // no gold in the row. Because of that, gold rows and single-board rows
                            // also skip the x shift below. At BoardIndex 1, the 3-board first row
                            // always gets a trampoline.
                            if (mBoardIndex == 1 || MathUtil.GetRate(40))
                            {
                                //创建一个蹦床
                                TrampolineBlock trampoline = TrampolinePool.Get(true);
                                trampoline.Create(true);
                                //2个平台以上
                                trampoline.MeshRoot.localScale = new Vector3(size.x,1,3);
                                trampoline.ColliderRoot.localScale = new Vector3(size.x, 1, 3);
                                trampoline.transform.parent = line.transform;
                                line.Trampoline = trampoline;

                                if (isHardMode && MathUtil.GetRate(50))
                                {
                                    // Either the trampoline sits 0.7 above the board's centre, or
                                    // it sits near the far end: size.z/2 − 1 forward and size.y/2
                                    // − 1.6 down. For z 16 and y 4 that is 7 forward and 0.4 down.
                                    trampoline.transform.position = line.transform.position + Vector3.up * 0.7f;
                                }
                                else
                                {
                                    trampoline.transform.position = line.transform.position
                                        + Vector3.forward * (size.z / 2 - 1)
                                        + Vector3.down * (size.y / 2 - 1.6f);



                                    if (boardCountOneLine > 1)
                                    {
                                        // A booster is added at the board's centre only in the
                                        // far-end case, so it never overlaps a centred trampoline.
                                        if (mBoardIndex == 1 || MathUtil.GetRate(50))
                                        {
                                            BoosterBlock booster = SingletonUnity<BoardLineManager>.Instance.BoosterBlockPool.Get(true);
                                            booster.Create(true);
                                            booster.transform.position = line.transform.position + Vector3.up * 0.7f;
                                            booster.ColliderRoot.localScale = new Vector3(size.x, 1, 3);
                                            booster.MeshRoot.localScale = new Vector3(size.x, 1, 3);

                                            booster.transform.parent = line.transform;
                                            line.Booster = booster;
                                        }
                                    }
                                }
                            }
                            else if (MathUtil.GetRate(50))
                            {
                                //创建一个加速块
                                BoosterBlock booster = SingletonUnity<BoardLineManager>.Instance.BoosterBlockPool.Get(true);
                                booster.Create(true);
                                booster.transform.position = line.transform.position + Vector3.up * 0.7f;
                                booster.ColliderRoot.localScale = new Vector3(size.x, 1, 3);
                                booster.MeshRoot.localScale = new Vector3(size.x, 1, 3);

                                booster.transform.parent = line.transform;
                                line.Booster = booster;
                            }
						
							//移动位置
							
						
							int randomXSign = MathUtil.GetRate(50) ? -1 : 1;
							
							// Near an edge the cursor steps inward, and elsewhere it steps a
							// random direction. For BlockRangeX 20, width 8 and rate 0.5 the step
							// is 4: x -18 becomes -14, x 18 becomes 14, and x 0 becomes ±4.
							if(mCurXPos < -BlockRangeX + size.x * xStepRate)
							{
								mCurXPos += size.x * xStepRate;
							}
							else if(mCurXPos > BlockRangeX - size.x * xStepRate)
							{
								mCurXPos -= size.x * xStepRate;
							}
							else
							{
								mCurXPos = Mathf.Clamp(mCurXPos + size.x * xStepRate * randomXSign, -BlockRangeX, BlockRangeX);
							}
						}
					}
					
				
					mCurYPos -= size.y;
					mCurZPos += size.z;
				}
			}
			// Gap between rows, added after every row type.
			mCurYPos -= BoardSpaceY;
            mCurZPos += BoardSpaceZ;

            if (isHighJump)
            {
                //竞速完成
                if (GameManager.CurGameType == GAME_TYPE.LEVEL && mCurZPos > LevelDistance)
                    continue;

                // Adds an extra drop of 100 to 300 units before the next row.
                float randomhigh = Random.Range(100f, 300f);
                mCurYPos -= randomhigh;
                mHighJumpCount = config.HighJumpCount;
			}
		}
	}
	
	/// <summary>
	/// Detaches the item and calls Destroy(true) before pooling it. For flat boards the Booster and
	/// Trampoline references are cleared and unparented, so a reused board starts empty; the
	/// attachments themselves go back to their pools only through their own RecycleItems calls.
	/// </summary>
	public void RecycleItems(GameNode item, GAME_ITEM type, int subType = 0)
	{
        item.transform.parent = null;
		item.Destroy(true);
        if (type == GAME_ITEM.BOARD_LINE)
        {
            BlockRoot line = item as BlockRoot;
            if (line.BlockType == 0)
            {
                BoardLine newLine = item as BoardLine;
                if (newLine.Booster != null)
                {
                    newLine.Booster.transform.parent = null;
                    newLine.Booster = null;
                }
                if (newLine.Trampoline != null)
                {
                    newLine.Trampoline.transform.parent = null;
                    newLine.Trampoline = null;
                }
            }

            
            BlockPoolGroup.Recycle(line, line.BlockType);
        }
        else if (type == GAME_ITEM.BOOSTER)
            BoosterBlockPool.Recycle(item as BoosterBlock);
        else if (type == GAME_ITEM.TRAMPOLINE)
            TrampolinePool.Recycle(item as TrampolineBlock);
	}
	
	/// <summary>
	/// Every block stamped with this row index stops swinging, plays its effect and switches to
	/// bright materials. Type 5 blocks use the jump set.
	/// </summary>
	public void StopMoveLine(int index)
	{
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
            if (BlockPoolGroup.EnableList[i].CurIndex == index)
            {
                BlockPoolGroup.EnableList[i].StopTweens(false);
                BlockPoolGroup.EnableList[i].PlayEffect();
                if (BlockPoolGroup.EnableList[i].BlockType != 5)
                {
                    BlockPoolGroup.EnableList[i].meshRender.sharedMaterials = BrightMat;
                }
                else
                    BlockPoolGroup.EnableList[i].meshRender.sharedMaterials = BrightJumpMat;
            }
		}
	}
	
	
	
	/// <summary>
	/// Undoes StopMoveLine's highlight for all blocks with this index, choosing materials by the
	/// same type test.
	/// </summary>
	public void ReturnColor(int index)
	{
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
            if (BlockPoolGroup.EnableList[i].CurIndex == index)
            {
                if (BlockPoolGroup.EnableList[i].BlockType != 5)
                {
                    BlockPoolGroup.EnableList[i].meshRender.sharedMaterials = NormalMat;
                }
                else
                    BlockPoolGroup.EnableList[i].meshRender.sharedMaterials = NormalJumpMat;
            }
		}
	}
	
	
	
	//标记中心
	public void EnableCenterObj(int index)
	{
		// The flag makes rows generated later show the marker too.
		mShowCenterObjFlag = true;
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
				BlockPoolGroup.EnableList[i].EnableCenterObj(index);
		}
	}
	
	public void DisableCenterObj()
	{
		mShowCenterObjFlag = false;
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
			BlockPoolGroup.EnableList[i].DisableCenterObj();
		}
	}
	#endregion

	/// <summary>
	/// Each block with this row index plays its centre effect with the given combo count.
	/// </summary>
	public void PlayCenterEffect(int index, int comboNum)
	{
		for(int i = 0; i < BlockPoolGroup.EnableList.Count; i++)
		{
			if(BlockPoolGroup.EnableList[i].CurIndex == index)
			{
				BlockPoolGroup.EnableList[i].PlayCenterEffect(comboNum);
			}
		}
	}
}
