// Replacement for NGUI: UICamera gives the UI camera (currentCamera) and the onScreenResize hook; no input is read.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void OnScreenResize();
    public static OnScreenResize onScreenResize;   // never raised: the screen size is fixed

    static UICamera last;

    void Awake() { last = this; }

    // The Camera beside the UICamera that woke last.
    public static Camera currentCamera { get { return last.GetComponent<Camera>(); } }
}
