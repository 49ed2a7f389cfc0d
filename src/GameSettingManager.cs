/*
 * Keeps the game's audio, effect, notification and vibration switches in static fields, and each
 * toggle setter saves its value to PlayerPrefs as 1 or 0. InitSetting reads the saved keys with a
 * default of 1, so a fresh install starts with all of them on. It passes each value through its
 * setter, so sound changes also reach SoundManager. InitGraphic sorts the device into a
 * performance class and picks a fog color for it.
 */
using UnityEngine;

public enum PHONE_CLASS
{
	LOW,
	MEDIUM,
	HIGH,
}

public class GameSettingManager {

	private static PHONE_CLASS mPhoneClass = PHONE_CLASS.HIGH;
	public static bool IsBGMEnable = true;
	public static float BGMVolume = 1;
	public static float SFXVolume = 1;
	public static bool IsSFXEnable;
	public static bool IsNotificationEnable = true;
    public static bool IsEffectOn = true;
    public static bool IsVibrationEnable = true;
    public static bool IsTestBilling = false;
    public static int SensitiveVal;

	public static PHONE_CLASS GetPhoneClass()
	{
		return mPhoneClass;
	}

	public static void InitGraphic()
	{
		int screenHeight = Screen.height;
		int screenWidth = Screen.width;
		int systemMemory = SystemInfo.systemMemorySize;
		int graphicMemory = SystemInfo.graphicsMemorySize;
		// Any one of these limits marks the device LOW. Only LOW or HIGH is assigned here, so
		// MEDIUM is never set by this method. The fog colors are given as 0–255 channel values
		// divided by 255.
		if(screenHeight < 800 || screenWidth < 480 || systemMemory < 800 || graphicMemory <= 128)
        {
            mPhoneClass = PHONE_CLASS.LOW;
            RenderSettings.fogColor = new Color(5.0f / 255,2.0f / 255,66.0f / 255);
        }
        else
        {
            mPhoneClass = PHONE_CLASS.HIGH;
            RenderSettings.fogColor = new Color(7.0f / 255, 5.0f / 255, 54.0f / 255);
        }
	}

	public static void SetBGM(bool v)
	{
		IsBGMEnable = v;
		SoundManager.Instance.EnableBGM = IsBGMEnable;
		PlayerPrefs.SetInt("BGM" ,v ? 1 : 0);
	}
	
	public static void SetSFX(bool v)
	{
		IsSFXEnable = v;
        SoundManager.Instance.EnableSFX = IsSFXEnable;
        PlayerPrefs.SetInt("SFX" ,v ? 1 : 0);
	}

    public static void SetEffect(bool v)
    {
        IsEffectOn = v;
        if(v)
		{
			EnableEffect();
		}
		else
		{
			DisableEffect();
		}
        PlayerPrefs.SetInt("Effect" ,v ? 1 : 0);
    }

    public static void EnableEffect()
	{
	}

	public static void DisableEffect()
	{
	}
    public static void SetSensitive(int val)
    {
        SensitiveVal = val;
    }
    public static void SetNotification(bool v)
    {
        IsNotificationEnable = v;
        PlayerPrefs.SetInt("Notification" ,v ? 1 : 0);
    }
    public static void SetVibration(bool v)
    {
        IsVibrationEnable = v;
        PlayerPrefs.SetInt("Vibration" ,v ? 1 : 0);
    }
    public static void InitSetting()
    {
		// SetBGM and SetSFX go through SoundManager.Instance, so that instance must be available
		// before this runs.
		SetBGM(PlayerPrefs.GetInt("BGM", 1) == 1);
        SetSFX(PlayerPrefs.GetInt("SFX", 1) == 1);
        SetEffect(PlayerPrefs.GetInt("Effect" ,1) == 1);
        SetNotification(PlayerPrefs.GetInt("Notification" ,1) == 1);
        SetVibration(PlayerPrefs.GetInt("Vibration" ,1) == 1);
    }
}
