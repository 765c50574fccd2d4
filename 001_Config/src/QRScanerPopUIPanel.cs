/*
 * Runs a camera-based QR scanner pop-up and acts on what it reads. Show creates one instance and
 * calls Open, which hides the current main panel and switches to the scanning state. Start, which
 * Unity runs after that, picks a camera and sets a fixed 300x300 sample block. Update samples that
 * block about every half second and passes it to ShareTool.ReadQRCode, whose callback hands the
 * text to HandleQRText for parsing and dispatch through HandleQRInfo. A success closes the panel
 * and shows the main panel again; a failure pauses scanning until the not-found object is clicked.
 */
using Config;
using System;
using UnityEngine;

public class QRScanerPopUIPanel : BasePanel
{
    private static QRScanerPopUIPanel instance;
    public UILabel DesLable;
    public UITexture curUITexture;
    public WebCamTexture CamTexure;
    public GameObject FindingGO;
    public GameObject NotFindGO;
    int StartX;
    int StartY;
    int Width;
    int Height;
    bool isFront = false;

    private static Action asb = null;

    /// <summary>
    /// The first read waits 1 s after updates begin; later reads are 0.5 s apart.
    /// </summary>
    private float delaytime = 1f;
    /// <summary>
    /// False while the not-found prompt is shown; Update then returns early and the delay timer
    /// stays frozen.
    /// </summary>
    private bool CanScaner = true;

    private static void Init()
    {
        if (instance == null)
        {
            var go = ResManager.GetGameObj("QRScanerPopUIPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<QRScanerPopUIPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show()
    {
        Init();
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        var r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go)
              {
                  this.Close();
              };
            DesLable = r.ObjectList[5].GetComponent<UILabel>();
            curUITexture = r.ObjectList[2].GetComponent<UITexture>();
            // Sizes the texture to the screen's aspect ratio at the UI root's active height, plus
            // a 4-unit margin. For example, height 720 on a 1920x1080 screen gives width
            // 720*1920/1080+4 = 1284 and height 724. On iPhone the height becomes 0.75 of the
            // width, 963 in that case.
            curUITexture.width = (int)(UIRoot.list[0].activeHeight * Screen.width * 1f / Screen.height + 4);
            curUITexture.height = UIRoot.list[0].activeHeight + 4;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                curUITexture.height = (int)(curUITexture.width * 0.75f);
            }

            FindingGO = r.ObjectList[3];
            NotFindGO = r.ObjectList[4];
            NotFindGO.AddComponent<MyUIButtonListener>().onClick = NotFindedClick;
        }
    }

    public override void Start()
    {
        base.Start();

        curUITexture.mainTexture = null;
        CamTexure = null;
        // Half the texture size is requested as the camera resolution, and the sample block is
        // centered on that size. With 1284x724, x=642 and y=362, so the block starts at (171, 31).
        int x = curUITexture.width/2;
        int y = curUITexture.height/2;
        StartX = x / 2 - 150;
        StartY = y / 2 - 150;
        Width = 300;
        Height = 300;
        if (WebCamTexture.devices.Length > 0)
        {
            // Prefers the first back-facing device; if there is none, it falls back to device 0
            // and sets isFront.
            for (int i = 0; i < WebCamTexture.devices.Length; i++)
            {
                if (!WebCamTexture.devices[i].isFrontFacing)
                {
                    CamTexure = new WebCamTexture(WebCamTexture.devices[i].name, x, y);
                    curUITexture.mainTexture = CamTexure;
                    CamTexure.anisoLevel = 1;
                    CamTexure.filterMode = FilterMode.Point;
                    CamTexure.Play();
                    isFront = false;
                    break;
                }
            }
            if (CamTexure == null)
            {
                if (WebCamTexture.devices.Length > 0)
                {
                    CamTexure = new WebCamTexture(WebCamTexture.devices[0].name, x, y);
                    curUITexture.mainTexture = CamTexure;
                    CamTexure.anisoLevel = 1;
                    CamTexure.filterMode = FilterMode.Point;
                    CamTexure.Play();
                    isFront = true;
                }
                else
                {
                    PopMessageUIItem.Show("没有摄像头！", PopMessageUIItem.PopType.Success);
                }
            }
        }
        else
        {
            PopMessageUIItem.Show("没有摄像头！",PopMessageUIItem.PopType.Success);
        }

        // Builds an NGUI color tag (held in url) and passes it, with the [-] closing tag, as
        // format arguments to language text 4274 so that part of the hint is colored.
        string url =  string.Format("[{0}]", NGUIText.EncodeColor(new Color(0.42745098f, 1f, 0f)));
        DesLable.text = LanguageManager.GetLanguage(4274, url,"[-]",url);
    }

    public override void Open()
    {
        base.Open();
        curPopTempPanel = this;
        // Hides the active main panel while the camera view is up; Close reactivates the same
        // entry.
        UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(false);
        NotFindedClick(null);
    }

