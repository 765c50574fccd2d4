/*
 * Crop pop-up. Show puts a texture in the view and stores a callback. Confirm cuts the centered
 * square out of the source, destroys the pop-up and passes the new texture to the callback. The
 * other button only destroys the pop-up.
 */
using System;
using UnityEngine;

// Crops a picture to the square shown in the frame and hands the cropped texture on.
public class ClipTextureUIPanel : MonoBehaviour
{
    static ClipTextureUIPanel instance;
    Texture2D Source;
    Action<Texture2D> OnOk;
    UITexture View;

    public static void Show(Texture2D tex, Action<Texture2D> onOk)
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ClipTextureUIPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ClipTextureUIPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        instance.Source = tex;
        instance.OnOk = onOk;
        instance.View.mainTexture = tex;
        instance.gameObject.SetActive(true);
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            View = r.ObjectList[0].GetComponent<UITexture>();
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { Destroy(gameObject); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) => { Clip(); };
        }
    }

    // 取中间的正方形
    public void Clip()
    {
        // The square's side is the shorter edge: a 300x200 source gives 200, taken from x 50, y 0.
        int size = Mathf.Min(Source.width, Source.height);
        Texture2D tex = new Texture2D(size, size);
        tex.SetPixels(Source.GetPixels((Source.width - size) / 2, (Source.height - size) / 2, size, size));
        tex.Apply();
        // Destroy takes effect at the end of the frame, so the callback afterwards still runs with
        // this object's fields intact.
        Destroy(gameObject);
        if (OnOk != null)
        {
            OnOk(tex);
        }
    }
}
