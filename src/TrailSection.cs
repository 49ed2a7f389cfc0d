using UnityEngine;

/// <summary>
/// One trail sample: a point with its time, plus an up direction set separately.
/// </summary>
class TrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;
    public TrailSection()
	{
	}
    public TrailSection(Vector3 p, float t)
	{
        point = p;
        time = t;
	}
}
