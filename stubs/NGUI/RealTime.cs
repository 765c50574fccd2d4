// Stand-in for NGUI's RealTime: the frame time regardless of time scale.
using UnityEngine;

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }
}
