// Replacement for NGUI: UIToggle holds an on/off value (radio within a non-zero group) and flips on OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();   // enabled toggles

    public int group = 0;

    bool mIsActive;

    // Turning one on turns off the others of its group.
    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (value && group != 0)
                foreach (UIToggle other in list)
                    if (other.group == group) other.mIsActive = false;
            mIsActive = value;
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void OnClick()
    {
        // A selected radio option stays selected when tapped again.
        if (group != 0 && mIsActive) return;
        value = !value;
    }
}
