/*
 * Offers a choice between picking a gallery photo and taking one with the camera. It hands the
 * callback given to Show to DXLoad and closes at once, so the callback runs later with the chosen
 * texture after this panel is gone.
 */
using System;
using UnityEngine;

public class AdvicePhotoPanel : BasePanel
{
    public static AdvicePhotoPanel Instance { get; private set; }
    private Action<Texture2D> OnOk;
    private static void Init()
    {
        if (Instance == null)
        {
            GameObject go = ResManager.GetGameObj("AdvicePhotoPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Instance = go.AddComponent<AdvicePhotoPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    public static void Show(Action<Texture2D> onOk)
    {
        // A null callback opens nothing.
        if (onOk != null)
        {
            Init();
            Instance.Open();
            // The callback is stored after Open; the photo buttons read it only when clicked.
            Instance.OnOk = onOk;
        }
    }
    public override void Awake()
    {
        base.Awake();
        UIReference tUIReference = GetComponent<UIReference>();
        if (tUIReference != null)
        {
            tUIReference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (CloseClick);
            tUIReference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (PhotoClick);
            tUIReference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (TakePhotoClick);
            tUIReference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (CloseClick);
        }
    }
    public override void Start()
    {
        base.Start();
        // Unused resources are unloaded through Loom shortly after the panel starts.
        Loom.QueueOnMainThread(() => { ResManager.Unload(); }, 0.3f);
    }

    public void PhotoClick(GameObject go)
    {
        DXLoad.instance.SelectPhoto(OnOk);
        Close();
    }
    public void TakePhotoClick(GameObject go)
    {
        DXLoad.instance.TakePhoto(OnOk);
        Close();
    }
    public void CloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Close only destroys the object and does not run the base close logic.
    /// </summary>
    public override void Close()
    {
        Destroy(this.gameObject);
    }
    public override void Open()
    {
        base.Open();
    }
}