    public override void Update()
    {
        base.Update();

        if (!CanScaner)
        {
            return;
        }

        if (delaytime < 0)
        {
            // The reset comes before this frame's deltaTime subtraction, so the next read follows
            // roughly 0.5 s later.
            delaytime = 0.5f;
            if (CamTexure != null)
            {
                // Reads only the block at StartX, StartY. The sound plays in the callback before
                // the text is checked, so it plays on failures too.
                ShareTool.Instance.ReadQRCode(CamTexure.GetPixels(StartX, StartY, Width, Height), Width, Height, delegate(string text)
                {
                    SoundManager.instance.PlayEvent("UI_Sound_3", true, 1f);
                    if (HandleQRText(text))
                    {
                        Close();
                    }
                    else
                    {
                        // Unrecognised text stops scanning until NotFindGO is clicked, which calls
                        // NotFindedClick.
                        ShowNotFinded();
                    }
                });
            }
        }
        delaytime -= Time.deltaTime;
    }
    public override void Close()
    {
        base.Close();
        // Stops the camera before the panel is destroyed, then restores the main panel hidden in
        // Open.
        if (CamTexure != null)
        {
            CamTexure.Stop();
        }
        Destroy(gameObject);
        UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(true);
    }

    public void NotFindedClick(GameObject go)
    {
        CanScaner = true;
        NotFindGO.SetActive(false);
        FindingGO.SetActive(true);
    }

    public void ShowNotFinded()
    {
        CanScaner = false;
        NotFindGO.SetActive(true);
        FindingGO.SetActive(false);
    }

    public static bool HandleQRText(string text)
    {
        bool result = false;
        try
        {
            // Text without '&' fails at once. For example, P?id=42&Account=ab&2=pw&QRCode=9 splits
            // into four parts giving id 42, Account ab, Type 2, Context pw and QRCode 9.
            if (!string.IsNullOrEmpty(text) && text.Contains("&"))
            {
                var spText = text.Split('&');
                GameQRInfo Info = new GameQRInfo();
                if (spText.Length > 1)
                {
                    var curText = spText[0].Split('=');
                    // The first key only has to contain "id" because it carries the prefix before
                    // '?'. A part with anything other than exactly one '=' is skipped, and id
                    // stays 0.
                    if (curText.Length == 2 && curText[0].Contains("id"))
                    {
                        Info.id = ulong.Parse(curText[1]);
                    }

                    curText = spText[1].Split('=');
                    // Success rests only on the second part having the exact key Account; without
                    // it nothing is dispatched and false is returned.
                    if (curText.Length == 2 && curText[0].Equals("Account"))
                    {
                        Info.Account = System.Uri.UnescapeDataString(curText[1]);
                        result = true;
                    }


                    if (spText.Length > 2)
                    {
                        // 用来区分是打开哪个界面的
                        curText = spText[2].Split('=');
                        // The key of the third part becomes the type, so a missing third part
                        // leaves Type at 0.
                        if (curText.Length == 2)
                        {
                            Info.Context = curText[1];
                            // If int.Parse throws here after Account was read, the catch logs the
                            // error and true is still returned, but HandleQRInfo is skipped.
                            Info.Type = int.Parse(curText[0]);
                        }

                        if (spText.Length > 3)
                        {
                            curText = spText[3].Split('=');
                            if (curText.Length == 2 && curText[0].Equals("QRCode"))
                            {
                                Info.QRCode = curText[1];
                            }
                        }
                    }

                    if (result)
                    {
                        HandleQRInfo(Info);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
        }

        return result;
    }

    public static void HandleQRInfo(GameQRInfo info)
    {
        // Type 0 opens AddFollowPopPanel and 3 opens AddCorpFollowPopPanel. Type 1 sends
        // ReqDoInvite, whose callback calls OverRoom, switches to GameName and opens BeInvidePanel
        // in team mode. Type 2 joins a room. Other values do nothing.
        switch (info.Type)
        {
            case 0:
                AddFollowPopPanel.Show(info.id);
                break;
            case 1:
                NetworkUpdater.instance.ReqDoInvite(info.id, false, () =>
                {
                    PlayerManager.instance.OverRoom();
                    UICenter.instance.ChangePanel(UIPanelType.GameName);
                    BeInvidePanel.curInvideType = InvideType.Team;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
                }, 1, 6, info.QRCode);
                break;
            case 2:
                // An empty context joins directly with no text; otherwise the text typed into the
                // input box is passed in place of the context.
                if (string.IsNullOrEmpty(info.Context))
                {
                    NetworkUpdater.instance.JoinCreateRoom(info.id, string.Empty, info.QRCode);
                }
                else
                {
                    InputBoxPopPanel.Show(1, delegate(string text)
                    {
                        NetworkUpdater.instance.JoinCreateRoom(info.id, text, info.QRCode);
                    });
                }
                break;
            case 3:
                AddCorpFollowPopPanel.Show(info.id);
                break;
            default:
                break;
        }
    }
}
