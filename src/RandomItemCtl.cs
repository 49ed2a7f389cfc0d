/*
 * Cycles through shop entries and shows each one as a model under this object for SwitchTime
 * seconds. Reset installs the list and shows the first entry. Update then advances on a timer and
 * notifies ShopRoot shortly before each switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomItemCtl:MonoBehaviour {
	
	private float timeCount = 0;
	public float SwitchTime;
	private List<ShopData> randomShopList;
	private int curIndex;
	private GameObject itemObj;
	public ShopRootLogic ShopRoot;
	private bool switchFlag=false;

	public void Reset(List<ShopData> randomData)
	{
		randomShopList = randomData;
		curIndex = 0;
		timeCount = 0;
		ShopRoot = SingletonUnity<ShopRootLogic>.Instance;

		UpdateItem();
	}

	public void UpdateItem()
	{
		ShopData data = randomShopList[curIndex];
		// Wraps back to 0 after the last entry, so the list repeats.
		curIndex =(curIndex+1)%randomShopList.Count;
		// For types other than 0 and 1, the previous model stays shown.
		if(data.Type==0)
		{
			if(itemObj!=null)
			{
				Destroy(itemObj);
				itemObj=null;
			}
			itemObj = ResourcesManager.LoadAndInstantiate(string.Format("Balls/{0}",data.ObjName)) as GameObject;
			if(itemObj!=null)
			{
				NGUITools.SetLayer(itemObj, 16);
				itemObj.transform.parent = transform;
				itemObj.transform.localPosition = Vector3.zero;
				itemObj.transform.localScale = Vector3.one;
				itemObj.transform.rotation = Quaternion.identity;
			}
		}else if(data.Type==1)
		{
			if(itemObj!=null)
			{
				Destroy(itemObj);
				itemObj=null;
			}
			itemObj = ResourcesManager.LoadAndInstantiate(string.Format("ShowBlocks/{0}",data.ObjName)) as GameObject;
			if(itemObj!=null)
			{
				NGUITools.SetLayer(itemObj, 16);
				itemObj.transform.parent = transform;
				itemObj.transform.localPosition = Vector3.zero;
				itemObj.transform.localScale = Vector3.one;
				itemObj.transform.localEulerAngles=new Vector3(-8.4f,180,35.7f);
				itemObj.transform.GetChild(0).localScale = new Vector3(0.7f,0.1f,0.15f);
			}
		}
		switchFlag = false;
	}

	void Update()
	{
		timeCount += Time.deltaTime;

		if (timeCount > SwitchTime) {
			// Subtracting instead of zeroing keeps the overshoot, so switch times don't drift.
			timeCount-=SwitchTime;
			UpdateItem();
		}

		// With SwitchTime 3, SwitchItem fires once when timeCount passes 2.5. UpdateItem clears
		// switchFlag at the next switch.
		if (!switchFlag && SwitchTime - timeCount < 0.5f) {
			switchFlag = true;

			ShopRoot.SwitchItem();
		}
	}
}
