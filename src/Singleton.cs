/// <summary>
/// 单例父类(非MONO 非自动释放)
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T: class, new()
{
    private static T mInstance = null;
    public Singleton()
    {
    }

    public static T Instance
    {
        get
        {
            // The first read builds T with its parameterless constructor; later reads return that
            // same object.
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }

    public static bool Exists
    {
        get
        {
            return mInstance != null;
        }
    }

    //清理单例时调用
    public static void ClearInstace()
    {
        // Exists turns false, and the next Instance read builds a fresh T.
        mInstance = null;
    }
}
