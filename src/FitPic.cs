/*
 * Sets the UITexture's width to 800 times the screen's aspect ratio.
 */
using UnityEngine;

//用于图片自动vit屏幕大小
public class FitPic : MonoBehaviour {
	void Start () {
		UITexture t = gameObject.GetComponent<UITexture> ();
		t.width= Mathf.FloorToInt(((float)Screen.width)/((float)Screen.height) * 800);
	}
}
