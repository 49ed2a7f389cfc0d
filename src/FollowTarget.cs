using UnityEngine;

public class FollowTarget : MonoBehaviour
{

    public Transform Target;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void LateUpdate ()
    {
        // X is pinned to 0, so only height and depth track Target.
        transform.position = new Vector3(0, Target.position.y, Target.position.z);
	}



}
