/*
 * Base for singleton screens that play show and close tween sets and run a callback when the
 * longest tween finishes. isLockEscape is set when either animation starts and cleared in OnShow
 * or OnClose, which lets subclasses ignore Escape while a screen animates. CloseUI stores the path
 * and callback, then OnCloseAction plays the tweens and OnClose resets them, closes the screen
 * through UIManager and runs the callback. GameManager and PlayerData are looked up lazily and
 * cached. The class also holds one tutorial callback that fires at most once.
 */
using UnityEngine;

public class UIBase<T> : SingletonUnity<T> where T:SingletonUnity<T>
{
	private GameDefine.NoParamFunc onCloseAct;
	private UIPathData curInfo;

	private GameDefine.NoParamFunc onShowAct;

	public UITweener[] ShowTwAct;
	public UITweener[] CloseTwAct;

	protected bool isLockEscape;

	private GameManager mGameManager;
	protected GameManager GameManager
	{
		get 
		{
			if(mGameManager == null)
			{
				mGameManager = SingletonDontDestoryUnity<GameManager>.Instance;
			}
			return mGameManager;
		}
	}
	
	private PlayerDataManager mPlayerData;
	protected PlayerDataManager PlayerData
	{
		get
		{
			if(mPlayerData == null)
			{
				mPlayerData = GameManager.PlayerData;
			}
			return mPlayerData;
		}
	}

	// 教程相关
	protected TutorialManager.OnClickTutorialBtn mOnClickTutorialBtn;

	public void RegisterTutorialEvent(TutorialManager.OnClickTutorialBtn tutorialEvent)
	{
		mOnClickTutorialBtn = tutorialEvent;
	}
	
	protected void CheckTutorialEvent(TUTORIAL_STEP targetStep)
	{
		if(mOnClickTutorialBtn != null && TutorialManager.CurStep == targetStep)
		{
			// The callback is cleared before it is invoked, so it fires once and any callback it
			// registers is kept.
			TutorialManager.OnClickTutorialBtn temp = mOnClickTutorialBtn;
			mOnClickTutorialBtn = null;
			temp(false);
		}
	}

	public void ClearTutorialEvent()
	{
		mOnClickTutorialBtn = null;
	}

	public virtual void OnCloseAction ()
	{
		if(CloseTwAct.Length > 0)
		{
			UITweener t = null;
			float maxDur = 0f;
			for(int i = 0; i < CloseTwAct.Length; i++)
			{
				CloseTwAct[i].PlayForward();
				// The tween with the largest duration plus delay ends last. For example, 0.3 + 0.2
				// beats 0.4 + 0, so OnClose waits for the first one.
				if(CloseTwAct[i].duration + CloseTwAct[i].delay > maxDur)
				{
					t = CloseTwAct[i];
					maxDur = CloseTwAct[i].duration + CloseTwAct[i].delay;
				}
			}
			
			// t stays null only when every tween has zero duration plus delay, and then the close
			// completes at once.
			if(t != null)
			{
				t.AddOnFinished(OnClose);
			}
			else
			{
				OnClose();
			}
		}
		else
		{
			OnClose();
		}
	}

	protected virtual void OnClose ()
	{
		if(CloseTwAct.Length > 0)
		{
			for(int i = 0; i < CloseTwAct.Length; i++)
			{
				CloseTwAct[i].ResetToBeginning();
				CloseTwAct[i].enabled = false;
			}
		}
		
		SingletonUnity<UIManager>.Instance.CloseUI(curInfo);

		isLockEscape = false;

		if(onCloseAct != null)
		{
			onCloseAct();
		}
	}

	public virtual void CloseUI(UIPathData info, GameDefine.NoParamFunc onFinish = null)
	{
		isLockEscape = true;
		// A second CloseUI before the first finishes replaces the stored callback and path.
		onCloseAct = onFinish;
		curInfo = info;

		OnCloseAction();
	}

	public virtual void OnShowAction (bool isSkip = false, GameDefine.NoParamFunc onShow = null)
	{
		onShowAct = onShow;
		isLockEscape = true;
		if(ShowTwAct.Length > 0 && !isSkip)
		{
			UITweener t = null;
			float maxDur = 0f;
			for(int i = 0; i < ShowTwAct.Length; i++)
			{
				// Show tweens on inactive objects are neither played nor counted toward the
				// longest tween.
				if(ShowTwAct[i].gameObject.activeInHierarchy)
				{
					ShowTwAct[i].ResetToBeginning();
					ShowTwAct[i].PlayForward();
				
					if(ShowTwAct[i].duration + ShowTwAct[i].delay > maxDur)
					{
						t = ShowTwAct[i];
						maxDur = ShowTwAct[i].duration + ShowTwAct[i].delay;
					}
				}
			}

			if(t != null)
			{
				t.AddOnFinished(OnShow);
			}
			else
			{
				OnShow();
			}
		}
		else
		{
			OnShow();
		}
	}

	protected virtual void OnShow ()
	{
		isLockEscape = false;

		if(ShowTwAct.Length > 0)
		{
			for(int i = 0; i < ShowTwAct.Length; i++)
			{
				// Sampling at 1 snaps each show tween to its end state before it is disabled.
				ShowTwAct[i].Sample(1f, true);
				ShowTwAct[i].enabled = false;
			}
		}

		if(onShowAct != null)
		{
			onShowAct();
		}
	}
}
