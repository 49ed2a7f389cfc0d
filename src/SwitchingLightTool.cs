/*
 * Rotates the positions of this object's children one step at a time. Each child takes the next
 * child's position, and the last child takes the first one's. A step happens every NormalSpeed
 * seconds, or every PlaySpeed seconds after BeginRun.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SwitchingLightTool : MonoBehaviour
{
    public List<Transform> LightObj;
    private bool isBegin;
    public float NormalSpeed;
    public float PlaySpeed;

    private float timeCount;

    // Use this for initialization
    void Start()
    {
        LightObj = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            LightObj.Add(transform.GetChild(i));
        }
        isBegin = false;
    }

    public void BeginRun()
    {
        isBegin = true;
    }
    public void StopRun()
    {
        isBegin = false;
    }


    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
        if (isBegin)
        {
            if (timeCount > PlaySpeed)
            {
                // Subtracting instead of zeroing keeps leftover time. For example, PlaySpeed 0.5
                // and timeCount 0.6 leave 0.1 toward the next switch.
                timeCount -= PlaySpeed;
                SwitchLight();
            }
        }
        else
        {
            if (timeCount > NormalSpeed)
            {
                timeCount -= NormalSpeed;
                SwitchLight();
            }
        }
    }

    public void SwitchLight()
    {
        // The first position is saved before the loop overwrites it. Children at positions p, q, r
        // end at q, r, p.
        Vector3 First = LightObj[0].position;
        int lastIndex = LightObj.Count - 1;
        for (int i = 0; i < lastIndex; i++)
        {
            LightObj[i].position = LightObj[i + 1].position;
        }
        LightObj[lastIndex].position = First;
    }
}
