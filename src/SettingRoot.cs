/*
 * Settings screen that shows an On or an Off object for each of three GameSettingManager flags
 * (music, vibration, notification), plus the gold count and a version label. Reset plays the show
 * animation and refreshes every display. Each button click flips one setting and then redraws only
 * its own pair. Leaving returns to the pause screen during a game and to the main screen
 * otherwise. The back button and Escape both leave this way, but Escape only works after the show
 * or close animation has unlocked it.
 */
using UnityEngine;

public class SettingRoot : UIBase<SettingRoot>
{

	public GameObject MusicOnRoot;
	public GameObject MusicOffRoot;
	public GameObject VibrationOnRoot;
	public GameObject VibrationOffRoot;
	public GameObject NotificationOnRoot;
	public GameObject NotificationOffRoot;
	public UILabel GoldLabel;

	public UILabel VersionLabel;

	/// <summary>
	/// 重置界面
	/// </summary>
	public void Reset()
	{
		OnShowAction();

		GoldLabel.text = PlayerData.Gold.ToString();

		UpdateMusic();
		UpdateVibration();
		UpdateNotification();

		VersionLabel.text = string.Format ("v 1.0.4.{0}", Platform.getTestVer());
	}

	public void UpdateMusic()
	{
		if(GameSettingManager.IsBGMEnable)
		{
			MusicOnRoot.SetActive(true);
			MusicOffRoot.SetActive(false);
		}
		else
		{
			MusicOnRoot.SetActive(false);
			MusicOffRoot.SetActive(true);
		}
	}

	public void UpdateVibration()
	{
		if(GameSettingManager.IsVibrationEnable)
		{
			VibrationOnRoot.SetActive(true);
			VibrationOffRoot.SetActive(false);
		}
		else
		{
			VibrationOnRoot.SetActive(false);
			VibrationOffRoot.SetActive(true);
		}
	}

	public void UpdateNotification()
	{
		if(GameSettingManager.IsNotificationEnable)
		{
			NotificationOnRoot.SetActive(true);
			NotificationOffRoot.SetActive(false);
		}
		else
		{
			NotificationOnRoot.SetActive(false);
			NotificationOffRoot.SetActive(true);
		}
	}

	/// <summary>
	/// 按下退出按钮
	/// </summary>
	public void OnClickBackBtn()
	{
		// The next screen is opened only inside the close callback, after the close tweens have
		// finished.
		CloseUI(UIInfo.SettingRoot, ()=>
		        {
			if(SceneManager.Instance.CurGameState == GAME_STATE.GAME)
			{
				// 上一级是暂停界面
				SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.PauseRoot, (a,b)=>
				                                          {SingletonUnity<PauseRootLogic>.Instance.Reset();});
			}
			else
			{
				SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.MainRoot, (a,b)=>
				                                          {SingletonUnity<MainRootLogic>.Instance.Reset();});
			}
		});
	}

	/// <summary>
	/// 按下音乐按钮
	/// </summary>
	public void OnClickMusicBtn()
	{
		// The music button drives sound effects too: once BGM is flipped, SFX is set to the new
		// BGM state, so both end up on or both off.
		GameSettingManager.SetBGM(!GameSettingManager.IsBGMEnable);
		GameSettingManager.SetSFX(GameSettingManager.IsBGMEnable);

		UpdateMusic();
	}

	/// <summary>
	/// 按下震动按钮
	/// </summary>
	public void OnClickVibrationBtn()
	{
		GameSettingManager.SetVibration(!GameSettingManager.IsVibrationEnable);

		UpdateVibration();
	}

	/// <summary>
	/// 按下通知按钮
	/// </summary>
	public void OnClickNotificationBtn()
	{
		GameSettingManager.SetNotification(!GameSettingManager.IsNotificationEnable);
		
		UpdateNotification();
	}

	/// <summary>
	/// 按下特别鸣谢按钮
	/// </summary>
	public void OnClickCreditsBtn()
	{
		// 打开鸣谢界面
		SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.CreditsRoot, (a,b)=>
		                                          {SingletonUnity<CreditsRootLogic>.Instance.Reset();});
		// The credits screen opens first, and this screen is then closed directly through
		// UIManager, so no close tweens or back navigation run.
		SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.SettingRoot);
	}

	void Update()
	{
		// UIBase sets isLockEscape while show or close tweens run, so Escape is ignored then, and
		// also while the reward screen is active.
		if(!isLockEscape && Input.GetKeyUp(KeyCode.Escape) && !SingletonUnity<GetRewardLogic>.IsActive)
		{
			OnClickBackBtn();
		}
	}
}
