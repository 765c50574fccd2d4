/*
 * Drives the coupon-sharing popup: a QR code with a chosen overlay picture, the short share link,
 * today's and total coupon counts, and a recovery form. Open calls Init, which folds any pending
 * coupon amount from the static curEMoneyState into the shop totals and shows either the normal
 * tip or a recovery status with a countdown. Update redraws that countdown every half second and,
 * when it runs out, requests a new state from the server and runs Init again. The recovery form
 * checks its inputs, posts them, and on success reloads the shop totals and the coupon state.
 */
using System;
using System.Timers;
using UnityEngine;
using usercmd;
using System.IO;

/// <summary>
/// 券分享界面脚本
/// </summary>
public class ShareCoinPopTip : BaseUIPopPanel
{
    public string EndText = string.Empty;
    private UIReference r;
    //二维码
    private UITexture QRCodeTexture;
    //链接
    private UILabel UrlLabel;

    //今日券对于
    private UILabel todayAward;
    //总的券对于
    private UILabel totalAward;


    /// <summary>
    /// Count of selectable overlay pictures, read once from game config; the left and right buttons
    /// wrap QRSharePicNum through 1 to this value.
    /// </summary>
    private int MaxQRPicNum;

    //找回
    private GameObject FindPanel;
    //未邀请
    private GameObject NormalTip;
    //找回中
    private GameObject CheckTip;
    //找回中显示
    private UILabel CheckTitleLabel;
    private UILabel CheckEndTime;
    /// <summary>
    /// Static, so the last state received survives between openings; Init and Update read it and
    /// server callbacks replace it.
    /// </summary>
    public static RetEMoneyState curEMoneyState;
    /// <summary>
    /// Time.time at which the recovery countdown reaches zero, set in Init from the state's ETime
    /// seconds.
    /// </summary>
    public float EndTime;
    /// <summary>
    /// Time of the last countdown redraw; Close resets it to 0 so the first Update after reopening
    /// redraws at once.
    /// </summary>
    private float lasttime;
    private string Path_save;
    private string destination;
    private UIPlayTween FindPlayTween;
    private UIInput FindAccount;
    private UIInput FindPhone;

    public override void Awake()
    {
        base.Awake();

        this.curPanel = UIPopPanelType.ShareCoinPopTip;

        r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[5].GetComponent<UIEventListener>().onClick = SaveHandler;
            r.ObjectList[3].GetComponent<UIEventListener>().onClick = CopyHandler;
            r.ObjectList[6].GetComponent<UIEventListener>().onClick = LeftBtnHandler;
            r.ObjectList[7].GetComponent<UIEventListener>().onClick = RightBtnHandler;
            todayAward = r.ObjectList[8].GetComponent<UILabel>();
            totalAward = r.ObjectList[9].GetComponent<UILabel>();
            QRCodeTexture = r.ObjectList[4].GetComponent<UITexture>();
            UrlLabel = r.ObjectList[2].GetComponent<UILabel>();

            r.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = OpenFindPanel;
            FindPanel = r.ObjectList[11];
            NormalTip = r.ObjectList[12];
            CheckTip = r.ObjectList[13];
            CheckTitleLabel = r.ObjectList[14].GetComponent<UILabel>();
            CheckEndTime = r.ObjectList[15].GetComponent<UILabel>();
            // Runs only when the UIReference exists, since it needs FindPanel from the slot above.
            FindPanelInit();

        }

