/*
 * Tracks one component of type T without calling DontDestroyOnLoad. When a second instance wakes,
 * it takes over the static reference and the older component is destroyed. OnDestroy clears the
 * reference only if it still points to the component being destroyed.
 */
using UnityEngine;

/// <summary>
/// 单例模式（非常驻组件且销毁不会销毁自身）
/// 切scene就销毁
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonUnity<T> : MonoBehaviour where T : SingletonUnity<T>
{
    static SingletonUnity<T> mInstance = null;

    public static T Instance
    {
        get
        {
            return (T)mInstance;
        }
    }

    public static bool Exists { get; private set; }

    public static bool IsActive
    {
        get
        {
            if (!Exists)
            {
                return false;
            }
            if (Instance == null)
            {
                return false;
            }
            return (Instance).gameObject.activeInHierarchy;
        }
    }

    protected virtual void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
            Exists = true;
        }
        else if (mInstance != this)
        {
            // Only the old component is destroyed, not its GameObject. When its OnDestroy later
            // runs, mInstance already points to the newcomer, so Exists stays true.
            Destroy(mInstance);
            mInstance = this;
        }
    }

    protected virtual void OnDestroy()
    {
        if (mInstance == this)
        {
            Exists = false;
            mInstance = null;
        }
    }
}
