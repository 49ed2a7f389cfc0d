/*
 * Reports screen size, mouse position and left-button state from Unity's Screen and Input, and
 * keeps a pause flag whose OnPause and OnResume hooks run only on a real change; the other members
 * are empty hooks for subclasses.
 */
using UnityEngine;

public class Controller : GameNode
{
  /// <summary>
  /// Hides GameNode's PauseState field of the same name, so inside Controller pause means only this
  /// flag.
  /// </summary>
  protected bool pause = false;

  //获取界面的宽高
  public virtual float GetWidth() { return Screen.width; }
  public virtual float GetHeight() { return Screen.height; }

  //获取鼠标位置
  public virtual Vector2 GetMousePosition() { return Input.mousePosition; }
  //鼠标按下的状态，左键是否按下
  public virtual bool GetMouseState() { return Input.GetMouseButton(0); }
  //获取获得显示的摄像机对象
  public virtual Camera GetCamera() { return null; }

  protected virtual void OnApplicationPause() {}
  protected virtual void OnApplicationFocus() {}

  protected virtual void OnPause() {}
  protected virtual void OnResume() {}

  public virtual void Pause() { if(!pause) { pause = true; OnPause(); } }
  public virtual void Resume() { if(pause) { pause = false; OnResume(); } }
  public virtual void SwitchPause()
  {
    if(pause) { Resume(); }
    else { Pause(); }
  }

  public virtual bool IsPause() { return pause; }

  public virtual void OnPurchaseRestore(string parameter)
  {
  
  }

  public virtual void OnPurchaseReady(string parameter)
  {

  }
}
