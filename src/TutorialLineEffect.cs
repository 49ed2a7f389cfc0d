/*
 * Copies a list of points into LineR, setting the vertex count first so every SetPosition index is
 * valid.
 */
using UnityEngine;
using System.Collections.Generic;
public class TutorialLineEffect : MonoBehaviour
{
    public LineRenderer LineR;
    public void UpdatePos(List<Vector3> posList)
    {
        this.LineR.SetVertexCount(posList.Count);
        for (int i = 0; i < posList.Count; i++)
        {
            this.LineR.SetPosition(i, posList[i]);
        }
    }
}
