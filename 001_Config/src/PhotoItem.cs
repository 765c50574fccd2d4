/*
 * Shows a thumbnail cell in a photo picker. SetInfo downloads the Thumb198 image, shows the
 * checking marker for State 0 and the failed marker for State 2, and keeps the info. SetSelect
 * marks the cell when the given id matches, and a click on the unselected button hands curInfo to
 * OnOk.
 */
using UnityEngine;
using usercmd;
using System;
public class PhotoItem : MonoBehaviour
{
    public RetPhotoList.PhotoInfo curInfo;
    public UITexture Icon;
    public GameObject SeletGO;
    public GameObject NoSeletGO;
    public GameObject Checking;
    public GameObject CheckFail;
    public Action<RetPhotoList.PhotoInfo> OnOk;

    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Icon = r.ObjectList[0].GetComponent<UITexture>();
            NoSeletGO = r.ObjectList[1];
            SeletGO = r.ObjectList[2];
            NoSeletGO.AddComponent<MyUIButtonListener>().onClick += OnClick;
            Checking = r.ObjectList[3];
            CheckFail = r.ObjectList[4];
        }
    }

    public void SetInfo(RetPhotoList.PhotoInfo info)
    {
        DXLoad.instance.DownLoadTexture(info.Thumb198, delegate(Texture2D tex)
        {
            Icon.mainTexture = tex;
        });
        Checking.SetActive(info.State == 0);
        CheckFail.SetActive(info.State == 2);
        curInfo = info;
    }

    public bool SetSelect(string photoid)
    {
        // Inactive cells, or cells without info, report false and leave their markers as they are.
        if (curInfo != null && SeletGO != null && gameObject.activeInHierarchy)
        {
            SeletGO.SetActive(!string.IsNullOrEmpty(photoid) && curInfo.Id.Equals(photoid) || curInfo.Thumb198.Equals(photoid));
            // The unselected button mirrors SeletGO's activeInHierarchy; the guard above already
            // requires this object to be active, so this reads the value just set.
            NoSeletGO.SetActive(!SeletGO.activeInHierarchy);
            return SeletGO.activeInHierarchy;
        }
        return false;
    }

    public void OnClick(GameObject go)
    {
        if (OnOk != null)
            OnOk(curInfo);
    }

    public void OnDisable()
    {
    }
}
