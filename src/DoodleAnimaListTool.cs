/*
 * Plays a list of steps on this object, each moving the transform to a position over its time,
 * rotating to an angle in half a second and cross-fading to a named clip; a timer then starts the
 * next step after that same time.
 */
using UnityEngine;
using System.Collections;using DG.Tweening;
using System.Collections.Generic;
[System.Serializable]
public class AnimaListData  
{
   
    //动作片段
  
    public Vector3 TargetPos;
    public Vector3 TargetAngle;
    public float UseTime;
    public string AnimaName;

}
public class DoodleAnimaListTool :MonoBehaviour 
{
  
    public List<AnimaListData> DataList;

    private int mCurIndex = 0;
    public bool IsLoop =true;

    void Start()
    {
        mCurIndex = 0;
        PlayAnima();
    }

    public void PlayAnima() {
        if (mCurIndex < DataList.Count)
        {
           
            AnimaListData data= DataList[mCurIndex];  
            transform.DOMove(data.TargetPos,data.UseTime);

            transform.DORotate(data.TargetAngle, 0.5f);
            animation.CrossFade(data.AnimaName, 0.3f);
            mCurIndex++;
            if (IsLoop)
            {
                // With three steps, index 3 wraps to 0; unlooped, playback ends once the index
                // reaches the count.
                mCurIndex = mCurIndex % DataList.Count;
            }
            vp_Timer.In(data.UseTime,
                 delegate()
                {
                        PlayAnima();
                       
                }
            );
        }
    
    }
	
	
}
