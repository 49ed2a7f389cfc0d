using UnityEngine;

public class TutorialUIRootLogic : UIBase<TutorialUIRootLogic>
{
	/// <summary>
	/// Closes the tutorial window when it is open; TutorialManager calls this on every step, open
	/// or not.
	/// </summary>
	public static void CloseWindow()
	{
		if(IsActive)
		{
			Instance.CloseUI(UIInfo.TutorialUIRoot, null);
		}
	}
}
