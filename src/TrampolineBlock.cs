/*
 * Each frame, after the base GameItems update, shows or hides the block's mesh by comparing
 * Player2.ShowDis with the block's z position.
 */
using UnityEngine;

public class TrampolineBlock : GameItems
{
    public Transform ColliderRoot;
    public Transform MeshRoot;
    public Material Mat;
    public MeshRenderer MRender;

    protected override void Update()
    {
        base.Update();
        // The comparison is strict, so the mesh is hidden when ShowDis equals the z position.
        if (Player2.ShowDis > base.transform.position.z)
        {
            // SetActive is called only when the visible state actually has to change.
            if(MeshRoot.gameObject.activeInHierarchy == false)
            {
                MeshRoot.gameObject.SetActive(true);
            }
        }
        else
        {
            if (MeshRoot.gameObject.activeInHierarchy == true)
            {
                MeshRoot.gameObject.SetActive(false);
            }
        }
    }
}
