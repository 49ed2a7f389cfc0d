/*
 * Holds finish-line scene references. ShowEndEffect activates the end particle object and moves it
 * to the given player position, and Reset does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class FinishLine : MonoBehaviour
{
	public GAME_ITEM ItemType;
	public Transform TargetPos;
	public ParticleSystem EndEffect;
	public Material EndMat;
	public GameObject FinishNormalObj;
	public GameObject FinishMoveObj;
	public ParticleSystem BrokenEffect;
	
	public  void Reset()
	{
	}
	
	public  void ShowEndEffect(Vector3 PlayerPos)
	{
		Transform trans = Camera.main.transform;
		EndEffect.gameObject.SetActive(true);
		EndEffect.transform.position = PlayerPos;
	}
}
