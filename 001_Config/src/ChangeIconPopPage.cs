/*
 * Icon tab of the head popup, offering preset icons and uploaded photos. Each preset is a
 * ChangeIconUIItem built from a child of slot 3, with its index parsed from the text after '_' in
 * the child's name. iconID holds the chosen preset index, or -1 while a photo is the icon. Photos
 * come from the server's RetPhotoList and fill reused PhotoItem clones in a six-column grid, with
 * an add tile after the last photo while there are fewer than 30. Choosing a preset (Doom) or a
 * photo (SetMainIcon) sends HttpReqChangeIcon; on success the shared detail info is updated,
 * ChangeHeadProp is told, and the highlights refresh.
 */
using UnityEngine;
using usercmd;
using System.Collections.Generic;

public class ChangeIconPopPage : BasePanel
{
    ChangeIconUIItem[] changeIcons;
    /// <summary>
    /// The initial 6 is only a default; AddScript replaces it with the real child count.
    /// </summary>
    private int MAX_ITEMNUM = 6;
    private int iconID;
    UIScrollView ScrollView;

    public GameObject PhotoItem;
    public GameObject AddPhotoItem;
    public List<PhotoItem> PhotoList = new List<PhotoItem>();
    public RetPhotoList EmptyPhotoList = new RetPhotoList();
    public override void Awake()
    {
        base.Awake();
        ChangeIconButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        UIReference reference = GetComponent<UIReference>();
        ScrollView = reference.ObjectList[0].GetComponent<UIScrollView>();
        var item6 = reference.ObjectList[3].GetComponent<UIReference>();
        MAX_ITEMNUM = item6.ObjectList.Count;
        changeIcons = new ChangeIconUIItem[MAX_ITEMNUM];
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            // Each child name needs '_' followed by an integer, e.g. "icon_3" gives index 3;
            // otherwise Split indexing or int.Parse throws.
            changeIcons[i] = new ChangeIconUIItem(reference.ObjectList[3].transform, int.Parse(item6.ObjectList[i].name.Split('_')[1]));
        }

