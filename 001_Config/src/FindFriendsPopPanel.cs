/*
 * Drives the pop-up for finding other players, which has three tabbed pages shown one at a time:
 * an account search showing the player's own name, QR code and icon, a nearby-players page and an
 * interest page. Awake binds every widget by its index in the UIReference object list and attaches
 * the click handlers, and Open always resets the panel to the first page. Submitting the account
 * input asks the server for that user and stores the reply in curBaseInfo. The tool area is then
 * swapped for a result card, and the icon and follow buttons act on that stored record until
 * FindCloseClick clears it. PersonalHomePage audio is advanced every frame while the panel is
 * open, and it is stopped on close or when the first page is shown.
 */
using UnityEngine;
using usercmd;

/// <summary> 添加好友界面-20150827  </summary>
public class FindFriendsPopPanel : BaseUIPopPanel
{
    public UIInput AccountInput;                        // 输入账户
    public UILabel SelfName;                            // 自已账户
    public UITexture QRCodeTexture;                     // 二维码图片
    public UITexture SelfIcon;                          // 自身头像
    public GameObject FindedGO;                         // 查询到的玩家对象
    public GameObject FindedCloseGO;                    // 查询到的关闭按钮
    public GameObject ToolGO;                           // 工具界面对象
    public UILabel FindedRemark;                        // 查询到的玩家备注
    public UILabel FindedAddr;                          // 查询到的玩家地址
    public UISprite FindedSex;                          // 查询到的玩家性别
    public UILabel FindedName;                          // 查询到的玩家名称
    public PlayerNameItem NameItem;
    public UITexture FindedIcon;                        //查询到的头像
    public GameObject AddFollowGO;                      //添加关注按钮
    public UISprite AddFollowSprite;                    //添加关注按钮界面
    public UILabel AddFollowLable;                      // 已关注
    public UILabel Title1;                              //标题1(扫一扫)
    public UILabel Title2;                              //标题2(附近的人)
    public UILabel Title3;                              //标题3(感兴趣)
    public GameObject FindFriendsPage;                  //查找好友界面
    public GameObject NearPeoplePage;                   //附近的人界面
    public GameObject InterestPeoplePage;               //感兴趣的人界面
    /// <summary>
    /// Holds the last search result. OnInputOver sets it and FindCloseClick clears it, and the icon
    /// tap checks it for null before opening the player's mini info panel.
    /// </summary>
    private RetUserBaseInfo curBaseInfo;

