using UnityEngine;

public class PanelFit : MonoBehaviour {
	void Start () {
		UIPanel p = gameObject.GetComponent<UIPanel> ();
		// Clip height follows the screen's height-to-width ratio; for a 1920x1080 screen this is
		// 128.
		int height = Mathf.FloorToInt(((float)Screen.height)/((float)Screen.width) *380*0.6f);
		p.baseClipRegion = new Vector4 (0, -height/2, 480, height);
	}
}