        BoxCollider[] boxCols = reference.ObjectList[0].GetComponentsInChildren<BoxCollider>();
        foreach (var item in boxCols)
        {
            // Every collider under the scroll view gets a UIDragScrollView, so dragging on an item
            // still scrolls.
            item.gameObject.AddComponent<UIDragScrollView>().scrollView = ScrollView;
        }
        PhotoItem = reference.ObjectList[1];
        this.PhotoItem.SetActive(true);
        AddPhotoItem = reference.ObjectList[2];
        AddPhotoItem.AddComponent<MyUIButtonListener>().onClick += AddPhoto;
        // The template becomes PhotoList[0], and clones copy its PhotoItem component.
        this.PhotoList.Add(PhotoItem.AddComponent<PhotoItem>());
        PhotoList[0].OnOk = SetMainIcon;
    }

    public override void Open()
    {
        base.Open();
        ScrollView.ResetPosition();
        // A non-empty NewIcon means a photo is in use; uint.MaxValue cast to int (unchecked) gives
        // -1, the same value SetMainIcon stores.
        iconID = (int)(string.IsNullOrEmpty(UINetData.Instance.SelfPlayerDetailInfo.NewIcon) ? UINetData.Instance.SelfPlayerDetailInfo.Icon : uint.MaxValue);
        Request();
        RefreshItem();
    }

    private void RefreshItem()
    {
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            // Only the preset whose Index equals iconID is highlighted.
            changeIcons[i].Update(changeIcons[i].Index == iconID ? true : false);
        }
    }


    public void Doom(int _index)
    {
        // The highlight moves before the server answers; OnChangeIcon only updates the stored data
        // on success.
        iconID = _index;
        RefreshItem();
        NetworkUpdater.instance.HttpReqChangeIcon(OnChangeIcon, iconID);
    }

    private void OnChangeIcon(RetErrorMsg msg)
    {
        ResultCode code = (ResultCode)msg.RetCode;
        switch (code)
        {
            case ResultCode.RetOpSuccess:
                // The popup may have been destroyed before the reply arrived.
                if (ScrollView == null) return;
                UINetData.Instance.SelfPlayerDetailInfo.Icon = ((uint)iconID);
                // Clearing the photo fields makes the following RefreshSelect pass an empty id.
                UINetData.Instance.SelfPlayerDetailInfo.PassIcon = string.Empty;
                UINetData.Instance.SelfPlayerDetailInfo.NewIcon = string.Empty;
                ChangeHeadProp.Instant.OnSeted();
                RefreshSelect(UINetData.Instance.SelfPlayerDetailInfo.NewIcon);
                break;
        }
    }
    public void AddPhoto(GameObject go)
    {
        // Picking and uploading are queued onto the main thread via Loom; a finished upload
        // reloads the photo list.
        Loom.QueueOnMainThread(() =>
        {
            SelectAddPhotoPanel.Show((tex) =>
            {
                Loom.QueueOnMainThread(() =>
                {
                    DXUpload.Upload(tex, (text) =>
                    {
                        Request();
                    }, 1);
                });
            });
        });
    }

    #region 图片
    public void Request()
    {
        // Passing the empty list first clears the shown photos before the server reply arrives.
        OnRequest(EmptyPhotoList, null);
        NetworkUpdater.instance.RetPhotoList(OnRequest, LocalDataManager.ID);
    }

    public void OnRequest(RetPhotoList list, RetErrorMsg msg)
    {
        if (ScrollView == null) return;
        ScrollView.ResetPosition();
        if (list == null) return;
        // The add tile shows only below 30 photos and sits in the cell right after the last one.
        AddPhotoItem.SetActive(list.Data.Count < 30);
        AddPhotoItem.transform.localPosition = getPosition(list.Data.Count);
        int i = 0;
        for (; i < list.Data.Count; i++)
        {
            // The pool grows by cloning the template when the list is longer; surplus items are
            // hidden below.
            if (i >= PhotoList.Count)
            {
                GameObject tmpobj = Instantiate(PhotoItem) as GameObject;
                tmpobj.transform.parent = PhotoItem.transform.parent;
                tmpobj.transform.localScale = Vector3.one;
                tmpobj.transform.localPosition = getPosition(i);
                PhotoList.Add(tmpobj.GetComponent<PhotoItem>());
                PhotoList[i].OnOk = SetMainIcon;
            }
            PhotoList[i].SetInfo(list.Data[i]);
            PhotoList[i].gameObject.SetActive(true);
        }
        for (; i < PhotoList.Count; i++)
            PhotoList[i].gameObject.SetActive(false);
        RefreshSelect(UINetData.Instance.SelfPlayerDetailInfo.NewIcon);
    }

    private Vector3 getPosition(int i)
    {
        // Six columns 141.875 apart: i = 7 gives x = 1, y = 1, so position (-213.125, -239.875).
        int x = i % 6;
        int y = i / 6;
        return new Vector3(-355f + x * 141.875f, -98 - y * 141.875f, 0);
    }

    public void SetMainIcon(RetPhotoList.PhotoInfo info)
    {
        Debuger.Log("SetMainIcon:" + info.UploadUrl);
        NetworkUpdater.instance.HttpReqChangeIcon((err) =>
        {
            if (err.RetCode == 0 && ScrollView != null)
            {
                // -1 matches no preset index here, so the preset highlights clear while a photo is
                // the icon.
                iconID = (-1);
                UINetData.Instance.SelfPlayerDetailInfo.NewIcon = info.Thumb198;
                ChangeHeadProp.Instant.OnSeted();
                RefreshSelect(info.Id);
                RefreshItem();
            }
        }, 0, info.Id);
    }

    public void RefreshSelect(string photoid)
    {
        foreach (var item in PhotoList)
        {
            item.SetSelect(photoid);
        }
    }
    #endregion
}
