/*
 * Base scene object with a create/destroy lifecycle built on GameObject activation: Create
 * activates the object and runs OnCreate, Destroy deactivates it and runs OnDestroy, and
 * states.create records which side the node is on. Start picks the first side from autocreate or
 * from an earlier Create call. GameNode_Pause freezes and restores Rigidbody motion and tweens,
 * keeping what it needs in the pause struct so Resume can restore it.
 */
using UnityEngine;

public class GameNode : TweenRoot
{
  //创建的时候直接执行oncreate方法，不调用create(false)
  [Header("Node settings")]
  public bool autocreate;

  //所有的node都有一个poolindex属性，实例化的时候取得，计数方法在recyle中
  //poolindex计数的时候根据prefabname种类计数，拥有相同prefabname的Node的poolindex属于同一序列
  [HideInInspector]
  public int poolIndex;

  //暂停的时候保存的状态
  [HideInInspector]
  public PauseState pause;
  //物体的全局状态
  [HideInInspector]
  public States states;

  //暂时保存此node的游戏对象，创建时自动设置true
  [System.Serializable]
  public struct States
  {
    public bool create;
    public bool pool;
  }

  //保存暂停前的信息
  [System.Serializable]
  public struct PauseState
  {
    public bool state;
    /// <summary>
    /// Holds GetKinematic's value, which is true when the body is simulated (isKinematic false) and
    /// false when there is no Rigidbody.
    /// </summary>
    public bool kinematic;
    public Vector3 velocity;
    public Vector3 angularVelocity;
  }

  protected override void Awake()
  {
    base.Awake();
  }

  protected virtual void Start()
  {
    //先执行继承放方法
    OnStart();
    //没有创建而且没有标记autocreate，执行销毁方法Destroy(false)，否则执行create方法
    if(!states.create && !autocreate)
    {
      // Destroy(false) only deactivates; tweens are not stopped and OnDestroy is not called,
      // because OnCreate never ran.
      Destroy(false);
    }
    else
    {
      // If Create already ran before Start, states.create is true and this call does nothing, so
      // OnCreate is not repeated.
      Create();
    }
  }

  //action默认true，执行继承类的create方法
  public GameNode Create(bool action = true)
  {
    if(!states.create)
    {
      states.create = true;
      gameObject.SetActive(true);

      if(action)
      {
        this.ResetVelocity();
        OnCreate();
      }
    }
    return this;
  }

  public void Destroy(bool action = true)
  {
    // With action false the node is deactivated even when it was never created; with action true
    // it acts only on a created node.
    if(states.create || !action)
    {
      states.create = false;
      gameObject.SetActive(false);

      if(action)
      {
        StopTweens(true);
        OnDestroy();
      }
    }
  }

  protected virtual void OnStart() { }
  protected virtual void OnCreate() { }
  protected virtual void OnDestroy() { }

  protected virtual void OnEnable() {}  
  protected virtual void OnDisable()
  {
    StopTweens(false);
  }

  protected virtual void OnBecameInvisible() { }
  protected virtual void OnBecameVisible() { }

  protected virtual void Update () { }
  protected virtual void LateUpdate() { }
  protected virtual void FixedUpdate() { }

}

public static class GameNode_Pause
{

  public static void Pause(this GameNode node)
  {
    //保存物理数据
    if(!node.pause.state)
    {
      node.pause.state = true;
      node.pause.velocity = node.GetVelocity();
      node.pause.angularVelocity = node.GetAngularVelocity();
      node.pause.kinematic = node.GetKinematic();

      // SetKinematic(false) sets isKinematic, which freezes the body. Resume gives back the state
      // saved here.
      node.SetKinematic(false);
      node.PauseTweens();
    }
  }

  public static void Resume(this GameNode node)
  {
    if(node.pause.state)
    {
      node.pause.state = false;

      node.SetKinematic(node.pause.kinematic);
      // Velocities are restored after isKinematic is given back, because a kinematic body ignores
      // them.
      node.SetVelocity(node.pause.velocity);
      node.SetAngularVelocity(node.pause.angularVelocity);
      node.ResumeTweens();
    }
  }
}
