/*
 * Shows one player's photos as a pooled list of rows on the right, with the chosen photo drawn
 * large, and carries the owner and visitor actions on that photo. Awake takes every widget from
 * the UIReference list by fixed index and hooks up the buttons. Request first runs OnRequest on an
 * empty list to blank the page, then asks the server. The reply runs OnRequest again to fill the
 * rows and select the first photo through SetMainIcon. MainInfo holds the shown photo, and the
 * like, view, delete and report handlers all act on it. Update and OnDrag let that photo be
 * dragged up and down and eased toward FollowTF.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotoHomePage : BasePanel
{
    public List<PhotoItem> PhotoList = new List<PhotoItem>();
    public ulong playerid;
    public UITexture MainPhoto;
    public UIScrollView RightScrollView;

    public GameObject PhotoItem, AddPhotoItem, DeletGO, OtherGO, LikeRootGO;
    public UILabel curPagelable, MaxPagelable;
    public UISprite LikeSprite;
    public UILabel LikeNum, LookNum;
    public UISprite LookSprite;
    public UILabel TitleLable;

    public UIPlayTween ZanPlay;

    public GameObject CheckFailGO, CheckingGO, NullGO;

    public Transform FollowTF, TextureTF;


    /// <summary>
    /// The photo in the main view, set by SetMainIcon. Every like, view, delete and report request
    /// uses its Id, and the like and view callbacks change its fields in place.
    /// </summary>
    usercmd.RetPhotoList.PhotoInfo MainInfo;
    /// <summary>
    /// Never filled. Request passes it to OnRequest so the old rows and main photo are cleared
    /// before the server replies.
    /// </summary>
    public usercmd.RetPhotoList EmptyPhotoList = new usercmd.RetPhotoList();

    private string Path_save;
    private string destination;

    #region override func
    public override void Awake()
    {
        base.Awake();

        // Everything below depends on the order of ObjectList, entries 0 to 17. Without a
        // UIReference no field is set, and later calls will dereference nulls.
        UIReference mReference = GetComponent<UIReference>();

        if (mReference != null)
        {
            TitleLable = transform.FindChild("Label").GetComponent<UILabel>();
            MainPhoto = mReference.ObjectList[0].GetComponent<UITexture>();
            RightScrollView = mReference.ObjectList[1].GetComponent<UIScrollView>();
            PhotoItem = mReference.ObjectList[2];
            PhotoItem.SetActive(true);

            AddPhotoItem = mReference.ObjectList[3];
            AddPhotoItem.AddComponent<MyUIButtonListener>().onClick += AddPhoto;
            AddPhotoItem.SetActive(true);

            // The template row is also row 0 of the pool. Clones made in OnRequest copy this added
            // PhotoItem component, which is why GetComponent can find it there.
            PhotoList.Add(PhotoItem.AddComponent<PhotoItem>());
            PhotoList[0].OnOk = SetMainIcon;

            DeletGO = mReference.ObjectList[4];
            DeletGO.AddComponent<MyUIButtonListener>().onClick = DeletePhoto;

            LikeRootGO = mReference.ObjectList[5];
            curPagelable = mReference.ObjectList[6].GetComponent<UILabel>();
            MaxPagelable = mReference.ObjectList[7].GetComponent<UILabel>();
            LikeNum = mReference.ObjectList[8].GetComponent<UILabel>();
            LookNum = mReference.ObjectList[9].GetComponent<UILabel>();

            LikeSprite = mReference.ObjectList[10].GetComponent<UISprite>();
            LikeSprite.transform.parent.gameObject.AddComponent<MyUIButtonListener>().onClick += LikeClick;

            LookSprite = mReference.ObjectList[11].GetComponent<UISprite>();

            ZanPlay = mReference.ObjectList[12].GetComponent<UIPlayTween>();
            ZanPlay.resetOnPlay = true;

            CheckFailGO = mReference.ObjectList[13];

            CheckingGO = mReference.ObjectList[14];

            NullGO = mReference.ObjectList[15];

            OtherGO = mReference.ObjectList[16];
            OtherGO.AddComponent<MyUIButtonListener>().onClick = OtherCLick;

            TextureTF = mReference.ObjectList[0].transform;
            // Dragging the main texture feeds OnDrag, which moves it only vertically.
            mReference.ObjectList[0].AddComponent<MyUIButtonListener>().onDrag = OnDrag;

            FollowTF = mReference.ObjectList[17].transform;
        }
    }

    public void OnShow()
    {
        // A panel that is already visible is left as it is, so a second OnShow does not send
        // another request.
        if (gameObject.activeInHierarchy)
            return;

        gameObject.SetActive(true);
        NullGO.SetActive(false);
        Request();

        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.PhotoHomePage;
        NetworkUpdater.OnCleanPush(4);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// False while OnRequest handles the local empty list and true for server replies. Only the
    /// server pass touches the waiting indicator and NullGO, shows the add button and plays the
    /// tween.
    /// </summary>
    bool netRequest = true;
    public void Request()
    {
        // The panel goes fully transparent while it is cleared. OnRequest plays PlayTween once a
        // server reply arrives.
        if (curUIPanel != null)
            curUIPanel.alpha = 0f;
        netRequest = false;
        OnRequest(EmptyPhotoList, null);
        ResManager.Unload();
        DeletGO.SetActive(false);
        OtherGO.SetActive(false);
        // The title key depends on whether the viewer owns the album.
        TitleLable.text = LanguageManager.GetLanguage(playerid == LocalDataManager.ID ? "1773" : "1820");
        netRequest = true;
        NetworkUpdater.instance.RetPhotoList(OnRequest, playerid);
    }

    /// <summary>
    /// Returns early when NullGO is null. That covers a panel that was destroyed before a late
    /// reply, or an Awake that found no UIReference.
    /// </summary>
    public void OnRequest(usercmd.RetPhotoList list, usercmd.RetErrorMsg msg)
    {
        if (list == null)
            return;

        if (NullGO == null)
            return;

        if (netRequest)
        {
            UICenter.instance.ClearWaiting();
            if (list.Data.Count > 0)
                UICenter.instance.ShowHideWaiting(true);
            NullGO.SetActive(list.Data.Count <= 0);
        }
        // For example, 3 photos gives "/3". curPagelable supplies the number in front.
        MaxPagelable.text = "/" + list.Data.Count.ToString();

        Debuger.Log("照片个数:" + list.Data.Count);
        DeletGO.SetActive((LocalDataManager.ID == playerid) && (list.Data.Count > 0));
        OtherGO.SetActive((LocalDataManager.ID != playerid) && (list.Data.Count > 0));

        // Rows sit 136 units apart, starting at y = 176, and the add button takes the slot after
        // the last photo. With 3 photos it lands at 176 − 408 = −232, where a fourth row would go.
        AddPhotoItem.transform.localPosition = Vector3.up * (176f - 136 * list.Data.Count);
        AddPhotoItem.SetActive(false);
        // Only the owner sees the add button, only while fewer than 30 photos exist, and only
        // after the server pass.
        if (netRequest && (list.Data.Count < 30) && (LocalDataManager.ID == playerid))
        {
            AddPhotoItem.SetActive(true);
        }


        // The pool only grows. All rows are hidden first, the needed ones are shown again, and
        // surplus rows stay hidden.
        for (int i = 0; i < PhotoList.Count; i++)
        {
            PhotoList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < list.Data.Count; i++)
        {
            // A clone is made only when the list is longer than the pool. Its y position follows
            // the same 136-unit spacing as the add button.
            if (i >= PhotoList.Count)
            {
                GameObject newItem = Instantiate(PhotoItem) as GameObject;
                newItem.transform.parent = RightScrollView.transform;
                newItem.transform.localScale = Vector3.one;

                newItem.transform.localPosition = Vector3.up * (176f - 136 * i);

                PhotoList.Add(newItem.GetComponent<PhotoItem>());
                PhotoList[i].OnOk = SetMainIcon;
            }

            PhotoList[i].SetInfo(list.Data[i]);
            PhotoList[i].gameObject.SetActive(true);

        }

        // The first photo is selected by default. Null hides the like area and clears the waiting
        // indicator.
        if (list.Data.Count > 0)
            SetMainIcon(list.Data[0]);
        else
            SetMainIcon(null);

        if (netRequest && PlayTween != null)
        {
            PlayTween.Play(true);
            RightScrollView.ResetPosition();
        }

    }

    public void DoRefresh()
    {
    }

    #endregion
    #region widget func
    public void AddPhoto(GameObject go)
    {
        // The upload is started on the main thread. After it finishes, a message appears and the
        // whole list is requested again.
        SelectAddPhotoPanel.Show(delegate (Texture2D tex)
        {
            Loom.QueueOnMainThread(() =>
            {
                DXUpload.Upload(tex, (text) =>
                {
                    PopMessageUIItem.Show(1822);
                    Request();
                }, 1);
            });

        });
    }

    public void DeletePhoto(GameObject go)
    {
        // The delete request is sent only after the dialog is confirmed. The list reloads only
        // when the server returns code 0.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1798"), delegate
        {
            if (MainInfo != null)
                NetworkUpdater.instance.DelPhoto((err) =>
                {
                    if (err.RetCode == 0)
                        if (MainPhoto != null)
                        {
                            Request();
                            PopMessageUIItem.Show(1829);
                        }
                }, MainInfo.Id);
        });
        MessageBoxUIPanel.instance.SetOKButtonColor(false);
    }

    public void SetMainIcon(usercmd.RetPhotoList.PhotoInfo info)
    {
        // The old image is cleared at once so it does not stay visible while the new one
        // downloads.
        MainPhoto.mainTexture = null;
        LikeRootGO.SetActive(info != null);

        if (info != null)
        {
            Debuger.Log("SetMainIcon:" + info.UploadUrl);
            curPagelable.text = RefreshSelect(info.Id).ToString();
            RefreshLike(info);
            MainInfo = info;

            // Counts a view for this photo. LookClick skips the owner and photos that have already
            // been viewed.
            LookClick(null);

            // Loads in two stages, the Thumb198 image first and then the full UploadUrl image.
            // Each callback returns early if MainPhoto is already gone, and the waiting indicator
            // is hidden only after the full image arrives.
            DXLoad.instance.DownLoadTexture(info.Thumb198, delegate (Texture2D tex)
            {
                if (MainPhoto == null || MainInfo != info)
                    return;
                MainPhoto.mainTexture = tex;
                curPagelable.text = RefreshSelect(info.Id).ToString();
                DXLoad.instance.DownLoadTexture(info.UploadUrl, delegate (Texture2D tex2)
                {
                    if (MainPhoto == null || MainInfo != info)
                        return;
                    MainPhoto.mainTexture = tex2;
                    curPagelable.text = RefreshSelect(info.Id).ToString();
                    Resources.UnloadUnusedAssets();
                    UICenter.instance.ShowHideWaiting(false);
                });
            });
        }


        else
        {
            UICenter.instance.ShowHideWaiting(false);
        }
    }

    /// <summary>
    /// Calls SetSelect on every pooled row, hidden ones included, and returns the 1-based position
    /// of the last row that answers true, or 0 if none does. If the third row matches, the result
    /// is 3.
    /// </summary>
    public int RefreshSelect(string photoid)
    {
        int curPageCount = 0;
        int result = 0;
        foreach (var item in PhotoList)
        {
            curPageCount++;
            if (item.SetSelect(photoid))
                result = curPageCount;
        }
        return result;
    }
    #endregion
    #region outer func
    void RefreshLike(usercmd.RetPhotoList.PhotoInfo info)
    {
        if (info != null && LikeNum != null)
        {
            // Counts and their icons show only for state 1. State 2 shows CheckFailGO and state 0
            // shows CheckingGO.
            LikeNum.gameObject.SetActive(info.State == 1);
            LookNum.gameObject.SetActive(info.State == 1);
            LikeSprite.transform.parent.gameObject.SetActive(info.State == 1);
            LookSprite.transform.parent.gameObject.SetActive(info.State == 1);
            if (info.State == 1)
            {
                // Numbers below 1000 print as they are. For example, 999 shows as "999", and 1500
                // becomes 1.5 and shows as "1.50K".
                LikeNum.text = info.LaudNum < 1000 ? info.LaudNum.ToString() : string.Format("{0}K", ((float)info.LaudNum / 1000).ToString("F2"));
                LookNum.text = info.ShowNum < 1000 ? info.ShowNum.ToString() : string.Format("{0}K", ((float)info.ShowNum / 1000).ToString("F2"));
                LikeSprite.enabled = info.IsPraise;
                LookSprite.enabled = false;
            }
            CheckFailGO.SetActive(info.State == 2);
            CheckingGO.SetActive(info.State == 0);
        }
    }
    public void LikeClick(GameObject go)
    {
        if (MainInfo == null)
            return;
        // Acts as a toggle. The local count and flag change only after the server returns code 0,
        // and the tween plays only when a like is added.
        if (MainInfo.IsPraise)
            NetworkUpdater.instance.DelPraisePhoto((err) =>
            {
                if (err.RetCode == 0 && MainInfo != null)
                {
                    MainInfo.IsPraise = false;
                    MainInfo.LaudNum--;
                    RefreshLike(MainInfo);
                }
            }, MainInfo.Id);
        else
        {
            NetworkUpdater.instance.PraisePhoto((err) =>
            {
                if (err.RetCode == 0 && MainInfo != null)
                {
                    MainInfo.IsPraise = true;
                    MainInfo.LaudNum++;
                    RefreshLike(MainInfo);
                    ZanPlay.Play(true);
                }
            }, MainInfo.Id);
        }
    }
    public void LookClick(GameObject go)
    {
        if (MainInfo == null)
            return;
        // Views are counted only for visitors, and only once per photo. IsShow is set only after
        // the server returns success.
        if (LocalDataManager.ID == playerid)
            return;

        if (MainInfo.IsShow)
            return;

        NetworkUpdater.instance.ShowPhoto((err) =>
        {
            if (err.RetCode == 0 && MainInfo != null)
            {
                MainInfo.IsShow = true;
            }
        }, MainInfo.Id);
    }
    public void OtherCLick(GameObject go)
    {
        // Runs only when a photo and its texture are loaded.
        if (MainPhoto != null && MainPhoto.mainTexture != null && MainInfo != null)
        {
            Action reported = delegate
            {
                OtherUIPanel.Show(new Vector3(240f, 270f, 0f), LanguageManager.GetLanguage((object)1930), null);
            };

            Action noreported = delegate
            {
                // The menu's action opens the report panel for this photo, with the album owner's
                // account.
                OtherUIPanel.Show(new Vector3(240f, 270f, 0f), LanguageManager.GetLanguage((object)1882), new Action(delegate
                {
                    ReportUIPanel.Show(ReprotType.Photo, MainInfo.Id, PersonalHomePage.Instance.m_PlayerMainHomePage.m_detailInfo.Account);
                })
                );
            };

            // The local record of reported ids is checked first. A true answer from the server is
            // stored there, so the next click needs no request.
            if (UINetData.Instance.CheckReproted(MainInfo.Id))
                reported.Invoke();
            else
                NetworkUpdater.instance.CheckReported((msg, err) =>
                {
                    if (msg != null && err == null && MainInfo != null)
                        if (msg.Ret)
                        {
                            UINetData.Instance.AddReported(MainInfo.Id);
                            reported.Invoke();
                        }
                        else
                        {
                            noreported.Invoke();
                        }
                }, 1, MainInfo.Id);
        }
    }


    private void SaveHandler()
    {
        // Writes the shown texture as a JPG into the camera folder, but only when ShareTool holds
        // a texture. It then passes the path relative to DCIM to the current Android activity's
        // UpdataPic method.
        string fileName = "/" + "Photo" + MainInfo.Id + ".jpg";

        destination = "/mnt/sdcard/DCIM/Camera";
        if (!System.IO.Directory.Exists(destination))
        {
            System.IO.Directory.CreateDirectory(destination);
        }
        destination = destination + "/" + fileName;
        Path_save = destination;
        if (ShareTool.Instance.CurrTexture2D != null)
        {
            System.IO.File.WriteAllBytes(Path_save, ((Texture2D)MainPhoto.mainTexture).EncodeToJPG());
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("UpdataPic", "Camera/" + fileName);
    }

    public override void Update()
    {
        base.Update();
        // With no touch and no mouse button held, FollowTF is shown and the photo closes 5 ×
        // deltaTime of the remaining gap to it each frame. While the photo is held, FollowTF is
        // hidden.
        if (Input.touchCount == 0 && !Input.GetMouseButton(0))
        {
            if (!FollowTF.gameObject.activeInHierarchy)
            {
                FollowTF.gameObject.SetActive(true);
            }
            TextureTF.position = Vector3.Lerp(TextureTF.position, FollowTF.position, Time.deltaTime * 5f);
        }
        else if (FollowTF.gameObject.activeInHierarchy)
        {
            FollowTF.gameObject.SetActive(false);

        }
    }

    public void OnDrag(GameObject go, Vector2 delta)
    {
        delta.x = 0f;
        // Screen pixels are converted to UIRoot units. With activeHeight 720 on a 1440-pixel-high
        // screen, a 10-pixel drag moves 5 units.
        delta.y = delta.y * UIRoot.list[0].activeHeight / Screen.height;

        TextureTF.localPosition += Vector3.up * delta.y;

        // FollowTF moves by the same amount, so the drag itself opens no gap for Update to ease
        // back.
        FollowTF.localPosition += Vector3.up * delta.y;

    }
    #endregion
}
