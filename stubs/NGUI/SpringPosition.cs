// Stand-in for NGUI's SpringPosition: eases its object's local position towards a target over frames.
using UnityEngine;

/// <summary>
/// Eases towards target by 1 − e^(−strength·Δt) each frame, snapping and disabling itself within
/// 0.01.
/// </summary>
public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        float step = 1f - Mathf.Exp(-strength * RealTime.deltaTime);
        Vector3 pos = Vector3.Lerp(transform.localPosition, target, step);
        if ((target - pos).sqrMagnitude < 0.0001f)
        {
            pos = target;
            enabled = false;
        }
        transform.localPosition = pos;
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
