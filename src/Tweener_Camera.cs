/*
 * Adds a field-of-view tween on the node's Camera to its current sequence and returns it as the
 * node's last tween.
 */
using UnityEngine;
using DG.Tweening;

public static class Tweener_Camera  {


    public static Tween Field(this GameNode node, double time, double value) {


          node.GetSequence().Append(node.SetTween(node.GetComponent<Camera>().DOFieldOfView((float)value, (float)time)));
        return   node.GetTween();



    }


}
