/*
 * Static wrappers over Resources.Load; LoadAndInstantiate clones most loaded assets, returns
 * textures as loaded, and returns null when nothing is found.
 */
using UnityEngine;

public class ResourcesManager{
	
	public ResourcesManager()
	{
		
	}
	
	public static Object LoadAndInstantiate(string path)
	{
		Object resObj = ResourcesManager.Load(path);
		if(resObj != null)
		{
			// Textures are returned as the loaded asset rather than cloned.
			if(resObj is Texture)
			{
				return resObj;
			}
			
			return GameObject.Instantiate(resObj);
			
		}

		return null;
	}
	
	public static Object Load(string path)
	{
		return Resources.Load(path);
	}
	
	public static Object LoadAnimation(string path)
	{
		return Resources.Load(path);
	}
}
