/*
 * A board segment that owns two colliders, an optional booster and trampoline, its gold pickups,
 * and a head and top marker pair. Reset detaches and destroys every attached item and sets how far
 * the top marker may travel. Update then slides the top marker forward as Player2.ShowDis passes
 * the segment start, which is the z of TopObj's parent. It also keeps BoardItem active only once
 * ShowDis is beyond that start. The colliders are sized from a board count when they are enabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class BoardLine : BlockRoot
{
    public GameObject BoardItem;
    public BoosterBlock Booster;
    public TrampolineBlock Trampoline;
    public BoxCollider collider1;
    public BoxCollider collider2;
    public List<GoldItem> GoldList;
    private bool isOpen;
    public GameObject HeadObj;
    public GameObject TopObj;
    private bool isShowHead;
    private float topMoveLength;
    private float topMoveRate = 1.3025f;
    /// <summary>
    /// For boardCount 3, both centres sit at z 15.63 and both boxes are 56.89 deep. collider1 is
    /// the same box lowered by 0.6.
    /// </summary>
    public virtual void EnableColliders(int boardCount, float xSize)
    {
        this.collider1.enabled = true;
        this.collider2.enabled = true;
        // 15.63 is one unit of length along the lane. Both boxes span boardCount units plus 10 and are
        // centred to cover them.
        this.collider1.center = new Vector3(0f, -0.6f, 15.63f * (boardCount - 1) / 2f);
        this.collider1.size = new Vector3(xSize, 2f, 15.63f * boardCount + 10f);
        this.collider2.center = new Vector3(0f, 0f, 15.63f * (boardCount - 1) / 2f);
        this.collider2.size = new Vector3(xSize, 2f, 15.63f * boardCount + 10f);
    }
    public virtual void DisableColliders()
    {
        this.collider1.enabled = false;
        this.collider2.enabled = false;
    }
    public void Reset(bool show, int count)
    {
        base.Reset();
        if (this.Booster != null)
        {
            // Each item is unparented before its Destroy(true) call, so it no longer moves with
            // this board.
            this.Booster.transform.parent = null;
            this.Booster.Destroy(true);
        }
        this.Booster = null;
        if (this.Trampoline != null)
        {
            this.Trampoline.transform.parent = null;
            this.Trampoline.Destroy(true);
        }
        this.Trampoline = null;
        if (this.GoldList.Count > 0)
        {
            for (int i = 0; i < this.GoldList.Count; i++)
            {
                this.GoldList[i].transform.parent = null;
                this.GoldList[i].Destroy(true);
            }
        }
        // The list is cleared after the loop, so the board holds no gold references when it is
        // reused.
        this.GoldList.Clear();
        this.isOpen = false;
        this.HeadObj.SetActive(show);
        this.TopObj.SetActive(show);
        // This is the ShowDis window over which the marker moves. For count 4 it is 48, so the
        // marker ends near local z 62.5 (48 × 1.3025).
        this.topMoveLength = count * 12f;
        this.TopObj.transform.localPosition = Vector3.zero;
        // Update reads this flag, so the top marker only moves when Reset was called with show
        // true.
        this.isShowHead = show;
    }
    public override void PlayCenterEffect(int comboNum)
    {
        base.PlayCenterEffect(comboNum);
    }
    public override void OpenBlock()
    {
        // The flag is set once per Reset; later calls return early until Reset clears it.
        if (this.isOpen)
        {
            return;
        }
        this.isOpen = true;
    }
    protected override void Update()
    {
        base.Update();
        if (this.isShowHead)
        {
            // The top object follows ShowDis past the row start, scaled by topMoveRate, until it
            // passes start plus topMoveLength.
            if (Player2.ShowDis > this.TopObj.transform.parent.position.z)
            {
                if (Player2.ShowDis < this.TopObj.transform.parent.position.z + this.topMoveLength)
                {
                    // Example: parent at z 100 and ShowDis 110 give local z (110 − 100) × 1.3025 =
                    // 13.025.
                    float z = (Player2.ShowDis - this.TopObj.transform.parent.position.z) * this.topMoveRate;
                    this.TopObj.transform.localPosition = new Vector3(0f, 0f, z);
                }
            }
        }
        // The activeInHierarchy checks keep SetActive from being called every frame when the state
        // already matches.
        if (Player2.ShowDis > this.TopObj.transform.parent.position.z)
        {
            if (!this.BoardItem.activeInHierarchy)
            {
                this.BoardItem.SetActive(true);
            }
        }
        else if (this.BoardItem.activeInHierarchy)
        {
            this.BoardItem.SetActive(false);
        }
    }
}
