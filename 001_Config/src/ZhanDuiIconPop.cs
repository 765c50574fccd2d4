/*
 * Popup for choosing the corp's logo, either from a fixed set of classic icons or from uploaded
 * photos. Show creates the single instance under the UI root on first use, stores the caller's
 * refresh callback and opens it. Open reads the current logo, requests the photo list and marks
 * the selected classic icon. Choosing a classic icon (Doom) or a photo (SetMainIcon) sends
 * UpdateCorpLogo; on success SelfCorpInfo is updated, OnUpdate is raised and the selection marks
 * are refreshed. Closing destroys the object, so the next Show builds a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class ZhanDuiIconPop : BasePanel
{
    #region 单例
    static ZhanDuiIconPop instance;
    System.Action OnUpdate;

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ZhanDuiIconPop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ZhanDuiIconPop>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(System.Action update)
    {
        Init();
        instance.OnUpdate = update;
        instance.Open();
    }
    #endregion

    #region 变量
    private ChangeIconUIItem[] changeIcons;
    private int iconID;
    private UIScrollView ScrollView;
    private int MAX_ITEMNUM = 6;
    #endregion

    #region 相片
    public GameObject PhotoItem;
    public GameObject AddPhotoItem;
    public List<PhotoItem> PhotoList = new List<PhotoItem>();
    public RetPhotoList EmptyPhotoList = new RetPhotoList();
    #endregion

    #region 显示
    public override void Awake()
    {
        base.Awake();
        AddScript();
    }

    public void AddScript()
    {
        UIReference Reference = base.GetComponent<UIReference>();

        ScrollView = Reference.ObjectList[0].GetComponent<UIScrollView>();

        UIReference iconRef = Reference.ObjectList[3].GetComponent<UIReference>();
        // The item count comes from the child UIReference and replaces the default of 6. Each
        // child's name must have the form prefix_number, and that number becomes the icon index
        // passed to Doom.
        MAX_ITEMNUM = iconRef.ObjectList.Count;
        changeIcons = new ChangeIconUIItem[MAX_ITEMNUM];
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            changeIcons[i] = new ChangeIconUIItem(Reference.ObjectList[3].transform, int.Parse(iconRef.ObjectList[i].name.Split('_')[1]), Doom);
        }

        // Every collider under the scroll area gets a drag forwarder, so dragging on an item
        // scrolls the view.
        BoxCollider[] mBcs = Reference.ObjectList[0].GetComponentsInChildren<BoxCollider>();
        foreach (var mBc in mBcs)
        {
            mBc.gameObject.AddComponent<UIDragScrollView>().scrollView = ScrollView;
        }

        PhotoItem = Reference.ObjectList[1];
        PhotoItem.SetActive(true);
        AddPhotoItem = Reference.ObjectList[2];
        AddPhotoItem.AddComponent<MyUIButtonListener>().onClick += AddPhoto;

        // The template object itself becomes the first photo slot; OnRequest clones further slots
        // from it.
        PhotoList.Add(PhotoItem.AddComponent<PhotoItem>());
        PhotoList[0].OnOk = SetMainIcon;

        Reference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = go => { Close(); };
        Reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = go => { Close(); };
    }

    public override void Open()
    {
        base.Open();
        ScrollView.ResetPosition();
        // A non-empty Logo means a photo is in use, so iconID becomes -1 and no classic icon
        // matches in RefreshItem.
        iconID = (string.IsNullOrEmpty(UINetData.Instance.SelfCorpInfo.Logo))?UINetData.Instance.SelfCorpInfo.ClassicLogo:-1;
      
       
        Request();
           RefreshItem();
    }

    void RefreshItem()
    {
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            // Only the item whose Index equals iconID is marked selected; all the others are
            // unmarked.
            changeIcons[i].Update(changeIcons[i].Index == iconID ? true : false);
        }
    }

    public void Doom(int _index)
    {
        iconID = _index;
        RefreshItem();
        // The highlight moves before the server replies; SelfCorpInfo changes only in OnChangeIcon
        // on success.
        NetworkUpdater.instance.UpdateCorpLogo(OnChangeIcon, UINetData.Instance.SelfCorpInfo.CorpId, string.Empty, iconID);
    }

    void OnChangeIcon(usercmd.RetErrorMsg msg)
    {
        ResultCode code = (ResultCode)(int)msg.RetCode;

        if (code == ResultCode.ResultCode_Successed)
        {
            if (ScrollView == null)
            {
                return;
            }
            PopMessageUIItem.Show(4904);
            UINetData.Instance.SelfCorpInfo.ClassicLogo = iconID;
            UINetData.Instance.SelfCorpInfo.Logo = string.Empty;
            if (OnUpdate != null)
            {
                OnUpdate();
            }
            RefreshSelect(UINetData.Instance.SelfCorpInfo.Logo);
        }
    }
    #endregion

    #region 相片逻辑

    public void AddPhoto(GameObject go)
    {
        // Corps at level 2 or below get a message and cannot add photos.
        if (UINetData.Instance.SelfCorpInfo.Level <= 2)
        {
            PopMessageUIItem.Show(4483);
            return;
        }
        // Photo selection and upload are each queued on the main thread. Any upload reply triggers
        // a fresh photo list request, and the reply text is ignored.
        Loom.QueueOnMainThread(() =>
        {
            DXLoad.instance.SelectPhoto(tex =>
            {
                Loom.QueueOnMainThread(() =>
                {
                    DXUpload.Upload(tex, text =>
                    {
                        Request();
                    }, 3);
                });
            });
        });
    }

    
    public void Request()
    {
        // The panel is first redrawn from EmptyPhotoList, a freshly constructed list, and the
        // server reply then redraws it through the same method.
        OnRequest(EmptyPhotoList, null);
        NetworkUpdater.instance.RetCorpPhotoList(OnRequest);
    }

    public void OnRequest(RetPhotoList list, RetErrorMsg msg)
    {
        // Replies that arrive after the popup is destroyed are dropped.
        if (ScrollView == null)
        {
            return;
        }
        ScrollView.ResetPosition();
        if (list == null)
        {
            return;
        }

        // The add button shows only while there are fewer than 30 photos, and it sits in the grid
        // cell right after the last photo.
        AddPhotoItem.SetActive(list.Data.Count < 30);
        AddPhotoItem.transform.localPosition = getPosition(list.Data.Count);

        int i = 0;

        // Slots are reused by index. Missing slots are cloned from PhotoItem, and slots left over
        // from a longer earlier list are hidden by the next loop.
        for (i = 0; i < list.Data.Count; i++)
        {
            if (i >= PhotoList.Count)
            {
                GameObject go = Object.Instantiate(PhotoItem) as GameObject;
                go.transform.parent = PhotoItem.transform.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = getPosition(i);
                PhotoList.Add(go.GetComponent<PhotoItem>());
                PhotoList[i].OnOk = SetMainIcon;
            }
            PhotoList[i].SetInfo(list.Data[i]);
            PhotoList[i].gameObject.SetActive(true);
        }

        for (; i < PhotoList.Count; i++)
        {
            PhotoList[i].gameObject.SetActive(false);
        }

        RefreshSelect(UINetData.Instance.SelfCorpInfo.Logo);
    }

    Vector3 getPosition(int i)
    {
        // The grid has six columns 141.875 apart starting at x -355, with rows going down from y
        // -98. For example, index 7 is column 1, row 1, at (-213.125, -239.875).
        int h = i % 6;
        int v = i / 6;
        return new Vector3(-355 + h * 141.875f, -98 - v * 141.875f, 0);
    }

    public void SetMainIcon(RetPhotoList.PhotoInfo info)
    {
        Debuger.Log("SetMainIcon:" + info.UploadUrl);
        NetworkUpdater.instance.UpdateCorpLogo(err =>
        {
            // On success iconID becomes -1, so RefreshItem clears the classic highlight. Logo
            // takes the photo's Thumb198, while the photo mark is set by the photo's Id.
            if (err.RetCode == 0 && ScrollView != null)
            {
                PopMessageUIItem.Show(4904);
                iconID = -1;
                UINetData.Instance.SelfCorpInfo.Logo = info.Thumb198;
                if (OnUpdate != null)
                {
                    OnUpdate();
                }
                RefreshSelect(info.Id);
                RefreshItem();
            }
    }, UINetData.Instance.SelfCorpInfo.CorpId, info.Id);
    }

    public void RefreshSelect(string photoid)
    {
        foreach (var item in PhotoList)
        {
            item.SetSelect(photoid);
        }
    }

    public override void Close()
    {
        base.Close();
        // The object is destroyed on close; the static instance then compares equal to null, so
        // Init creates a new one.
        Destroy(gameObject);
    }

    #endregion
}
