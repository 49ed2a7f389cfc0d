using System.Collections.Generic;

/// <summary>
/// Pool of one kind of item. Get hands out a recycled item before it creates a new one. The create
/// callback gets null for the first item, which it builds from the prefab, and that first item for
/// every later one, which it copies, so all items share the first one's look.
/// </summary>
public class SimplePool<T> where T : class
{
	public delegate T CreateFunc(object data, T item);
	public delegate void DestroyFunc(T item);

	private CreateFunc mCreateFunc;
	private DestroyFunc mDestroyFunc;

	private T mFirstItem;

	private List<T> mEnableObjList = new List<T>();
	private List<T> mDisableObjList = new List<T>();

	/// <summary>
	/// The items handed out and not recycled yet, in the order they were handed out.
	/// </summary>
	public List<T> EnableObjList
	{
		get { return mEnableObjList; }
	}

	/// <summary>
	/// count is how many items the pool expects to hold; it only sizes the lists.
	/// </summary>
	public void Reset(CreateFunc createFunc, DestroyFunc destroyFunc, int count)
	{
		mCreateFunc = createFunc;
		mDestroyFunc = destroyFunc;
		mEnableObjList = new List<T>(count);
		mDisableObjList = new List<T>(count);
	}

	/// <summary>
	/// With no recycled item left, a new one is created only when isCreate is set; otherwise null
	/// comes back.
	/// </summary>
	public T Get(bool isCreate, object data = null)
	{
		T item = null;
		if(mDisableObjList.Count > 0)
		{
			item = mDisableObjList[mDisableObjList.Count - 1];
			mDisableObjList.RemoveAt(mDisableObjList.Count - 1);
		}
		else if(isCreate)
		{
			item = mCreateFunc(data, mFirstItem);
			if(mFirstItem == null)
			{
				mFirstItem = item;
			}
		}

		if(item != null)
		{
			mEnableObjList.Add(item);
		}
		return item;
	}

	/// <summary>
	/// Only an item handed out by this pool is taken back, so recycling twice keeps one copy.
	/// </summary>
	public void Recycle(T item)
	{
		if(mEnableObjList.Remove(item))
		{
			mDisableObjList.Add(item);
		}
	}

	public void RecycleAll()
	{
		mDisableObjList.AddRange(mEnableObjList);
		mEnableObjList.Clear();
	}

	/// <summary>
	/// Destroys the recycled items and forgets the first item, so the next new item is built from
	/// the prefab again. Items still handed out are left alone.
	/// </summary>
	public void Clear()
	{
		for(int i = 0; i < mDisableObjList.Count; i++)
		{
			mDestroyFunc(mDisableObjList[i]);
		}
		mDisableObjList.Clear();
		mFirstItem = null;
	}
}
