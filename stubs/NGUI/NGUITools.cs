// Stand-in for NGUI's NGUITools: helpers to add children, components and colliders and to find components above an object.
using UnityEngine;

/// <summary>
/// Instantiates prefabs under a parent with reset local transform and the parent's layer, adds
/// components only when missing, and searches ancestors, self first.
/// </summary>
public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider box = AddMissingComponent<BoxCollider>(go);
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null) widget.ResizeCollider();
        return box;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }
}
