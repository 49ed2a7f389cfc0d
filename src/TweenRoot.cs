/*
 * Tracks the DOTween sequences it creates so they can be paused, resumed, stopped or found by id
 * as a group. GetSequence lazily creates one current sequence that callers append to, and the last
 * tween set is kept separately for reading back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;


public class TweenRoot : MonoBehaviour {


    protected Tween tween;
    protected Sequence sequence;
    protected List<Sequence> sequences = new List<Sequence>();



    protected virtual void Awake() {

    }

    public virtual Tween SetTween(Tween tween) {

        this.tween = tween;
        return tween;

    }

    public virtual Tween GetTween() {

        return tween;

    }

    protected virtual void CreateSequence() {

        // The new sequence becomes current and is also listed, so the group operations reach it.
        sequences.Add(sequence = DOTween.Sequence());

    }


    protected virtual void DestroySequence(Sequence sequence) {

        sequence.Kill();
        sequences.Remove(sequence);

    }


    protected virtual void PauseSequence(Sequence sequence) {

        sequence.Pause();

    }

    protected virtual void ResumeSequence(Sequence sequence) {

        sequence.Play();

    }




    public virtual Tween Spawn(params Tween[] tweeners) {

        return null;

    }

    public virtual Tween Sequence(params Tween[] sequences) {

        // Clearing the current sequence makes the next GetSequence call start a new one.
        sequence = null;
        return null;

    }


	public virtual Sequence GetSequence(){
	
		if(sequence==null){
				
				this.CreateSequence();			

		}
		
        return this.sequence;
		
	}

    public virtual void StopTweens(bool reset = false)
    {

        // Iterates backwards because DestroySequence removes entries. Without reset, sequences
        // with id "button.animation" survive; with reset all are destroyed, then tweens with this
        // component as id or target are killed without completing.
        for (int i = sequences.Count - 1; i >= 0; i--)
        {
            if (reset || !("button.animation").Equals(sequences[i].id))
            {

                DestroySequence(sequences[i]);

            }

        }

        if (reset)
        {

            DOTween.Kill(this, false);

        }

    }

    public virtual void PauseTweens() {

        for (int i = sequences.Count - 1; i >= 0; i--) {

            PauseSequence(sequences[i]);

        }

    }


    public virtual void ResumeTweens() {

        for (int i = sequences.Count - 1; i >= 0; i--) {

            ResumeSequence(sequences[i]);

        }

    }



    public virtual void StopTween(string name) {


        for (int i = sequences.Count - 1; i >= 0; i--) {

            if (name.Equals(sequences[i].id)) {

                DestroySequence(sequences[i]);

            }

        }

    }

    public virtual List<Sequence> GetTweens() {

        return sequences;

    }


    public virtual Tween GetTween(string name) {


        for (int i = sequences.Count - 1; i >= 0; i--) {

            // Only a playing sequence matches, and the most recently added one is checked first.
            if (name.Equals(sequences[i].id) && sequences[i].IsPlaying()) {

                return sequences[i];

            }

        }



        return null;

    }


}
