/*
 * Tutorial overlay that closes on the first press event after Reset and then calls the callback
 * given to Reset. The enable flag keeps later press or release events from closing it again.
 */
using UnityEngine;

public class TutorialRootLogic : UIBase<TutorialRootLogic>
{
	private GameDefine.NoParamFunc onCloseCallback;

	public UIEventListener Listener;

	private bool enable;
	// Use this for initialization
	void Start () 
	{
		Listener.onPress = OnPressBottomBtn;
	}
	
	public void Reset (GameDefine.NoParamFunc onClose)
	{
		OnShowAction();
		onCloseCallback = onClose;

		enable = true;
	}

	public void OnPressBottomBtn(GameObject g, bool isPress)
	{
		if(enable)
		{
			enable = false;

			CloseUI(UIInfo.TutorialRoot, ()=>
			{
				if(onCloseCallback != null)
				{
					onCloseCallback();
				}
			});
		}
	}
}
