// Stand-in for NGUI's UIScrollView: moves its content within its panel's clip region; drag notifications are plain delegates.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    UIPanel mPanel;
    Vector3 mStartPosition;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool shouldMoveVertically
    {
        get
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            return Mathf.RoundToInt(b.size.y - panel.height) > 0;
        }
    }

    void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    // Back to where the content started.
    public void ResetPosition()
    {
        // Goes back to the position saved in Awake and ignores contentPivot, where NGUI's
        // ResetPosition aligns the content to the panel by contentPivot.
        MoveRelative(mStartPosition - transform.localPosition);
    }
}
