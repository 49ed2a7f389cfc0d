/*
 * Keeps one component of type T alive across scene loads. The first instance to run Awake
 * registers itself and calls DontDestroyOnLoad. Any instance that wakes while one is registered
 * destroys its own GameObject. Instance returns null until that first Awake has run.
 */
using UnityEngine;

/// <summary>
/// 单例模式(继承于Monobehaviour，不移除)
/// 切scene不会销毁mono组件
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonDontDestoryUnity<T> : MonoBehaviour where T : SingletonDontDestoryUnity<T>
{
    static SingletonDontDestoryUnity<T> mInstance = null;
    private bool mIsInit = false; 

    public static T Instance
    {
        get
        {            
            return (T)mInstance;
        }
    }

    public static bool Exists { get; private set; }

    public bool IsInit
    {
        get
        {
            return mIsInit;
        }
    }

    protected virtual void Awake()
    {
        if (mInstance != null)
        {
            // A duplicate removes its whole GameObject, not just this component, and keeps IsInit
            // false.
            GameObject.Destroy(this.gameObject);
            return;
        }

        SingletonDontDestoryUnity<T>.Exists = false;
        mInstance = this;
        SingletonDontDestoryUnity<T>.Exists = true;

        DontDestroyOnLoad(this);
        mIsInit = true;
    }

    protected virtual void OnDestroy()
    {
        if (mInstance == this)
        {
            SingletonDontDestoryUnity<T>.Exists = false;
            mInstance = null;
        }
    }
}
