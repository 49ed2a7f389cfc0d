/*
 * Scales the UI down on narrow screens and rechecks on every resize while enabled.
 */
using UnityEngine;

public class ScaleUI : MonoBehaviour {
    void Awake()
    { 
        ChangeScale();
    }

    void OnEnable()
    {
        UICamera.onScreenResize += ChangeScale;
    }

    void ChangeScale()
    {
        // The scale is 1 when width/height is at least 0.6; at 400x800 it is 0.83.
        transform.localScale = Vector3.one * Mathf.Clamp01(((float)Screen.width) / ((float)Screen.height) * 1.6666666f);
    }
	
	void OnDisable () 
    {
        UICamera.onScreenResize -= ChangeScale;
	}
}
