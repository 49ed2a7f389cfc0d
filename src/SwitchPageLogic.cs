using UnityEngine;

public class SwitchPageLogic : UIBase<SwitchPageLogic>
{
	public void Reset (GameDefine.NoParamFunc onShow)
	{
		// Plays the show tweens, then runs onShow and closes itself when they finish. With no
		// show tweens it does so at once.
		OnShowAction(false,()=>
		             {
			if(onShow != null)
			{
				onShow();
			}
			// 关闭界面
			SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.SwitchPageRoot);
		});
	}
}
