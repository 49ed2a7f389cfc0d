using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Static access to the game tables shipped as CSV text under Resources/Data (Shop, Task, Level,
/// Bonus, Tip, Flurry, Name). Each table is read once, on its first use. The first line of a table
/// names the fields of its data class; every later line is one row, values separated by ',' (so
/// texts hold no commas). An id missing from a table gives null.
/// </summary>
public class DataManager
{
	static List<ShopData> mShopDataList;
	static Dictionary<int, ShopData> mShopDataDic;
	static Dictionary<int, TaskData> mTaskDataDic;
	static Dictionary<int, LevelData> mLevelDataDic;
	static Dictionary<int, BonusData> mBonusDataDic;
	static Dictionary<int, TipData> mTipDataDic;
	static Dictionary<int, FlurryData> mFlurryDataDic;
	static List<NameData> mNameDataList;

	#region shop
	static void LoadShopData()
	{
		if(mShopDataList == null)
		{
			mShopDataList = LoadTable<ShopData>("Data/Shop");
		}
	}

	public static ShopData GetShopDataById(int id)
	{
		return GetById(ref mShopDataDic, "Data/Shop", id);
	}

	/// <summary>
	/// Rows of the table in table order whose Type matches: 0 for balls, 1 for blocks. The list is
	/// new on every call, so callers may change it.
	/// </summary>
	public static List<ShopData> GetShopDataByType(SHOP_TYPE type)
	{
		LoadShopData();
		int itemType = -1;
		if(type == SHOP_TYPE.BALL)
		{
			itemType = 0;
		}
		else if(type == SHOP_TYPE.BLOCK)
		{
			itemType = 1;
		}

		List<ShopData> list = new List<ShopData>();
		for(int i = 0; i < mShopDataList.Count; i++)
		{
			if(mShopDataList[i].Type == itemType)
			{
				list.Add(mShopDataList[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Every shop id in table order, in a new list: PlayerDataManager removes the owned ids from it.
	/// </summary>
	public static List<int> GetShopIdList()
	{
		LoadShopData();
		List<int> list = new List<int>(mShopDataList.Count);
		for(int i = 0; i < mShopDataList.Count; i++)
		{
			list.Add(mShopDataList[i].ID);
		}
		return list;
	}
	#endregion

	public static TaskData GetTaskDataById(int id)
	{
		return GetById(ref mTaskDataDic, "Data/Task", id);
	}

	/// <summary>
	/// Levels past the end of the table give null; SceneManager then works the hard-mode distance
	/// out itself.
	/// </summary>
	public static LevelData GetLevelDataById(int id)
	{
		return GetById(ref mLevelDataDic, "Data/Level", id);
	}

	/// <summary>
	/// Ids are the bonus days 0 to 6.
	/// </summary>
	public static BonusData GetBonusDataById(int id)
	{
		return GetById(ref mBonusDataDic, "Data/Bonus", id);
	}

	public static TipData GetTipDataById(int id)
	{
		return GetById(ref mTipDataDic, "Data/Tip", id);
	}

	public static FlurryData GetFlurryDataById(int id)
	{
		return GetById(ref mFlurryDataDic, "Data/Flurry", id);
	}

	/// <summary>
	/// All rival names, in a new list: FakeRankingCtl removes the names it takes.
	/// </summary>
	public static List<NameData> GetNameDataList()
	{
		if(mNameDataList == null)
		{
			mNameDataList = LoadTable<NameData>("Data/Name");
		}
		return new List<NameData>(mNameDataList);
	}

	/// <summary>
	/// The row of a table by its ID field; the table is read into dic on the first call.
	/// </summary>
	static T GetById<T>(ref Dictionary<int, T> dic, string path, int id) where T : class, new()
	{
		if(dic == null)
		{
			dic = new Dictionary<int, T>();
			FieldInfo idField = typeof(T).GetField("ID");
			foreach(T data in LoadTable<T>(path))
			{
				dic.Add((int)idField.GetValue(data), data);
			}
		}
		T ret;
		dic.TryGetValue(id, out ret);
		return ret;
	}

	/// <summary>
	/// Reads one CSV table into rows of T. Each header cell names a public field of T; a cell is
	/// converted to that field's type (int, float or string). Blank lines are skipped.
	/// </summary>
	static List<T> LoadTable<T>(string path) where T : new()
	{
		List<T> list = new List<T>();
		TextAsset asset = Resources.Load(path) as TextAsset;
		string[] lines = asset.text.Split('\n');

		FieldInfo[] fields = null;
		for(int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if(line.Trim().Length == 0)
			{
				continue;
			}
			string[] cells = line.Split(',');
			if(fields == null)
			{
				fields = new FieldInfo[cells.Length];
				for(int j = 0; j < cells.Length; j++)
				{
					fields[j] = typeof(T).GetField(cells[j].Trim());
				}
				continue;
			}

			T data = new T();
			for(int j = 0; j < fields.Length && j < cells.Length; j++)
			{
				object val = Convert.ChangeType(cells[j].Trim(), fields[j].FieldType, CultureInfo.InvariantCulture);
				fields[j].SetValue(data, val);
			}
			list.Add(data);
		}
		return list;
	}
}