        // int.Parse throws if the config value is not numeric.
        MaxQRPicNum = int.Parse(Config.ConfigManager.Instance.GetGameConfig("QR_PIC_NUM").Key);
    }

    private void Init()
    {
        if (r == null)
        {
            return;
        }
        RetWidgetShop shopList = UINetData.Instance.WidgetShop;

        // A positive EMoney is added to all three shop totals once and then set to 0, so later
        // Init calls do not add it again.
        if (curEMoneyState != null)
        {
            if (curEMoneyState.EMoney > 0)
            {
                // When the shop panel is open its own list is changed and pushed back through
                // OnRetShopList so it shows the new totals.
                if (ShopUIPanel.instance != null)
                {
                    shopList = ShopUIPanel.instance.curShopList;
                }
                shopList.EMoney += curEMoneyState.EMoney;
                shopList.DEMoney += curEMoneyState.EMoney;
                shopList.HEMoney += curEMoneyState.EMoney;
                if (ShopUIPanel.instance != null)
                {
                    ShopUIPanel.instance.OnRetShopList(shopList, null);
                }
                curEMoneyState.EMoney = 0;
            }
            // State 0 shows the normal tip; any other state shows the recovery status instead.
            NormalTip.SetActive(curEMoneyState.State == 0);
            CheckTip.SetActive(NormalTip.activeInHierarchy == false);
            if (CheckTip.activeInHierarchy)
            {
                EndTime = Time.time + curEMoneyState.ETime;
                // State 1 uses GetCountTime and state 2 uses GetOneTime to format the remaining
                // seconds; other states set no title or time text.
                switch (curEMoneyState.State)
                {
                    case 1:
                        CheckTitleLabel.text = "[63c313]" + LanguageManager.GetLanguage(4080) + "[-]";
                        EndText = LanguageManager.GetLanguage(4081);
                        CheckEndTime.text = EndText + QQMath.GetCountTime((uint)(EndTime - Time.time));
                        break;
                    case 2:
                        CheckTitleLabel.text = "[ff8d87]" + LanguageManager.GetLanguage(4083) + "[-]";
                        EndText = LanguageManager.GetLanguage(4084);
                        CheckEndTime.text = EndText + QQMath.GetOneTime((uint)(EndTime - Time.time));
                        break;
                }

            }
        }
        if (UrlLabel != null)
        {
            ShareTool.Instance.CheckShareUrl();
            UrlLabel.text = ShareTool.Instance.ShortQRShareUrl;
        }
        GetQRPic();
        todayAward.text = shopList.DEMoney + "";
        totalAward.text = shopList.HEMoney + "";
        // The recovery form always starts hidden when the popup is initialised.
        CloaseFindPanel(null);
    }


    private void GetQRPic()
    {
        ShareTool.Instance.GetQRPic((texture) =>
        {
            // The panel may have lost its reference by the time the picture arrives; nothing is
            // drawn then.
            if (r == null)
            {
                return;
            }
            Texture2D consr = ResManager.GetResouse<Texture2D>("QR_" + LocalDataManager.QRSharePicNum, null);
            // Falls back to picture 1 when the current number has no resource, such as 0.
            if (consr == null)//防止等于0的时候报错
            {
                consr = ResManager.GetResouse<Texture2D>("QR_" + 1, null);
            }
            if (texture != null && consr != null)
            {
                // Copies the overlay into a 64x64 block starting at pixel (118, 118), so the
                // overlay must be exactly 64x64 for GetPixels to fill the block.
                texture.SetPixels(118, 118, 64, 64, consr.GetPixels());
                texture.Apply();
            }

            if (QRCodeTexture != null && texture != null)
            {
                QRCodeTexture.mainTexture = texture;
            }

        }, true);
    }

    public override void Open()
    {
        base.Open();
        Init();
    }

    public override void Update()
    {
        base.Update();
        if (Time.time - lasttime > 0.5f)
        {
            lasttime = Time.time;
            // State 0 means no countdown, so nothing is redrawn and no request is made.
            if (curEMoneyState != null && curEMoneyState.State != 0)
            {
                if (EndTime > Time.time)
                {
                    switch (curEMoneyState.State)
                    {
                        case 1:
                            CheckEndTime.text = EndText + QQMath.GetCountTime((uint)(EndTime - Time.time));
                            break;
                        case 2:
                            CheckEndTime.text = EndText + QQMath.GetOneTime((uint)(EndTime - Time.time));
                            break;
                    }

                }
                else
                {
                    // State is set to 0 before the request, so the half-second check does not send
                    // it again while waiting for a reply.
                    curEMoneyState.State = (uint)0;
                    NetworkUpdater.instance.RetEMoneyState((state, err1) =>
                    {
                        if (state != null)
                        {
                            curEMoneyState = state;
                            Init();
                        }
                    });
                }
            }
        }
    }

    public override void Close()
    {
        lasttime = 0;
        base.Close();
    }

    public void Close(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn, false, 1);
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    private void SaveHandler(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn, false, 1);
        //手游2.7.1版本后才能分享
        if (!VersionTool.Instance.CheckVersion("2.7.1"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"), null);
            return;
        }

        destination = "/mnt/sdcard/DCIM/Camera";
        // The file name carries the player ID and picture number, so each player/picture pair
        // overwrites its own file.
        string fileName = "/QRShare_" + LocalDataManager.ID + "_" + LocalDataManager.QRSharePicNum + ".png";
        if (!Directory.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }
        destination = destination + "/" + fileName;
        Path_save = destination;
        // With no current share texture the method stops without writing or showing a message,
        // though the folder may already have been created.
        if (ShareTool.Instance.CurrTexture2D != null)
        {
            File.WriteAllBytes(Path_save, ShareTool.Instance.CurrTexture2D.EncodeToPNG());
        }
        else
        {
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Passes the activity's UpdataPic method the path relative to the DCIM folder, after the
        // PNG has been written.
        jo.Call("UpdataPic", "Camera/" + fileName);
        PopMessageUIItem.Show(LanguageManager.GetLanguage("782"), PopMessageUIItem.PopType.Success);
    }
    private void CopyHandler(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn, false, 1);
        //手游2.7.1版本后才能分享
        if (!VersionTool.Instance.CheckVersion("2.7.1"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"), null);
            return;
        }

        string url = UrlLabel.text;
        NetworkUpdater.instance.PasteBoard(url);
        PopMessageUIItem.Show(LanguageManager.GetLanguage("785"), PopMessageUIItem.PopType.Success);
    }
    private void LeftBtnHandler(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn, false, 1);
        // Wraps backwards: from 1 (or 0) it jumps to MaxQRPicNum; for example with 5 pictures, 1
        // becomes 5.
        if (LocalDataManager.QRSharePicNum < 2)
        {
            LocalDataManager.QRSharePicNum = MaxQRPicNum;
        }
        else
        {
            LocalDataManager.QRSharePicNum--;
        }

        GetQRPic();
    }
    private void RightBtnHandler(GameObject go)
    {
        SoundManager.instance.PlayEvent(SoundType.Btn, false, 1);
        // Wraps forwards: with 5 pictures, 5 becomes 1, otherwise the number goes up by one.
        if (LocalDataManager.QRSharePicNum > MaxQRPicNum - 1)
        {
            LocalDataManager.QRSharePicNum = 1;
        }
        else
        {
            LocalDataManager.QRSharePicNum++;
        }
        GetQRPic();
    }

    /// <summary>
    /// 邀请找回面板初始化
    /// </summary>
    private void FindPanelInit()
    {
        // The form has its own UIReference: slots 0 and 1 close it, 2 and 3 are the account and
        // phone inputs, and 4 submits.
        UIReference r1 = FindPanel.GetComponent<UIReference>();
        r1.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloaseFindPanel;
        r1.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = CloaseFindPanel;
        r1.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = FindBBtBtn;
        FindAccount = r1.ObjectList[2].GetComponent<UIInput>();
        FindPhone = r1.ObjectList[3].GetComponent<UIInput>();
        FindPlayTween = FindPanel.GetComponent<UIPlayTween>();
    }

    /// <summary>
    /// 打开找回面板
    /// </summary>
    private void OpenFindPanel(GameObject go)
    {
        // While the state is 2 the form stays closed and text 4083 is shown, the same text used as
        // the state-2 title in Init.
        if (curEMoneyState != null && curEMoneyState.State == 2)
        {
            PopMessageUIItem.Show(4083);
            return;
        }
        FindPanel.SetActive(true);
        FindPlayTween.Play(true);
        FindAccount.value = string.Empty;
        FindPhone.value = string.Empty;
    }
    /// <summary>
    /// 关闭找回面板
    /// </summary>
    private void CloaseFindPanel(GameObject go)
    {
        FindPanel.SetActive(false);

    }

    private void FindBBtBtn(GameObject go)
    {
        FindAccount.value = UICenter.Trim(FindAccount.value, true);
        FindPhone.value = UICenter.Trim(FindPhone.value, true);

        // The account must be 1 to 14 characters after trimming, and the phone exactly 11
        // characters; each failure shows its own message and sends nothing.
        int accountLen = FindAccount.value.Length;
        if (accountLen == 0)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1878"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (accountLen > 14)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success);
            return;
        }
        if (FindPhone.value.Length != 11)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
            return;
        }

        System.Action<RetErrorMsg> CallBack = (err) =>
        {
            // Only a reply with RetCode 0 has any effect; a null or failed reply leaves the form
            // open with no message.
            if (err != null && err.RetCode == 0)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
                // Totals come from the shop panel's list when it is open, otherwise the reply goes
                // to UINetData and its values fill the labels.
                NetworkUpdater.instance.RequestShopItemsInfo((ok, e) =>
                {
                    if (ShopUIPanel.instance != null)
                    {
                        ShopUIPanel.instance.OnRetShopList(ok, e);
                        if (ShopUIPanel.instance.curShopList != null)
                        {
                            todayAward.text = ShopUIPanel.instance.curShopList.DEMoney + "";
                            totalAward.text = ShopUIPanel.instance.curShopList.HEMoney + "";
                        }
                    }
                    else
                    {
                        UINetData.Instance.OnRetShopList(ok, e);
                        if (ok != null)
                        {
                            todayAward.text = ok.DEMoney + "";
                            totalAward.text = ok.HEMoney + "";
                        }
                    }
                });
                // The coupon state is fetched again so Init can switch the popup to the recovery
                // status and countdown.
                NetworkUpdater.instance.RetEMoneyState((state, err1) =>
                {
                    if (state != null)
                    {
                        curEMoneyState = state;
                        Init();
                    }
                });
                CloaseFindPanel(null);
            }
        };
        NetworkUpdater.instance.FindEMoney(CallBack, FindAccount.value, FindPhone.value);
    }
    public static void SavePhoto(string addr)
    {
    }
}
