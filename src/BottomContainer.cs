/*
 * Registers OnDragBottom as BottomListener's drag callback when the component starts.
 */
using UnityEngine;

public class BottomContainer : MonoBehaviour 
{
	public UIEventListener BottomListener;

	// Use this for initialization
	void Start () 
	{
		BottomListener.onDrag = OnDragBottom;
	}

	void OnDragBottom (GameObject go, Vector2 delta)
	{

	}
}
