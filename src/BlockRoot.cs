/*
 * Base component for track blocks. It holds the block's index, speed, type and size, and finds its
 * renderer and particle effect the first time Reset runs. It can restart that effect and show or
 * shrink away a centre marker, depending on whether the block's index matches a given one.
 * PlayCenterEffect and OpenBlock do nothing here; BoardLine overrides them.
 */
using UnityEngine;
using DG.Tweening;
public class BlockRoot : GameItems
{
    public int CurIndex;
    public float Speed;
    public int BlockType;
    public float BlockLength;
    public float BlockHeight;
    public MeshRenderer meshRender;
    public ParticleSystem Effect;
    public GameObject CenterObj;
    public virtual void SetIndex(int index)
    {
        this.CurIndex = index;
    }
    public virtual void SetSpeed(float speed)
    {
        this.Speed = speed;
    }
    public virtual void Reset()
    {
        if (this.meshRender == null)
        {
            // The lookup runs only while meshRender is unset, so later Resets reuse the cached
            // renderer and effect. It needs a child named BlockLine.
            this.meshRender = base.transform.FindChild("BlockLine").gameObject.GetComponentInChildren<MeshRenderer>();
            this.Effect = base.gameObject.GetComponentInChildren<ParticleSystem>();
        }
    }
    public void PlayEffect()
    {
        if (this.Effect != null)
        {
            if (this.Effect.isPlaying)
            {
                // Stopping first makes Play restart the effect from the beginning when it is
                // already running.
                this.Effect.Stop();
            }
            this.Effect.Play();
        }
    }
    public void EnableCenterObj(int index)
    {
        // On blocks whose index does not match, the marker goes back to unit scale and is shown
        // again, which undoes an earlier stretch.
        if (this.CurIndex != index)
        {
            if (this.CenterObj != null)
            {
                this.CenterObj.transform.localScale = Vector3.one;
                this.CenterObj.SetActive(true);
            }
        }
        else if (this.CenterObj != null)
        {
            this.CenterObj.SetActive(true);
            // On the matching block, the marker stretches to 6 along x over 0.1 s and is then
            // hidden.
            this.CenterObj.transform.DOScale(new Vector3(6f, 1f, 1f), 0.1f).OnComplete(delegate
            {
                this.CenterObj.SetActive(false);
            });
        }
    }
    public void DisableCenterObj()
    {
        if (this.CenterObj != null)
        {
            this.CenterObj.SetActive(false);
        }
    }
    public virtual void PlayCenterEffect(int comboNum)
    {
    }
    public virtual void OpenBlock()
    {
    }
}
