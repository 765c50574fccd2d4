// Stand-in for NGUI's UITweener: runs a factor from 0 to 1 (or back) over frames and calls onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    float mDelayLeft;
    bool mStarted;

    protected virtual void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }
        // The factor moves only linearly and the tween plays once, where NGUI's tweener also
        // shapes it with an animation curve and can loop or ping-pong.
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (mFactor > 0f && mFactor < 1f)
        {
            OnUpdate(mFactor, false);
            return;
        }
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor, true);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.enabled = true;
        return comp;
    }

    // A tween begun with no duration jumps to its end at once, as NGUI does.
    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        mFactor = 1f;
        OnUpdate(1f, true);
        enabled = false;
    }
}
