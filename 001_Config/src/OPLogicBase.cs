/*
 * Looks up widgets by name under one root object, which the constructor finds by name or
 * SetPanelRoot sets later, and loads downloaded icons into UITextures.
 */
using UnityEngine;
using usercmd;

// Finds the widgets of a home-page prefab by node name anywhere under its root.
public class OPLogicBase
{
    GameObject root;

    public OPLogicBase(string rootName)
    {
        // GameObject.Find returns only active objects. If none is found, root stays null and every
        // lookup returns null until SetPanelRoot is called.
        root = GameObject.Find(rootName);
    }

    public void SetPanelRoot(GameObject go)
    {
        root = go;
    }

    public GameObject GetGameObject(string name)
    {
        if (root == null)
        {
            return null;
        }
        // Searches the whole tree, inactive nodes and the root itself included, and returns the
        // first match, so a duplicated name yields the one found earliest.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public UILabel GetUILabel(string name)
    {
        GameObject go = GetGameObject(name);
        return go == null ? null : go.GetComponent<UILabel>();
    }

    public UISprite GetUISprite(string name)
    {
        GameObject go = GetGameObject(name);
        return go == null ? null : go.GetComponent<UISprite>();
    }

    public UITexture GetUITexture(string name)
    {
        GameObject go = GetGameObject(name);
        return go == null ? null : go.GetComponent<UITexture>();
    }

    // 上传的头像优先，否则用系统头像编号
    public string GetIconName(RetLoveList.LoveUser user)
    {
        return string.IsNullOrEmpty(user.PassIcon) ? user.Icon.ToString() : user.PassIcon;
    }

    public void OnChangeUITexture(string icon, UITexture tex)
    {
        // The download completes later; the null check covers a texture destroyed before then,
        // since Unity's == null is true for destroyed objects.
        DXLoad.instance.DownLoadTexture(icon, (Texture2D t) =>
        {
            if (tex != null)
            {
                tex.mainTexture = t;
            }
        });
    }
}
