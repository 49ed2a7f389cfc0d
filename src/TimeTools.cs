/*
 * Formats second counts as clock strings. It also caches the system clock in whole seconds once
 * per frame and notes realtimeSinceStartup whenever that second changes.
 */
using UnityEngine;
using System;

//时间工具类
public class TimeTools
{
	static long curTimeTick = 0;//当前系统时间
	static long preTimeTick = 0;//之前系统时间
	static float gameTime = 0;//游戏时间

	//返回格式分：秒
	public static string GetMinSecStr(long seconds)
	{
		long min = seconds / 60;
		long second = seconds % 60;
		return string.Format("{0:D2}:{1:D2}",min, second);
	}

	const long HOUR = 3600;
	public const long DAY = 3600 * 24;

	//返回格式 时：分：秒
	public static string GetHourMinSecTimeStr(long seconds)
	{
		if(seconds >= 0)
		{
			long hour = seconds / HOUR;
			// For example, 3725 seconds gives hour 1, min (3725-3600)/60 = 2 and second 5, so the
			// result is "01:02:05".
			long min = (seconds - hour * HOUR) / 60;
			long second = seconds - hour * HOUR - min * 60;
			return string.Format("{0:D2}:{1:D2}:{2:D2}",hour, min, second);
		}
		return string.Format("0:0:0");
	}

	static int lastGetTickFrame = -1;//上一次调用的帧
	//得到当前系统时间
	public static long GetCurSystemTimeTicks()
	{
		//系统时间为帧间共享
		if(lastGetTickFrame != Time.frameCount)
		{
			// DateTime.Now ticks are reduced to whole seconds, not Unix time. Later calls in the
			// same frame reuse this value.
			curTimeTick = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
			lastGetTickFrame = Time.frameCount;
			//同步游戏时间
			if(preTimeTick != curTimeTick)
			{
				preTimeTick = curTimeTick;
				gameTime = Time.realtimeSinceStartup;
			}
		}
		return curTimeTick;
	}

	//得到当前系统时间于系统启动时间差--为预防部分测试机系统时间错误
	public static float GetCurSystemRealTimeDifFloat()
	{
		return Time.realtimeSinceStartup - gameTime;
	}

	public static string GetDayTimeStr( int dayTime )
	{
		// 0-6AM
		// 1-12PM
		// 2-6PM
		// 3-12AM
		switch( dayTime % 4 )
		{
			case 0:
				return string.Format("Day{0} 6AM", dayTime/4);
			case 1:
				return string.Format("Day{0} 12PM", dayTime/4);
			case 2:
				return string.Format("Day{0} 6PM", dayTime/4);
			case 3:
				return string.Format("Day{0} 12AM", dayTime/4);
		}

		return string.Empty;
	}
}
