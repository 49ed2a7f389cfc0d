/*
 * Drives a growing-circle shader effect. When a PlayerCtl enters the trigger during GAME, its
 * position in local space becomes _BeginPos. Update then grows _Radius from 0 to TargetSize over
 * SpreadTime seconds.
 */
using UnityEngine;
public class SpreadCtl : MonoBehaviour
{
    public float SpreadTime;
    public float TargetSize;
    private Material mat;
    private float timeCount;
    private bool isSpreading;
    private float percent;
    private void Start()
    {
        // sharedMaterial is the asset material, so every renderer using it shows the same _Radius
        // and _BeginPos.
        this.mat = base.gameObject.GetComponent<MeshRenderer>().sharedMaterial;
        this.mat.SetFloat("_Radius", 0f);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (SceneManager.Instance.CurGameState == GAME_STATE.GAME && other.gameObject.GetComponent<PlayerCtl>() != null)
        {
            Debug.Log("OnTriggerEnter!!!!!!!!!!!!!!!!!!!!!");
            this.Spread(other.transform.position);
        }
    }
    public void Spread(Vector3 pos)
    {
        Vector3 localPos = base.transform.InverseTransformPoint(pos);
        this.mat.SetVector("_BeginPos", new Vector4(localPos.x, localPos.y, localPos.z, 0f));
        this.mat.SetFloat("_Radius", 0f);
        this.timeCount = 0f;
        this.isSpreading = true;
    }
    private void Update()
    {
        if (this.isSpreading)
        {
            this.timeCount += Time.deltaTime;
            this.percent = this.timeCount / this.SpreadTime;
            this.mat.SetFloat("_Radius", this.TargetSize * this.percent);
            // The stop comes on the frame after timeCount passes SpreadTime, so the last radius
            // can be slightly above TargetSize.
            if (this.timeCount > this.SpreadTime)
            {
                this.isSpreading = false;
            }
        }
    }
}
