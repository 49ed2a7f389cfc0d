using System.Collections.Generic;

/// <summary>
/// One SimplePool per key, all sharing the same callbacks. Get's data goes to the create callback,
/// so it can tell which key's item to build.
/// </summary>
public class SimplePoolGroup<K, T> where T : class
{
	private SimplePool<T>.CreateFunc mCreateFunc;
	private SimplePool<T>.DestroyFunc mDestroyFunc;
	private int mCount;

	private Dictionary<K, SimplePool<T>> mObjPoolDic = new Dictionary<K, SimplePool<T>>();
	private List<T> mEnableList = new List<T>();

	public Dictionary<K, SimplePool<T>> ObjPoolDic
	{
		get { return mObjPoolDic; }
	}

	/// <summary>
	/// The items of every key handed out and not recycled yet, in the order they were handed out.
	/// </summary>
	public List<T> EnableList
	{
		get { return mEnableList; }
	}

	public void Reset(SimplePool<T>.CreateFunc createFunc, SimplePool<T>.DestroyFunc destroyFunc, int count)
	{
		mCreateFunc = createFunc;
		mDestroyFunc = destroyFunc;
		mCount = count;
	}

	public T Get(K key, bool isCreate, object data = null)
	{
		SimplePool<T> pool;
		// A key's pool is made on its first Get.
		if(!mObjPoolDic.TryGetValue(key, out pool))
		{
			pool = new SimplePool<T>();
			pool.Reset(mCreateFunc, mDestroyFunc, mCount);
			mObjPoolDic.Add(key, pool);
		}

		T item = pool.Get(isCreate, data);
		if(item != null)
		{
			mEnableList.Add(item);
		}
		return item;
	}

	public void Recycle(T item, K key)
	{
		mEnableList.Remove(item);
		mObjPoolDic[key].Recycle(item);
	}
}
