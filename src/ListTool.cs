/*
 * Shuffles a list by repeatedly moving a random remaining element into a new list, which leaves
 * the source list empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListTool  {
	public static List<T> GetRandomList<T>(List<T> source)
	{
		List<T> dest = new List<T>();
		
		int index = 0;
		
		for (int i = 0, length = source.Count, count = source.Count; i < length; i++)
		{
			// The post-decrement keeps the exclusive upper bound equal to the number of items
			// left.
			index = UnityEngine.Random.Range(0, count--);
			
			dest.Add(source[index]);
			
			source.RemoveAt(index);
		}
		
		return dest;
	}

}
