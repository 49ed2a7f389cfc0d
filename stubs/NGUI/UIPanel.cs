// Replacement for NGUI: UIPanel holds alpha and its clip region; nothing is clipped or drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);   // centre x, y, size x, y
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } }

    // The base region (the clip offset is never moved: nothing scrolls).
    public Vector4 finalClipRegion { get { return mClipRange; } }
}
