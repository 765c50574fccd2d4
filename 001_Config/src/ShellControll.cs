/*
 * Plays an idle clip on the first Animation found in this object's children, and on request plays
 * a one-shot clip, then crossfades back to idle once that clip's length has passed. Awake must
 * find the Animation first, or every play call does nothing.
 */
using UnityEngine;
using System.Collections;

public class ShellControll : MonoBehaviour
{
    public static string Idle = "idle";
    public static string Split = "attack2";
    public static string Out = "attack1";
    private Animation curAnimation;

    public void Awake()
    {
        if (GetComponentsInChildren<Animation>().Length > 0)
        {
            curAnimation = GetComponentsInChildren<Animation>()[0];
            // BasedOnRenderers stops the Animation from updating while none of its renderers is
            // visible.
            curAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
    }

    public void OnEnable()
    {
        toIdle();
    }

    public void toIdle()
    {
        if (curAnimation != null)
        {
            curAnimation.CrossFade(Idle);
        }
    }

    public void toSplit()
    {
        if (gameObject.activeInHierarchy && curAnimation != null)
        {
            curAnimation.Play(Split);
            // Stopping the old timer first means only the latest clip brings the model back to
            // idle: toOut called right after toSplit waits for the full Out length.
            StopAllCoroutines();
            StartCoroutine(delaytoIdle(curAnimation[Split].length));
        }
    }

    public void toOut()
    {
        if (gameObject.activeInHierarchy && curAnimation != null)
        {
            curAnimation.Play(Out);
            StopAllCoroutines();
            StartCoroutine(delaytoIdle(curAnimation[Out].length));
        }
    }

    IEnumerator delaytoIdle(float time)
    {
        yield return new WaitForSeconds(time);
        toIdle();
    }
}
