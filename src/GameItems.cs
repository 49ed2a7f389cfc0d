/*
 * Base class for track items. It looks up the manager and player lazily, and each frame after
 * creation it hands itself to BoardLineManager.RecycleItems, with block type 0, once the player is
 * 80 units past it.
 */
using UnityEngine;



public class GameItems : GameNode
{
	protected BoardLineManager manager;
	protected PlayerCtl player2;
	
	public GAME_ITEM ItemType;
	
	protected BoardLineManager BoardLineManager
	{
		get
		{
			if (manager == null)
			{
				manager = SingletonUnity<BoardLineManager>.Instance;
			}
			
			return manager;
		}
	}
	protected PlayerCtl Player2
	{
		get
		{
			if (player2 == null)
			{
				player2 = BoardLineManager.PlayerCtl2;
			}
			
			return player2;
		}
	}
	
	protected override void Update ()
	{
		if (states.create)
		{
			Vector3 ball = Player2.transform.position;
			if(ball.z - 80.0f > transform.position.z)
			{
				BoardLineManager.RecycleItems(this, ItemType, 0);
			}
		}
	}
}
