using UnityEngine;

public class MathUtil
{
	/// <summary>
	/// True with a chance of percent in 100: 0 never, 100 always, 40 about 40 times in 100.
	/// </summary>
	public static bool GetRate(int percent)
	{
		return Random.Range(0, 100) < percent;
	}
}
