/*
 * Places a projector at a point and grows its orthographic size from StartSize toward TargetSize
 * over LerpTime seconds, then disables it. With LerpTime 0.5, the size is halfway after 0.25
 * seconds.
 */
using UnityEngine;

public class PinkProjector : SingletonUnity<PinkProjector>
{
	private Projector proj;
	
	private float timeCount;

	public float StartSize;
	public float TargetSize;
	public float LerpTime;
	
	// Use this for initialization
	void Start ()
	{
		proj = gameObject.GetComponent<Projector>();
	}
	
	public void ShowPink(Vector3 point)
	{
		transform.position = point;
		proj.enabled = true;
	
		proj.orthographicSize = StartSize;
		
		timeCount = 0;
	}
	
	void Update ()
	{
		if (proj.enabled)
		{
			timeCount += Time.deltaTime;
			if (timeCount < LerpTime)
			{
				proj.orthographicSize = Mathf.Lerp(StartSize, TargetSize, timeCount/LerpTime);
			}
			else
			{
				proj.enabled = false;
			}
		}
	}
}
