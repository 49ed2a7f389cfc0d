/*
 * Extension methods that configure a node's current sequence: a callback at its end, a callback
 * after each loop, the loop count and type, and an id that StopTween and GetTween match; each
 * returns null.
 */
using UnityEngine;
using DG.Tweening;

public static class Tweener_Tool {

    public static Tween Finish(this GameNode node, TweenCallback callback) {

        node.GetSequence().AppendCallback(callback);
        return null;

    }


    public static Tween Complete(this GameNode node, TweenCallback callback) {

        node.GetSequence().OnStepComplete(callback);
        return null;

    }



    /// <summary>
    /// A count of -1 repeats forever.
    /// </summary>
    public static Tween Loops(this GameNode node) {


        node.GetSequence().SetLoops(-1, LoopType.Restart);
        return null;

    }

    public static Tween Loops(this GameNode node, int count, LoopType type) {


        node.GetSequence().SetLoops(count, type);
        return null;

    }
    public static Tween Loops(this GameNode node, LoopType type) {


        node.GetSequence().SetLoops(-1, type);
        return null;

    }


    public static Tween Name(this GameNode node, string name) {


        node.GetSequence().SetId(name);
        return null;

    }




}
