/*
 * Restarts the particle effect and hides the mesh. Reset stops the effect and shows the mesh
 * again.
 */
using UnityEngine;

public class GoldItem : GameItems
{
	public ParticleSystem Effect;
	public GameObject MeshObj;
	
	public void PlayEffect()
	{
		if (Effect.isPlaying)
		{
			Effect.Stop();
		}
		
		Effect.Play();
		MeshObj.SetActive(false);
	}
	
	public void Reset()
	{
		if (Effect.isPlaying)
		{
			Effect.Stop();
		}
		
		MeshObj.SetActive(true);
	}
}
