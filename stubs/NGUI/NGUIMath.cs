// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform, in another transform's space.
using UnityEngine;

/// <summary>
/// Encloses the four corners of the widgets found, carried into relativeTo's space; none found
/// gives a zero box at the origin.
/// </summary>
public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            Vector2 min = w.pivotOffset;
            Vector2 max = min + new Vector2(w.width, w.height);
            Vector3[] corners =
            {
                new Vector3(min.x, min.y, 0f), new Vector3(min.x, max.y, 0f),
                new Vector3(max.x, max.y, 0f), new Vector3(max.x, min.y, 0f),
            };
            foreach (Vector3 c in corners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c));
                if (!any)
                {
                    b = new Bounds(p, Vector3.zero);
                    any = true;
                }
                else
                {
                    b.Encapsulate(p);
                }
            }
        }
        return b;
    }
}
