using UnityEngine;

public class CullDistance : MonoBehaviour {

    /// <summary>
    /// 控制图层渲染距离
    /// </summary>
	public float[] distances=new float[32];
	// Use this for initialization
	void Awake () {
        // Culls by distance from the camera position instead of depth along its view.
        camera.layerCullSpherical = true;
        // One entry per layer; 0 leaves that layer at the far clip plane.
        camera.layerCullDistances = distances;
		
	}

}
