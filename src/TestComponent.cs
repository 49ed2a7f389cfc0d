using UnityEngine;

/// <summary>
/// Sits on the object named "ExternalGameObject"; NonMonoBehaviour.Test finds it there by name.
/// </summary>
public class TestComponent : MonoBehaviour
{
	public void Test(string info)
	{
		Debug.Log(info);
	}
}
