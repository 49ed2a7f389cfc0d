/*
 * Lays out the active children in rows of lineCount and shifts every other row by lineDif. For
 * example, with lineCount 3 the fifth active child goes to column 1, row 1, offset by lineDif.
 * Inactive children are skipped and leave no gap.
 */
using UnityEngine;

public class ShopTableItem : MonoBehaviour
{
	public int lineCount;
	public int xItemSize;
	public int yItemSize;

	public int xDif;
	public int yDif;

	public int lineDif;

	[ContextMenu("Execute")]
	public void Reset ()
	{
		int activeChildCount = 0;
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform temp = transform.GetChild(i);
			if(temp.gameObject.activeInHierarchy)
			{
				int curLineIndex = activeChildCount % lineCount;
				int curLineCount = activeChildCount / lineCount;
				temp.transform.localPosition = new Vector3(curLineIndex * xItemSize + curLineIndex * xDif + curLineCount % 2 * lineDif, -curLineCount * yItemSize - curLineCount * yDif, 0f);

				activeChildCount++;
			}
		}
	}
}
