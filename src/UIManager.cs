using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads each screen of UIInfo the first time it is shown, keeps it under this object and shows or
/// hides it. Showing never hides another screen: every caller closes the screen it leaves itself
/// (MainRoot stays under Daily, Setting, Exit and Rate, and FlyCoinLogic under every screen).
/// </summary>
public class UIManager : SingletonUnity<UIManager>
{
	/// <summary>
	/// isSuccess is false when the screen could not be loaded; param is the userData given to
	/// ShowUI.
	/// </summary>
	public delegate void OnOpenUIDelegate(bool isSuccess, object param);

	private Dictionary<UIPathData, GameObject> mUIDic = new Dictionary<UIPathData, GameObject>();

	/// <summary>
	/// True while a screen whose UIPathData hides the base UI is shown, e.g. Daily or Exit over
	/// MainRoot, so the base screen leaves the back key to it.
	/// </summary>
	public bool IsHideBaseUI
	{
		get
		{
			foreach(KeyValuePair<UIPathData, GameObject> pair in mUIDic)
			{
				if(pair.Key.IsHideBaseUI && pair.Value.activeSelf)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The callback runs after the screen is active, so its logic has had Awake and is the
	/// registered instance. Showing a screen that is already shown only calls the callback again.
	/// </summary>
	public void ShowUI(UIPathData info, OnOpenUIDelegate onOpen = null, object param = null)
	{
		GameObject ui;
		if(!mUIDic.TryGetValue(info, out ui))
		{
			ui = ResourcesManager.LoadAndInstantiate("UI/" + info.Name) as GameObject;
			if(ui == null)
			{
				if(onOpen != null)
				{
					onOpen(false, param);
				}
				return;
			}
			ui.name = info.Name;
			ui.transform.parent = transform;
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector3.one;
			mUIDic.Add(info, ui);
		}

		ui.SetActive(true);

		if(onOpen != null)
		{
			onOpen(true, param);
		}
	}

	/// <summary>
	/// Hides the screen and keeps it for the next ShowUI. A screen never shown is left alone.
	/// </summary>
	public void CloseUI(UIPathData info)
	{
		GameObject ui;
		if(mUIDic.TryGetValue(info, out ui))
		{
			ui.SetActive(false);
		}
	}
}
