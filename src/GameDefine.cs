/*
 * Static tuning values and shared delegate types; the fields are public, static and not readonly,
 * so any code can change them at run time.
 */
using UnityEngine;

public class GameDefine 
{
  public static bool IsShowAllItem;
  public static float BoardWidth = 5;
  public static float BoardHeight = 1;
  //dont finish task begin to use repeat
  public static int MaxTaskId = 48;
  public static int TaskRandomMin = 101;
  public static int TaskRandomMax = 106;
  public static int DailyTaskRandomMin = 201;
  public static int DailyTaskRandomMax = 210;
  public static bool IsOpenRank;
  public static float BlockAppearDis = 20;
  public static float SkinAddition = 0.05f;

  /// <summary>
  /// Negative, so it cannot fall in the daily random range of 201 to 210 set above.
  /// </summary>
  public static int DAILY_TASK_FINISH_ALL_ID = -777;

  public delegate void IntObjFunc(int v, GameObject obj);
  public delegate void BoolParamFunc(bool v);
  public delegate void NoParamFunc();
}
