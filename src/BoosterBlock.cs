/*
 * Lets the inherited recycling run each frame, then shows the mesh only while the player's ShowDis
 * exceeds the block's z.
 */
using UnityEngine;

public class BoosterBlock : GameItems
{
	public Transform ColliderRoot;
	public Transform MeshRoot;
	
	protected override void Update ()
	{
		base.Update();
		
		if (Player2.ShowDis > transform.position.z)
		{
			if (!MeshRoot.gameObject.activeInHierarchy)
			{
				MeshRoot.gameObject.SetActive(true);
			}
		}
		else
		{
			if (MeshRoot.gameObject.activeInHierarchy)
			{
				MeshRoot.gameObject.SetActive(false);
			}
		}
	}
}
