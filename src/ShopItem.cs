/*
 * One cell of the shop grid. Reset binds the cell to a ShopData entry, picks its background sprite
 * by ID band and its icon by ObjName. Clicking the cell asks ShopRootLogic to select it, but only
 * when the cell was marked as owned.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour 
{
	public GameObject SelectObj;
	public UISprite BottomPic;
	public UIButton BottomBtn;
	public UISprite IconPic;

	public ShopData CurData;

	public ShopData mCurBallData;
	public ShopData mCurBlockData;

	private bool mIsHaveItem;
	
	public void Reset (ShopData data , bool isHave)
	{
		CurData = data;
		mIsHaveItem = isHave;
		SelectObj.SetActive(false);

		// The background alternates between two sprites every 500 IDs. For example, ID 1200 falls
		// in 1000–1499 and gets xuanzhong_bg1, and the -2 random entry falls in the first band.
		// IDs of 2500 or more keep the sprites from the previous binding.
		if(CurData.ID < 500)
		{
			BottomPic.spriteName = "xuanzhong_bg1";
			BottomBtn.normalSprite = "xuanzhong_bg1";
		}
		else if(CurData.ID < 1000)
		{
			BottomPic.spriteName = "xuanzhong_bg";
			BottomBtn.normalSprite = "xuanzhong_bg";
		}
		else if(CurData.ID < 1500)
		{
			BottomPic.spriteName = "xuanzhong_bg1";
			BottomBtn.normalSprite = "xuanzhong_bg1";
		}
		else if(CurData.ID < 2000)
		{
			BottomPic.spriteName = "xuanzhong_bg";
			BottomBtn.normalSprite = "xuanzhong_bg";
		}
		else if(CurData.ID < 2500)
		{
			BottomPic.spriteName = "xuanzhong_bg1";
			BottomBtn.normalSprite = "xuanzhong_bg1";
		}

		IconPic.spriteName = CurData.ObjName;
	}

	/// <summary>
	/// 按下道具
	/// </summary>
	public void OnClickItem()
	{
		if(mIsHaveItem)
		{
			SingletonUnity<ShopRootLogic>.Instance.SelectItem(this);
		}
	}
	
	public void SelectItem (bool v)
	{
		SelectObj.SetActive(v);
	}
}
