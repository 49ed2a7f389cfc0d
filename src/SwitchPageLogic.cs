using UnityEngine;

public class SwitchPageLogic : UIBase<SwitchPageLogic>
{
	public void Reset (GameDefine.NoParamFunc onShow)
	{
		// Plays the show tweens, then closes itself when they finish. With no show tweens it
		// closes at once.
		OnShowAction(false,()=>
		             {
			// 关闭界面
			SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.SwitchPageRoot);
		});
	}
}
