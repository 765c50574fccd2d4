// Stand-in for NGUI's UIWidget: a rectangle with colour, alpha, size, depth and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnDimensionsChanged();

    public OnDimensionsChanged onChange;
    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public bool autoResizeBoxCollider;
    public float aspectRatio = 1f;

    int mWidth = 100;
    int mHeight = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { SetSize(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetSize(mWidth, value); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    // The offset of the rectangle's bottom-left corner from the pivot, in local units.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)pivot;
            float x = p % 3 == 0 ? 0f : (p % 3 == 1 ? 0.5f : 1f);
            float y = p / 3 == 0 ? 1f : (p / 3 == 1 ? 0.5f : 0f);
            return new Vector2(-x * mWidth, -y * mHeight);
        }
    }

    protected void SetSize(int w, int h)
    {
        if (w == mWidth && h == mHeight) return;
        mWidth = w;
        mHeight = h;
        if (autoResizeBoxCollider) ResizeCollider();
        if (onChange != null) onChange();
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 offset = pivotOffset;
        box.center = new Vector3(offset.x + mWidth * 0.5f, offset.y + mHeight * 0.5f, 0f);
        box.size = new Vector3(mWidth, mHeight, 0f);
    }

    // Without the art there is no native size: the rectangle stays as set.
    public virtual void MakePixelPerfect()
    {
    }
}
