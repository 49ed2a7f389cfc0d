/*
 * Places the camera UpLength above and BackLength behind a given position, with x taken only from
 * a scaled fraction. UpdatePos moves the transform, while GetTargetPos runs the same math and
 * returns the point without moving.
 */
using UnityEngine;


public class FollowCam : MonoBehaviour
{
    public float BackLength;

    public float UpLength;

    public float CamBorder;

    public Transform JumpHighPos;
    public Transform NormalPos;
    public Transform SpeedUpPos;

    public float Factor;

    private Vector3 mPlayerPos;

    private float mXPercent;


    public void UpdatePos(Vector3 playerPos,float xPercent = 0,int lerpTarget = 0)
    {        
        mPlayerPos = playerPos;
        mXPercent = xPercent;

        UpdateP();     
    }

    private void UpdateP()
    { 
        float y = mPlayerPos.y + UpLength;
        float z = mPlayerPos.z - BackLength;
        // The player's x is ignored, so with xPercent 0.5, CamBorder 4 and Factor 2, x is 4.
        float x = (mXPercent * CamBorder) * Factor;

        transform.position = new Vector3(x, y, z);
    }

    public Vector3 GetTargetPos(Vector3 pos , float xPercent)
    {
        mPlayerPos = pos;
        mXPercent = xPercent;

        float y = mPlayerPos.y + UpLength;
        float z = mPlayerPos.z - BackLength;
        float x = (mXPercent * CamBorder) * Factor;

        return new Vector3(x, y, z);
    }

}
