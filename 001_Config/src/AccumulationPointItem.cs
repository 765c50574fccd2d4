/*
 * Makes one marker blink without end: it stays hidden for delay seconds, then shows for one
 * second. For example, a delay of 2 gives a cycle of 3 seconds.
 */
using System.Collections;
using UnityEngine;

public class AccumulationPointItem : MonoBehaviour
{
    private GameObject Point;
    private UIReference r;

    void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Point = r.ObjectList[0];
        }
    }

    public void PlayIdle(float delay)
    {
        // Each call starts another loop. The loop ends only when Unity stops the coroutine, such
        // as when the object is deactivated or destroyed.
        StartCoroutine(DelayIdle(delay));
    }

    private IEnumerator DelayIdle(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            Point.SetActive(true);
            yield return new WaitForSeconds(1f);
            Point.SetActive(false);
        }
    }
}
