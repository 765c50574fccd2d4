// Stand-in for NGUI's UIRect: the base of widgets and panels (alpha, anchors).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // No anchors are laid out without the art: updating them leaves the rectangle as set.
    public void UpdateAnchors()
    {
    }

    public void ResetAndUpdateAnchors()
    {
        UpdateAnchors();
    }
}
