/*
 * Recycles this line through BoardLineManager with its block type once the player is over 200
 * units beyond it in z.
 */
using UnityEngine;

public class CurveLine : BlockRoot
{
	public int LineType;
	public Material JumpMat1;
	public Material JumpMat2;
	public MeshRenderer MRender;
	
	protected override void Update ()
	{
		if (states.create)
		{
			Vector3 ball = Player2.transform.position;
			
			if (ball.z - 200.0f > transform.position.z)
			{
				BoardLineManager.RecycleItems(this, ItemType, BlockType);
			}
		}
	}
}
