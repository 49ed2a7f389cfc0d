/*
 * Places a pooled row of footstep objects along a list of points, then highlights them by
 * progress. ResetLine grows the pool by cloning the first step, positions and orients the active
 * steps, hides the rest and stores how many are in use. UpdateLine then recolours only those
 * steps, so it should follow ResetLine. ClearLine hides every step but keeps that count.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootStepLineCtl : MonoBehaviour
{
    public List<GameObject> FootStepObjList;
    public List<Renderer> FootMatRender;
    /// <summary>
    /// Number of steps placed by the last ResetLine; UpdateLine only walks this many renderers.
    /// </summary>
    int mEnableCount = 0;
    public Material HighLightMat;
    public Material LowLightMat;

    public FootStepLineCtl()
    {

    }

    public void ResetLine(List<Vector3> posList, List<Vector3> upDirList)
    {
        int diffCount = posList.Count - FootStepObjList.Count;
        if (diffCount > 0)
        {
            for (int i = 0; i < diffCount; ++i)
            {
                // Clones are copies of the first step, so the list must hold at least one object
                // before the first call.
                GameObject newFootObj = Object.Instantiate(FootStepObjList[0]) as GameObject;
                newFootObj.transform.parent = FootStepObjList[0].transform.parent;
                newFootObj.transform.localScale = FootStepObjList[0].transform.localScale;
                // Renderers are added in the same order as their objects, so both lists share
                // indexes.
                FootMatRender.Add(newFootObj.GetComponent<MeshRenderer>());
                FootStepObjList.Add(newFootObj);
            }
        }
        
        for (int i = 0; i < FootStepObjList.Count; ++i)
        {
            if (i < posList.Count)
            {
                FootStepObjList[i].SetActive(true);
                FootStepObjList[i].transform.position = posList[i];
                if (i == 0)
                {
                    // The target 2*p0 - p1 mirrors the second point through the first, so the
                    // first step faces the same way as the second. It also means a non-empty
                    // posList needs at least two points.
                    FootStepObjList[i].transform.LookAt(posList[0] - posList[1] + posList[0], upDirList[i]);
                }
                else
                {
                    // The target equals posList[i-1], so each step faces back toward the previous
                    // point.
                    FootStepObjList[i].transform.LookAt(posList[i-1] - posList[i] + posList[i], upDirList[i]);
                }
                if (i % 2 == 0)
                {
                    FootStepObjList[i].transform.localScale = FootStepObjList[0].transform.localScale;
                }
                else
                {
                    // Odd steps get a negated x scale, so they alternate as mirrored left and
                    // right footprints.
                    FootStepObjList[i].transform.localScale = new Vector3(
                        -FootStepObjList[0].transform.localScale.x, 
                        FootStepObjList[0].transform.localScale.y, 
                        FootStepObjList[0].transform.localScale.z);
                }
            }
            else
            {
                FootStepObjList[i].SetActive(false);
            }
        }
        mEnableCount = posList.Count;
    }

    public void UpdateLine(float percent)
    {
        // Example: percent 0.5 with 6 steps gives 3, so steps 0 to 3 go low and steps 4 and 5 go
        // high; even percent 0 lowers step 0.
        int length = Mathf.FloorToInt(percent * mEnableCount);
        for (int i = 0; i < mEnableCount; ++i )
        {
            if (i <= length)
            {
                FootMatRender[i].sharedMaterial = LowLightMat;
            }
            else
            {
                FootMatRender[i].sharedMaterial = HighLightMat;
            }
        }
    }

    public void ClearLine()
    {
        for (int i =0; i < FootStepObjList.Count; ++i)
        {
            FootStepObjList[i].SetActive(false);
        }
    }
}