    public override void Awake()
    {
        base.Awake();
        // Widgets are bound by fixed position in ObjectList, so reordering that list rebinds them.
        // Indices 0 and 1 both close the panel, and indices 3 and 11 both clear the search.
        UIReference init = this.GetComponent<UIReference>();
        if (init != null)
        {
            init.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseClick;
            init.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = CloseClick;
            AccountInput = init.ObjectList[2].GetComponent<UIInput>();
            AccountInput.defaultText = LanguageManager.GetLanguage(4292);
            // The search runs when the input is submitted, not on every keystroke.
            AccountInput.onSubmit.Add(new EventDelegate(OnInputOver));
            init.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = FindCloseClick;
            FindedCloseGO = init.ObjectList[3];
            SelfName = init.ObjectList[4].GetComponent<UILabel>();
            QRCodeTexture = init.ObjectList[5].GetComponent<UITexture>();
            init.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = QRCodeClick;
            FindedGO = init.ObjectList[6];
            ToolGO = init.ObjectList[7];
            init.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = Sao1SaoClick;
            init.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = LeiDaClick;
            init.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = Yao1YaoClick;
            init.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = FindCloseClick;
            FindedRemark = init.ObjectList[12].GetComponent<UILabel>();
            FindedAddr = init.ObjectList[13].GetComponent<UILabel>();
            FindedSex = init.ObjectList[14].GetComponent<UISprite>();
            NameItem = init.ObjectList[15].AddMissingComponent<PlayerNameItem>();
            FindedIcon = init.ObjectList[16].GetComponent<UITexture>();
            init.ObjectList[16].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (curBaseInfo != null)
                {
                    PlayerMiniInfoUIPanel.Show(curBaseInfo.Id);
                }
            };
            AddFollowGO = init.ObjectList[17];
            AddFollowGO.AddComponent<MyUIButtonListener>().onClick = AddFollowClick;
            AddFollowSprite = init.ObjectList[17].GetComponent<UISprite>();
            AddFollowLable = init.ObjectList[21].GetComponent<UILabel>();

            SelfIcon = init.ObjectList[22].GetComponent<UITexture>();

            Title1 = init.ObjectList[23].GetComponent<UILabel>();
            init.ObjectList[23].AddComponent<MyUIButtonListener>().onClick = Page1Click;
            Title2 = init.ObjectList[24].GetComponent<UILabel>();
            init.ObjectList[24].AddComponent<MyUIButtonListener>().onClick = Page2Click;
            Title3 = init.ObjectList[27].GetComponent<UILabel>();
            init.ObjectList[27].AddComponent<MyUIButtonListener>().onClick = Page3Click;
            FindFriendsPage = init.ObjectList[25];
            NearPeoplePage = init.ObjectList[26];
            InterestPeoplePage = init.ObjectList[28];
            // The third tab title is hidden only when the ON_InterestPeople config entry exists
            // and its Key is "0". A missing entry leaves the tab visible.
            if (Config.ConfigManager.Instance.GetGameConfig("ON_InterestPeople") != null && Config.ConfigManager.Instance.GetGameConfig("ON_InterestPeople").Key == "0")
            {
                init.ObjectList[27].SetActive(false);
            }
        }

    }

    public override void Open()
    {
        base.Open();
        // Passing null instead of a button makes Page1Click do its full reset: own name, QR code,
        // own icon and an empty search.
        Page1Click(null);
    }

    //第1页:扫一扫
    public void Page1Click(GameObject go)
    {
        PersonalHomePage.StopAudio();
        FindFriendsPage.SetActive(true);
        NearPeoplePage.SetActive(false);
        InterestPeoplePage.SetActive(false);
        // The selected tab's title is wrapped in [u]...[/u] so NGUI renders it underlined, and the
        // other two titles stay plain. Page2Click and Page3Click follow the same pattern for their
        // own titles.
        Title1.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(4291));
        Title2.text = LanguageManager.GetLanguage(4392);
        Title3.text = LanguageManager.GetLanguage(4716);
        // Only the call from Open passes null. A real tab click keeps the current search text and
        // result.
        if (go == null)
        {
            SelfName.text = LocalDataManager.PlayerAccount; ;
            QRCodeTexture.mainTexture = ShareTool.Instance.CreateQRCode(ShareTool.Instance.QRShareUrl);
            if (UINetData.Instance.SelfPlayerDetailInfo != null)
            {
                // The icon downloads asynchronously and the callback only assigns the texture.
                // Nothing is requested while the player's detail info is still null.
                DXLoad.instance.DownLoadIcon((int)UINetData.Instance.SelfPlayerDetailInfo.Icon, UINetData.Instance.SelfPlayerDetailInfo.PassIcon, delegate(Texture2D t)
                {
                    SelfIcon.mainTexture = t;
                });
            }
            FindCloseClick(null);
        }

    }
    //第2页:附近的人
    public void Page2Click(GameObject go)
    {
        FindFriendsPage.SetActive(false);
        NearPeoplePage.SetActive(true);
        InterestPeoplePage.SetActive(false);
        Title1.text = LanguageManager.GetLanguage(4291);
        Title2.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(4392));
        Title3.text = LanguageManager.GetLanguage(4716);
        // The nearby-players component is added on the first visit only, so switching back to this
        // page keeps its existing state.
        if (NearPeoplePage.GetComponent<FindFriendNearPanel>() == null)
        {
            NearPeoplePage.AddComponent<FindFriendNearPanel>();
        }
    }
    //第3页:感兴趣
    public void Page3Click(GameObject go)
    {
        FindFriendsPage.SetActive(false);
        NearPeoplePage.SetActive(false);
        InterestPeoplePage.SetActive(true);
        Title1.text = LanguageManager.GetLanguage(4291);
        Title2.text = LanguageManager.GetLanguage(4392);
        Title3.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(4716));
        if (InterestPeoplePage.GetComponent<FindFriendInterestPanel>() == null)
        {
            // Open is called only when the component is first added; later visits just reactivate
            // the page.
            InterestPeoplePage.AddComponent<FindFriendInterestPanel>().Open();
        }
    }



    public override void Update()
    {
        base.Update();
        // Ticks PersonalHomePage audio every frame while the panel is open. Close and Page1Click
        // stop it.
        PersonalHomePage.AudioUpdate();

    }
    public override void Close()
    {
        base.Close();
        PersonalHomePage.StopAudio();
    }

    public void CloseClick(GameObject go)
    {
        // Closing works by asking UICenter to show no pop panel, rather than by hiding this object
        // directly.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void OnInputOver()
    {
        // An empty submit only hides the clear button and leaves any result card that is shown in
        // place.
        if (AccountInput.value.Length > 0)
        {
            FindedCloseGO.SetActive(true);
            // The reply is applied only when info is non-null. An error reply is ignored, so the
            // previous state stays.
            NetworkUpdater.instance.GetUserBaseInfo(delegate(RetUserBaseInfo info, RetErrorMsg err)
            {
                if (info != null)
                {
                    curBaseInfo = info;
                    SetFindedInfo();
                }
            }, AccountInput.value);
        }
        else
        {
            FindedCloseGO.SetActive(false);
        }

    }
    public void SetFindedInfo()
    {
        // Requires curBaseInfo to be set. It swaps the search tools for the result card.
        FindedGO.SetActive(true);
        ToolGO.SetActive(false);
        NameItem.SetInfo(curBaseInfo.VipCard, curBaseInfo.VipLevel, curBaseInfo.Account, curBaseInfo.Icon, curBaseInfo.PassIcon);
        FindedRemark.text = UINetData.Instance.GetRemark(curBaseInfo.Id, true);
        FindedSex.spriteName = ResNameTool.GetSex((int)curBaseInfo.Sex);
        string addr = ResNameTool.GetPlayerAddr(curBaseInfo.Location, curBaseInfo.Position);
        string age = curBaseInfo.Age.ToString();
        // Builds the text from the age, a suffix from language entry 1810, a slash and the
        // address. For example, age 25 with a 25-character address gives a text longer than 19
        // characters, so a line break is inserted at index 20 to wrap the label.
        FindedAddr.text = age + LanguageManager.GetLanguage("1810") + "/" + addr;
        if (FindedAddr.text.Length > 19)
        {
            FindedAddr.text = FindedAddr.text.Insert(20, "\n");
        }
        //添加关注
        AddFollowGO.SetActive(!(curBaseInfo.Id == LocalDataManager.ID));
        // The follow button is hidden when the result is the local player. RelType 1 or 3 picks
        // sprite bg_yuanlv and text 211, and any other value picks bg_yuanlvg and 238.
        // AddFollowClick uses the same test.
        AddFollowSprite.spriteName = ((curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3) ? "bg_yuanlv" : "bg_yuanlvg");
        AddFollowLable.text = LanguageManager.GetLanguage((curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3) ? 211 : 238);
    }

    public void FindCloseClick(GameObject go)
    {
        // Restores the idle state: tools visible, result card and clear button hidden, input
        // emptied and curBaseInfo dropped.
        FindedGO.SetActive(false);
        ToolGO.SetActive(true);
        FindedCloseGO.SetActive(false);
        AccountInput.value = string.Empty;
        curBaseInfo = null;
    }
    //扫一扫
    public void Sao1SaoClick(GameObject go)
    {
        // When the isNewBarcode config entry exists and its Key is "1", scanning goes through
        // NetworkUpdater.StartBarcode. Otherwise the in-game QR scanner pop-up opens.
        if (Config.ConfigManager.Instance.GetGameConfig("isNewBarcode") != null && Config.ConfigManager.Instance.GetGameConfig("isNewBarcode").Key == "1")// 开启新的条码扫描
        {
            NetworkUpdater.instance.StartBarcode();
            return;
        }
        QRScanerPopUIPanel.Show();
    }
    //雷达
    public void LeiDaClick(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.RadarOpenPopPanel);
    }
    //摇一摇
    public void Yao1YaoClick(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.YaoOpenPopPanel);
    }
    /// <summary>添加关注</summary>
    public void AddFollowClick(GameObject go)
    {
        // A follow is requested only when RelType is 1 or 3. Any other value shows message 4178
        // instead.
        if (curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3)
        {
            if (curBaseInfo != null)
            {
                // Captures the record being followed, so the callback updates that same object
                // even if a new search has replaced curBaseInfo before the reply arrives.
                RetUserBaseInfo info = curBaseInfo;
                NetworkUpdater.instance.HttpAddFollow(delegate(RetErrorMsg err)
                {
                    if (err.RetCode == 0u)
                    {
                        // 添加成功
                        PopMessageUIItem.Show(240);
                        // Setting RelType to 4 takes the record out of the 1-or-3 case. Redrawing
                        // then shows bg_yuanlvg with text 238, and a second tap gets message 4178.
                        info.RelType = 4;
                        // The button is redrawn only if the card still shows the same object,
                        // compared by reference.
                        if (curBaseInfo == info)
                        {
                            AddFollowSprite.spriteName = ((curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3) ? "bg_yuanlv" : "bg_yuanlvg");
                            AddFollowLable.text = LanguageManager.GetLanguage((curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3) ? 211 : 238);
                        }
                        // If the relation panel is the current main panel, it re-requests its data
                        // so the new follow appears there.
                        if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
                        {
                            RelationPanel.Instance.ToReQuestData();
                        }
                    }
                }, curBaseInfo.Id);
            }
        }
        else
        {
            PopMessageUIItem.Show(4178);
        }
    }

    public void QRCodeClick(GameObject go)
    {
    }
}
