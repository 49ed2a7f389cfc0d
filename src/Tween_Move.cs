/*
 * Appends DOTween local-move tweens to the node's sequence so successive moves play in order; each
 * method returns node.GetTween().
 */
using UnityEngine;
using DG.Tweening;

public static class Tween_Move
{
  public static Tween Move(this GameNode node, float time, float x, float y, float z = 0)
  {
    node.GetSequence().Append(node.SetTween(node.transform.DOLocalMove(new Vector3(x, y, z), time)));
    return node.GetTween();
  }

  public static Tween MoveBy(this GameNode node, float time, float x, float y, float z)
  {
    // A blendable move-by adds an offset, so it can combine with other blendable moves on the same
    // transform.
    node.GetSequence().Append(node.SetTween(node.transform.DOBlendableLocalMoveBy(new Vector3(x, y, z), time)));
    return node.GetTween();
  }

  public static Tween MoveBy(this GameNode node, float time, float x, float y)        {return node.MoveBy(time, x, y, 0);}
}
