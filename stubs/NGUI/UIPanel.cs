// Stand-in for NGUI's UIPanel: groups widgets, with alpha, depth, clipping region and render order.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;
    public int startingRenderQueue = 3000;
    public bool cullWhileDragging = true;
    public bool showInPanelTool = true;
    public bool softBorderPadding = true;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public float width
    {
        get { return baseClipRegion.z; }
    }

    public float height
    {
        get { return baseClipRegion.w; }
    }
}
