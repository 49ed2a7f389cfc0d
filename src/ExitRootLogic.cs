/*
 * Exit confirmation dialog. Yes quits the app; No or Escape closes the dialog unless it is locked
 * or a reward is showing. The banner is hidden while it is enabled.
 */
using UnityEngine;

public class ExitRootLogic : UIBase<ExitRootLogic> {
	public void Reset(){
		OnShowAction(false, null);
	}

	public void OnClickYesBtn(){
		Application.Quit ();
	}

	public void OnClickNoBtn(){
		CloseUI (UIInfo.ExitRoot);
	}

	void Update(){
		if (!isLockEscape && Input.GetKeyUp (KeyCode.Escape) && !GetRewardLogic.IsActive) {
			OnClickNoBtn ();
		}
	}
	void OnEnable(){
		Platform.showBanner (false);
	}
	void OnDisable(){
		Platform.showBanner (true);
	}
}
