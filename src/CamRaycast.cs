using UnityEngine;

public class CamRaycast : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
	}
}
