/*
 * Places two markers on the top-left and bottom-right corners of a panel's final clip region, each
 * inset by the clip softness.
 */
using UnityEngine;

public class TestPanelBorder : MonoBehaviour {

    public Transform upLeft;
    public Transform downRight;
    public UIPanel Panel;

	// Use this for initialization
	void Start () {
        Vector2 finalInitPos, finalEndPos;

        Vector4 region = Panel.finalClipRegion;

        // The region holds the centre in x,y and the size in z,w. With centre 0,0, size 400x300
        // and softness 10, upLeft lands at -190,140.
        finalInitPos = new Vector2(region.x, Panel.finalClipRegion.y) +
            new Vector2(-Panel.finalClipRegion.z / 2 + Panel.clipSoftness.x,
            Panel.finalClipRegion.w / 2 - Panel.clipSoftness.y);
        upLeft.transform.localPosition = new Vector3(finalInitPos.x, finalInitPos.y, 0);

        region = Panel.finalClipRegion;
        finalEndPos = new Vector2(region.x, Panel.finalClipRegion.y) +
            new Vector2(Panel.finalClipRegion.z / 2 - Panel.clipSoftness.x,
                -Panel.finalClipRegion.w / 2 + Panel.clipSoftness.y);
        downRight.transform.localPosition = new Vector3(finalEndPos.x, finalEndPos.y, 0);
	}
}
