/*
 * Colors its own material with the brush color on Awake. Then, on every collision, it paints each
 * contact point onto the InkCanvas found on the other collider.
 */
using UnityEngine;

namespace Es.InkPainter.Sample
{
	/// <summary>
	/// 衝突時にペイントするコンポーネント
	/// </summary>
	[RequireComponent(typeof(Collider), typeof(MeshRenderer))]
	public class JumpPainter : MonoBehaviour
	{

		[SerializeField]
		public Brush brush; //ペイントに使用するブラシ

		public void Awake()
		{
			//マテリアルカラーをブラシの色に。
			GetComponent<MeshRenderer>().material.color = brush.Color;
		}

		//衝突イベントはUnityのスレッド上で走る
		public void OnCollisionEnter(Collision collision)
		{

			//とりあえず、衝突した全ての点座標に対してペイント処理。
			foreach (var point in collision.contacts)
			{
				//衝突対象がキャンバスだったらペイントする。
				var canvas = point.otherCollider.GetComponent<InkCanvas>();
				// Contacts on colliders that have no InkCanvas are skipped without painting.
				if (canvas != null)
				{
					canvas.Paint(brush, point.point);
				}
			}
		}
	}

}
