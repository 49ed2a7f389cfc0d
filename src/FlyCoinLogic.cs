/*
 * Pools coin sprites and flies them to target points. Idle coins wait in DisableCoinList. Show and
 * ShowScreen take an idle coin, or clone the first active coin when none is idle, move it into
 * EnableCoinList, tween it, and return it to the idle list on completion. Reset hides every active
 * coin and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class FlyCoinLogic : UIBase<FlyCoinLogic> {

	public List<UISprite> DisableCoinList;
	public List<UISprite> EnableCoinList;

	public Camera mainCam;

	public Transform MoveTargetPos;
	public Transform MoveTargetPos2;


	void Start () {
		mainCam= Camera.main;

		// The aspect ratio is scaled to a height of 800: 1920x1080 gives about 1422.2, the local
		// width used by Show.
		ratio =Screen.width*1f / Screen.height * 800f;
	}
	
	public void Reset () {

		for (int i = EnableCoinList.Count -1 ; i >= 0; i--) {
			EnableCoinList [i].gameObject.SetActive (false);
			DisableCoinList.Add (EnableCoinList[i]);
			EnableCoinList.RemoveAt (i );
		}
	}

	private float ratio;
	public void Show (Vector3 worldPos)
	{
		UISprite curPic = null;
		if (DisableCoinList.Count > 0) {
			curPic = DisableCoinList [0];
			DisableCoinList.RemoveAt (0);
		} else {
			// Cloning uses EnableCoinList[0] as its template, so an empty pool needs at least one
			// active coin.
			GameObject pic = Instantiate (EnableCoinList[0].gameObject)as GameObject;
			pic.transform.parent = EnableCoinList[0].transform.parent;
			pic.transform.localScale = Vector3.one;
			curPic = pic.GetComponent<UISprite> ();
		}
		EnableCoinList.Add(curPic);

		Vector3 viewportPos = mainCam.WorldToViewportPoint (worldPos);
		// Viewport coordinates from 0 to 1 map to local 0 to ratio across and 0 to 800 up.
		Vector3 localPos = new Vector3 (viewportPos.x * ratio, viewportPos.y * 800f, 0);

		curPic.gameObject.SetActive (true);

		curPic.transform.localPosition = localPos;

		Sequence dotSeq = DOTween.Sequence ();
		dotSeq.Append (curPic.transform.DOMove (MoveTargetPos.position, 0.8f).SetEase (Ease.InOutCubic));
		dotSeq.Append (curPic.transform.DOScale (1.5f, 0.5f).SetEase (Ease.InOutCubic));
		dotSeq.Append (curPic.transform.DOScale (1f, 0.5f).SetEase (Ease.InOutCubic));

		dotSeq.OnComplete (() => {
			// The Remove check stops a coin that Reset already returned from being added to the
			// idle list twice.
			if (EnableCoinList.Remove(curPic))
				DisableCoinList.Add(curPic);
			curPic.gameObject.SetActive (false);
		});

		dotSeq.Play ();
	}

	public void ShowScreen (Vector3 ScreenPos)
	{
		// Ten coins start at the given position and are each nudged up to 0.2 units. They then fly
		// with a random 0.7 to 0.9 second duration, so they arrive spread out.
		for (int i = 0; i < 10; i++) {
			UISprite curPic = null;
			if (DisableCoinList.Count > 0) {
				curPic = DisableCoinList [0];
				DisableCoinList.RemoveAt (0);
			} else {
				GameObject pic = Instantiate (EnableCoinList [0].gameObject)as GameObject;
				pic.transform.parent = EnableCoinList [0].transform.parent;
				pic.transform.localScale = Vector3.one;
				curPic = pic.GetComponent<UISprite> ();
			}
			EnableCoinList.Add (curPic);

			curPic.gameObject.SetActive (true);

			curPic.transform.position = ScreenPos;

			Sequence dotSeq = DOTween.Sequence ();
			dotSeq.Append (curPic.transform.DOMove ( curPic.transform.position + new Vector3 ( Random.Range(-0.2f,0.2f),  Random.Range(-0.2f,0.2f), 0),0.2f).SetEase (Ease.InOutCubic));
			dotSeq.Append (curPic.transform.DOMove ( MoveTargetPos2.position , Random.Range(0.7f,0.9f)).SetEase (Ease.InOutCubic));
			dotSeq.Append (curPic.transform.DOScale (1.8f, 0.3f).SetEase (Ease.InOutCubic));
			dotSeq.Append (curPic.transform.DOScale (1.33f, 0.3f).SetEase (Ease.InOutCubic));

			dotSeq.OnComplete (() => {
				if (EnableCoinList.Remove(curPic))
					DisableCoinList.Add(curPic);
				curPic.gameObject.SetActive (false);
			});

			dotSeq.Play ();

		}

	}
}
