// Replacement for NGUI: UIInput holds the typed value; Submit() (called by the host after setting value) runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public bool isSelected { get; set; }

    public string value { get; set; } = "";

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
