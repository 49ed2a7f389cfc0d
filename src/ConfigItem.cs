/*
 * Holds serialized tuning presets and exposes the one chosen at startup. ConfigData is one preset
 * of physics, player, block, lottery, rank and unlock values. ConfigItem, a Unity singleton, keeps
 * a list of presets and in Awake picks the entry indexed by Platform.getTestVer(). Awake also
 * turns the first six lottery weights into type-and-weight pairs and applies the preset's gravity
 * to the physics engine. Every other read-only property forwards to the chosen preset, so none of
 * them may be read before Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One entry of a preset's CurveBlockData list: a left and a right border value, stored by Unity as
/// part of the preset.
/// </summary>
[Serializable]
public class CurveBlockData
{
	public float LeftBorder;
	public float RightBorder;
}

/// <summary>
/// Unity serializes each instance inside ConfigItem.ConfigDataList. The initializers here only seed
/// new entries, and values saved in the scene or prefab replace them when loaded.
/// </summary>
[Serializable]
public class ConfigData
{
	public float PhyGravity = 10.0f;
	public float TrampoLineVRate = 100;
	
	public float PlayerRotationDecreaseFactor = 0.5f;
	public float PlayerMinRotation = 2.0f;
	public float PlayerSpeedDecreaseFactor = 1.0f;
	
	public float PlayerStartSpeed = 35;
	
	public float PlayerSpeedMin = 35;
	public float PlayerFlyScoresX1 = 1;
	public float PlayerFlyScoresY1 = 2;
	public float PlayerFlyScoresY2 = 3;
	public float PlayerCtlFactor = 2.0f;
	public float PlayerCtlScale = 32;
	public float PlayerMoveBorder = 13;
	
	public float BlockCreateZDis = 300;
	
	public float PillarXDis = 30;
	public float PillarZDis = 40;
	public float PillarYMinDis = -30;
	public float PillarYMaxDis = 100;
	
	public int CoinRate;
	
	public int HardModeIndex = 20;
	
	public float BlockRangeX = 10;
	public float BlockSizeX = 6;
	public float BlockSizeY = 10;
	public float BlockSizeZ = 12;
	public float BlockSpaceY = 60;
	public float BlockSpaceZ = 5;
	public float BlockSettingMovePosX = 5.0f;
	public int CurveBlockRateX1 = 50;
	public int CurveBlockRateX2;
	public List<CurveBlockData> CurveBlockData;
	public List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> LotteryRate1 = new List<KeyValuePair<LOTTERY_ITEM_TYPE, int>>();
	public List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> LotteryRate2 = new List<KeyValuePair<LOTTERY_ITEM_TYPE, int>>();
	
	/// <summary>
	/// Per-type weights. ConfigItem.Awake reads indices 0 to 5 of each list, so both lists need at
	/// least six entries.
	/// </summary>
	public List<int> LotteryRateVal1;
	public List<int> LotteryRateVal2;
	
	/// <summary>
	/// Read by ConfigItem.GetFreeGiftTime, which needs at least one entry here.
	/// </summary>
	public int[] FreeGiftTime;
	public int FreeLotteryTime;
	public int ShowBuyBallRate;
	public int Show200Rate;
	public List<int> ComboScoresList;
	public int HighJumpCount;
	public int HighJumpRate;
	
	public int U_BlockCount;
	public int U_BlockRate;
	
	public int Jump_BlockCount;
	public int Jump_BlockLastMin;
	public int Jump_BlockLastMax;
	public int Jump_BlockRate;
	
	public float RankRate11 = 0.2f;
	public float RankRate12 = 1.4f;
	public float RankRate21 = 0.6f;
	public float RankRate22 = 1.1f;
	public float RankRate31 = 0.7f;
	public float RankRate32 = 1.2f;
	public float RankSourceRate1 = 0.6f;
	public float RankSourceRate2 = 0.7f;
	public float RankTimeRate = 1;
	public int AWARD_INTERVAL = 300;
	public int AWARD_FLASH_INTERVAL = 30;
	public int SAVE_RANK_INTERVAL = 50;
	public int STOP_RANK_INTERVAL = 30;
	public int BEGIN_SCORES = 5000;
	
	public int FirstUnlockBallNum;

	public List<int> FirstUnlock200Ball;
	public List<int> FirstUnlock400Ball;
}

public class ConfigItem : SingletonUnity<ConfigItem>
{
	public List<ConfigData> ConfigDataList;
	
	/// <summary>
	/// The chosen preset. It is private and not serialized, so it stays null until Awake assigns
	/// it, and every forwarding property below depends on it.
	/// </summary>
	private ConfigData CurConfigData;
	
	
	/// <summary>
	/// Each getter reads CurConfigData at call time, so it reflects the preset chosen in Awake
	/// rather than a cached copy.
	/// </summary>
	public float PhyGravity
	{
		get
		{
			return CurConfigData.PhyGravity;
		}
	}
	
	public float TrampoLineVRate
	{
		get
		{
			return CurConfigData.TrampoLineVRate;
		}
	}

	public float PlayerRotationDecreaseFactor
	{
		get
		{
			return CurConfigData.PlayerRotationDecreaseFactor;
		}
	}
	
	public float PlayerMinRotation
	{
		get
		{
			return CurConfigData.PlayerMinRotation;
		}
	}
	
	public float PlayerSpeedDecreaseFactor
	{
		get
		{
			return CurConfigData.PlayerSpeedDecreaseFactor;
		}
	}
	
	public float PlayerStartSpeed
	{
		get
		{
			return CurConfigData.PlayerStartSpeed;
		}
	}
	
	public float PlayerSpeedMin
	{
		get
		{
			return CurConfigData.PlayerSpeedMin;
		}
	}
	
	public float PlayerFlyScoresX1
	{
		get
		{
			return CurConfigData.PlayerFlyScoresX1;
		}
	}

	public float PlayerFlyScoresY1
	{
		get
		{
			return CurConfigData.PlayerFlyScoresY1;
		}
	}

	public float PlayerFlyScoresY2
	{
		get
		{
			return CurConfigData.PlayerFlyScoresY2;
		}
	}

	public float PlayerCtlFactor
	{
		get
		{
			return CurConfigData.PlayerCtlFactor;
		}
	}

	public float PlayerCtlScale
	{
		get
		{
			return CurConfigData.PlayerCtlScale;
		}
	}
	
	public float PlayerMoveBorder
	{
		get
		{
			return CurConfigData.PlayerMoveBorder;
		}
	}
	
	public float BlockCreateZDis
	{
		get
		{
			return CurConfigData.BlockCreateZDis;
		}
	}

	public float PillarXDis
	{
		get
		{
			return CurConfigData.PillarXDis;
		}
	}
	
	public float PillarZDis
	{
		get
		{
			return CurConfigData.PillarZDis;
		}
	}
	
	public float PillarYMinDis
	{
		get
		{
			return CurConfigData.PillarYMinDis;
		}
	}
	
	public float PillarYMaxDis
	{
		get
		{
			return CurConfigData.PillarYMaxDis;
		}
	}
	
	public int CoinRate
	{
		get
		{
			return CurConfigData.CoinRate;
		}
	}

	public int HardModeIndex
	{
		get
		{
			return CurConfigData.HardModeIndex;
		}
	}
	
	public float BlockRangeX
	{
		get
		{
			return CurConfigData.BlockRangeX;
		}
	}
	
	public float BlockSizeX
	{
		get
		{
			return CurConfigData.BlockSizeX;
		}
	}
	
	public float BlockSizeY
	{
		get
		{
			return CurConfigData.BlockSizeY;
		}
	}
	
	public float BlockSizeZ
	{
		get
		{
			return CurConfigData.BlockSizeZ;
		}
	}
	public float BlockSpaceY
	{
		get
		{
			return CurConfigData.BlockSpaceY;
		}
	}
	
	public float BlockSpaceZ
	{
		get
		{
			return CurConfigData.BlockSpaceZ;
		}
	}

	public float BlockSettingMovePosX
	{
		get
		{
			return CurConfigData.BlockSettingMovePosX;
		}
	}
	
	public int CurveBlockRateX1
	{
		get
		{
			return CurConfigData.CurveBlockRateX1;
		}
	}
	
	public int CurveBlockRateX2
	{
		get
		{
			return CurConfigData.CurveBlockRateX2;
		}
	}
	/// <summary>
	/// Returns the preset's own list object, not a copy, so any change a caller makes stays in the
	/// preset for later reads.
	/// </summary>
	public List<CurveBlockData> CurveBlockData
	{
		get
		{
			return CurConfigData.CurveBlockData;
		}
	}

	/// <summary>
	/// This field is public, so Unity may also store entries here. Awake clears it before adding
	/// one pair per lottery type, which leaves six entries however it was saved.
	/// </summary>
	public List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> LotteryRate1 = new List<KeyValuePair<LOTTERY_ITEM_TYPE, int>>();

	public List<KeyValuePair<LOTTERY_ITEM_TYPE, int>> LotteryRate2 = new List<KeyValuePair<LOTTERY_ITEM_TYPE, int>>();
	
	public List<int> LotteryRateVal1
	{
		get
		{
			return CurConfigData.LotteryRateVal1;
		}
	}
	
	public List<int> LotteryRateVal2
	{
		get
		{
			return CurConfigData.LotteryRateVal2;
		}
	}
	
	public int[] FreeGiftTime
	{
		get
		{
			return CurConfigData.FreeGiftTime;
		}
	}
	
	/// <summary>
	/// Returns the wait for the given count and reuses the last entry once count runs past the
	/// array. With three entries, count 5 gives FreeGiftTime[2]. An empty array or a negative count
	/// throws IndexOutOfRangeException.
	/// </summary>
	public int GetFreeGiftTime(int count)
	{
		if (count < CurConfigData.FreeGiftTime.Length)
		{
			return CurConfigData.FreeGiftTime[count];
		}
		else
		{
			return CurConfigData.FreeGiftTime[CurConfigData.FreeGiftTime.Length - 1];
		}
	}
	
	public int FreeLotteryTime
	{
		get
		{
			return CurConfigData.FreeLotteryTime;
		}
	}
	public int ShowBuyBallRate
	{
		get
		{
			return CurConfigData.ShowBuyBallRate;
		}
	}
	public int Show200Rate
	{
		get
		{
			return CurConfigData.Show200Rate;
		}
	}
	public List<int> ComboScoresList
	{
		get
		{
			return CurConfigData.ComboScoresList;
		}
	}

	public int HighJumpCount
	{
		get
		{
			return CurConfigData.HighJumpCount;
		}
	}

	public int HighJumpRate
	{
		get
		{
			return CurConfigData.HighJumpRate;
		}
	}

	public int U_BlockCount
	{
		get
		{
			return CurConfigData.U_BlockCount;
		}
	}

	public int U_BlockRate
	{
		get
		{
			return CurConfigData.U_BlockRate;
		}
	}

	public int Jump_BlockCount
	{
		get
		{
			return CurConfigData.Jump_BlockCount;
		}
	}

	public int Jump_BlockLastMin
	{
		get
		{
			return CurConfigData.Jump_BlockLastMin;
		}
	}
	
	public int Jump_BlockLastMax
	{
		get
		{
			return CurConfigData.Jump_BlockLastMax;
		}
	}

	public int Jump_BlockRate
	{
		get
		{
			return CurConfigData.Jump_BlockRate;
		}
	}
	
	
	/// <summary>
	/// The preset must be assigned before the lottery pairs and gravity are built from it. Both
	/// pair lists are cleared first, so this fill cannot append to earlier entries.
	/// </summary>
	void Awake()
	{
		base.Awake();
		Platform.init();
		LotteryRate1.Clear();
		LotteryRate2.Clear();
		// The index comes straight from Platform.getTestVer(). A value outside 0 to
		// ConfigDataList.Count-1 throws ArgumentOutOfRangeException and leaves CurConfigData null.
		CurConfigData = ConfigDataList[Platform.getTestVer()];
		// Pairs index i with (LOTTERY_ITEM_TYPE)i and the i-th weight. For example, i = 2 pairs
		// enum value 2 with LotteryRateVal1[2]. A weight list shorter than six throws here.
		for (int i = 0; i < 6; ++i)
		{
			LotteryRate1.Add(new KeyValuePair<LOTTERY_ITEM_TYPE, int>((LOTTERY_ITEM_TYPE)i, CurConfigData.LotteryRateVal1[i]));
			LotteryRate2.Add(new KeyValuePair<LOTTERY_ITEM_TYPE, int>((LOTTERY_ITEM_TYPE)i, CurConfigData.LotteryRateVal2[i]));
		}

		// Physics.gravity is global, so this replaces gravity for every rigidbody. The y value is
		// used as stored, so the default of 10 points along +y.
		Physics.gravity = new Vector3(0, CurConfigData.PhyGravity, 0);
	}
	
	public float RankRate11
    {
		get
		{
			return CurConfigData.RankRate11;
		}
    }
	
	public float RankRate12
    {
		get
		{
			return CurConfigData.RankRate12;
		}
    }
	
	public float RankRate21
    {
		get
		{
			return CurConfigData.RankRate21;
		}
    }
	
	public float RankRate22
    {
		get
		{
			return CurConfigData.RankRate22;
		}
    }
	
	public float RankRate31
    {
		get
		{
			return CurConfigData.RankRate31;
		}
    }
	
	public float RankRate32
    {
		get
		{
			return CurConfigData.RankRate32;
		}
    }
	
	public float RankSourceRate1
    {
		get
		{
			return CurConfigData.RankSourceRate1;
		}
    }
	
	public float RankSourceRate2
    {
		get
		{
			return CurConfigData.RankSourceRate2;
		}
    }
	
	public float RankTimeRate
    {
		get
		{
			return CurConfigData.RankTimeRate;
		}
    }
	
	public int AWARD_INTERVAL
    {
		get
		{
			return CurConfigData.AWARD_INTERVAL;
		}
    }
	public int AWARD_FLASH_INTERVAL
    {
		get
		{
			return CurConfigData.AWARD_FLASH_INTERVAL;
		}
    }
	
	public int SAVE_RANK_INTERVAL
    {
		get
		{
			return CurConfigData.SAVE_RANK_INTERVAL;
		}
    }
	
	public int STOP_RANK_INTERVAL
    {
		get
		{
			return CurConfigData.STOP_RANK_INTERVAL;
		}
    }
	
	public int BEGIN_SCORES
    {
		get
		{
			return CurConfigData.BEGIN_SCORES;
		}
    }
	
	public int FirstUnlockBallNum
    {
		get
		{
			return CurConfigData.FirstUnlockBallNum;
		}
    }

	public List<int> FirstUnlock200Ball
    {
		get
		{
			return CurConfigData.FirstUnlock200Ball;
		}
    }

	public List<int> FirstUnlock400Ball
    {
		get
		{
			return CurConfigData.FirstUnlock400Ball;
		}
    }
}
