// Stand-in for NGUI's UIPlayTween: plays the tweens of its target (its tween group) and calls onFinished when all are done.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    readonly HashSet<UITweener> mHooked = new HashSet<UITweener>();
    int mActive;

    public void Play(bool forward = true)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        mActive = 0;
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            if (tw.tweenGroup != tweenGroup) continue;
            bool reset = resetOnPlay || (resetIfDisabled && !tw.enabled);
            if (mHooked.Add(tw)) tw.onFinished.Add(new EventDelegate(OnTweenFinished));
            mActive++;
            tw.Play(forward);
            if (reset) tw.ResetToBeginning();
        }
        // Nothing to play: the play is over at once.
        if (mActive == 0) EventDelegate.Execute(onFinished);
    }

    void OnTweenFinished()
    {
        if (mActive > 0 && --mActive == 0) EventDelegate.Execute(onFinished);
    }
}
