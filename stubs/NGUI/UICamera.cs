// Replacement for NGUI: UICamera gives the UI camera (currentCamera) and the onScreenResize hook; no input is read.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void OnScreenResize();
    public static OnScreenResize onScreenResize;   // never raised: the screen size is fixed

    static readonly List<UICamera> list = new List<UICamera>();
    static Camera blank;

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    // The Camera beside the first enabled UICamera; else a blank one made on first use.
    public static Camera currentCamera
    {
        get
        {
            foreach (UICamera c in list)
            {
                Camera cam = c.GetComponent<Camera>();
                if (cam != null) return cam;
            }
            if (blank == null)
            {
                GameObject go = new GameObject("UICamera (stand-in)");
                Object.DontDestroyOnLoad(go);
                blank = go.AddComponent<Camera>();
            }
            return blank;
        }
    }
}
