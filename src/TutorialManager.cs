/*
 * Static tutorial step tracker: mCurStep holds the current step, and MoveNext closes the tutorial
 * window and shows the step that follows it in a last-to-next dictionary, either at once or after
 * a timer delay. ShowTutorial fills the dictionary once, on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

//Controll Tutorial
public class TutorialManager {

  public delegate void OnClickTutorialBtn(bool needDelayFlag = false);

  private static float TutorialTipDuration = 10;

  //last step, next step
  static Dictionary<TUTORIAL_STEP, TUTORIAL_STEP> mTutorialStepDic = new Dictionary<TUTORIAL_STEP, TUTORIAL_STEP>();

  static TUTORIAL_STEP mCurStep = TUTORIAL_STEP.INVALID;

  public static TUTORIAL_STEP CurStep
  {
    get
    {
      return mCurStep;
    }
  }

  //清除TutorialEvent
  public static void ClearTutorialEvent(TUTORIAL_STEP step)
  {

  }

  static void InitTutorialStep()
  {
    if(mTutorialStepDic.Count != 0)
      return;
    // Only INVALID is registered, mapping to itself, so MoveNext from INVALID stays at INVALID.
    mTutorialStepDic.Add(TUTORIAL_STEP.INVALID, TUTORIAL_STEP.INVALID);

  }

  public static void ShowTutorial(TUTORIAL_STEP curStep)
  {
    InitTutorialStep();

    if(mCurStep != TUTORIAL_STEP.INVALID && curStep == TUTORIAL_STEP.INVALID)
    {
      mCurStep = curStep;
      return;
    }

    mCurStep = curStep;

  }

  public static void MoveNext(bool needDelayFlag = false)
  {
    if(!needDelayFlag)
    {
      TutorialUIRootLogic.CloseWindow();
      ShowTutorial(mTutorialStepDic[mCurStep]);
    }
    else
    {
      // Two frames' worth of the last frame time, e.g. about 0.033 s at 60 fps; the step is read
      // when the timer fires, not here.
      float timeSpan = Time.deltaTime * 2;

      // The callback is built once and cached, so each delayed call hands the same delegate to
      // vp_Timer.
      if(mDelayedMoveNext == null)
      {
        mDelayedMoveNext = delegate {
          TutorialUIRootLogic.CloseWindow();
          ShowTutorial(mTutorialStepDic[mCurStep]);
        };
      }

      vp_Timer.In(timeSpan, mDelayedMoveNext);
    }

  }

  private static vp_Timer.Callback mDelayedMoveNext;


  public static void CloseTutorial()
  {
      TutorialUIRootLogic.CloseWindow();
    ShowTutorial(TUTORIAL_STEP.INVALID); 
  }

  public static bool IsTutorialCanShow()
  {

    return true;
  }

}
