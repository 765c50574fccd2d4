/*
 * A popup, built once and kept in instance, that lets the player take a photo or pick one from the
 * album through DXLoad. It passes the resulting texture to the callback given to Show. Each Show
 * replaces the stored callback, so only the latest caller is answered.
 */
using System;
using UnityEngine;

// Chooses where a new photo comes from (camera or album) and hands the picture on.
public class SelectAddPhotoPanel : MonoBehaviour
{
    static SelectAddPhotoPanel instance;
    Action<Texture2D> OnOk;

    public static void Show(Action<Texture2D> onOk)
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("SelectAddPhotoPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<SelectAddPhotoPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        instance.OnOk = onOk;
        instance.gameObject.SetActive(true);
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { DXLoad.instance.TakePhoto(Done); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) => { DXLoad.instance.SelectPhoto(Done); };
        }
    }

    void Done(Texture2D tex)
    {
        // The callback is taken before Close, so it runs after the panel is closed and instance is
        // cleared. A Show from inside the callback therefore builds a new panel.
        Action<Texture2D> ok = OnOk;
        Close();
        if (ok != null)
        {
            ok(tex);
        }
    }

    void Close()
    {
        Destroy(gameObject);
        instance = null;
    }
}
