// Stand-in for NGUI's UICenterOnChild: moves the scroll view above it so that a child sits in the middle, then calls onCenter.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public void CenterOn(Transform target)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null && sv.panel != null)
        {
            UIPanel p = sv.panel;
            Vector3 center = new Vector3(p.clipOffset.x + p.baseClipRegion.x, p.clipOffset.y + p.baseClipRegion.y, 0f);
            Vector3 at = sv.transform.InverseTransformPoint(target.position);
            sv.MoveRelative(new Vector3(center.x - at.x, center.y - at.y, 0f));
        }
        if (onCenter != null) onCenter(target.gameObject);
    }
}
