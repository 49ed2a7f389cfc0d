// Replacement for NGUI: UIToggle holds an on/off value (radio within a non-zero group), flips on OnClick and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    static readonly List<UIToggle> list = new List<UIToggle>();   // enabled toggles

    public int group = 0;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    // Before Start the value is startsActive; Start takes it over silently (onChange does not run).
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value); }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = startsActive;
    }

    void OnClick()
    {
        if (!enabled) return;
        // A selected radio option stays selected when tapped again.
        if (group != 0 && value && !optionCanBeNone) return;
        value = !value;
    }

    void Set(bool state)
    {
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other == this || other.group != group) continue;
                if (other.mStarted) other.Set(false);
                else other.startsActive = false;
            }
        }
        if (!mStarted) { startsActive = state; return; }
        if (mIsActive == state) return;
        mIsActive = state;
        UIToggle prev = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = prev; }
    }
}
