using UnityEngine;

// The scroll view of the recycled lists (CustomGrid): keeps the content bounds and clamps the panel's scroll position to them.
public class CustomScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public Movement movement = Movement.Vertical;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool disableDragIfFits;
    public Bounds bounds;
    public int TotalItemHeight;

    UIPanel mPanel;
    float startY;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                startY = transform.localPosition.y;
            }
            return mPanel;
        }
    }

    public void UpdateScrollbars(bool recalculateBounds)
    {
    }

    // 内容不超出可视区时回到起点，否则限制在 [起点, 起点 + 内容高 - 可视高]
    public void RestrictWithinBounds(bool instant)
    {
        if (panel == null || movement != Movement.Vertical)
        {
            return;
        }
        float max = startY + Mathf.Max(0, TotalItemHeight - panel.height);
        Vector3 pos = transform.localPosition;
        pos.y = Mathf.Clamp(pos.y, startY, max);
        transform.localPosition = pos;
    }
}
