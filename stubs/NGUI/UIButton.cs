// Replacement for NGUI: UIButton runs its onClick delegates on the OnClick message while enabled; holds its normal sprite name.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] bool mIsEnabled = true;
    [SerializeField] string mNormalSprite = "";

    public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; } }

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
