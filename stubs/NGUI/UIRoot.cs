// Stand-in for NGUI's UIRoot: the scaled root of the interface (activeHeight pixels are two units high, the height the
// orthographic UI camera of size 1 sees); enabled roots are listed.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }

    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
    }

    void Update()
    {
        float size = 2f / activeHeight;
        transform.localScale = new Vector3(size, size, size);
    }

    void OnEnable()
    {
        list.RemoveAll(r => r == null);
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
