// Replacement for NGUI: UITweener plays a 0..1 factor over duration (after delay) in Update while enabled and samples it into a subclass.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    bool mForward = true;
    bool mStarted;
    float mDelayLeft;

    // Runs on unscaled time, so screens animate while the game is paused.
    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += (duration > 0f ? dt / duration : 1000f) * (mForward ? 1f : -1f);
        if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mForward = !mForward; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mForward = !mForward; }
            Sample(mFactor, false);
            return;
        }
        if (duration > 0f && (mForward ? mFactor < 1f : mFactor > 0f))
        {
            Sample(mFactor, false);
            return;
        }

        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        // Disabled before the callbacks, so a callback may play it again.
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    // Applies factor (0..1) without changing the play position.
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor));
    }

    protected abstract void OnUpdate(float factor);

    public void PlayForward() { mForward = true; enabled = true; }
    public void PlayReverse() { mForward = false; enabled = true; }

    // Back to the start of the current direction; the delay runs again on the next play.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
}
