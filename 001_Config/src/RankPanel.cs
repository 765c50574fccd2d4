/*
 * Rank panel that shows the leaderboards: personal boards (fans, level, love, plus eat, MVP and
 * flower boards) and two corp boards (cup points and corp fans), each split into period tabs.
 * Awake caches the widgets and attaches RankButton handlers, which call the menu and period
 * methods here. Those methods store menuIndex and dataIndex and send an HTTP request through
 * NetworkUpdater, passing a PlayerHandle callback; they do not redraw anything themselves.
 * UpdatePage restyles the headline, menu and period buttons, then rebuilds the RankScrollViewTool
 * list from whichever UINetData list matches menuIndex, so the matching request must have filled
 * that list first.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds one static Instance plus per-panel selection state; the static strings below are shared by
/// every instance and are overwritten each time AddScript runs.
/// </summary>
public class RankPanel : BaseUIPanel
{
    /// <summary>
    /// Set in Awake, so it points at the panel that woke most recently.
    /// </summary>
    public static RankPanel Instance;

    // 吃礼物
    public enum MenuType
    {
        /// <summary>
        /// Implicit values: Eat 0, Fans 1, Level 2, MVP 3; XiaoHongHua is pinned to 9 and Love to
        /// 10, so ZD_JiFen follows as 11 and ZD_FenSi as 12.
        /// </summary>
        Eat = 0,
        Fans,
        Level,
        MVP,
        XiaoHongHua = 9,
        Love = 10,

        ZD_JiFen,
        ZD_FenSi

    }

    /// <summary>
    /// Picks the headline: People shows the Top_1 menu group and Corp shows the Top_2 group. None
    /// is the starting value, so the first click on either headline always acts.
    /// </summary>
    public enum HeadLineType
    {
        None = -1,
        People = 0,
        Corp,
    }


    /// <summary>
    /// Menu captions, filled from LanguageManager in AddScript; they are empty until then.
    /// </summary>
    public static string EatStr = string.Empty;
    public static string FansStr = string.Empty;
    public static string LevelStr = string.Empty;
    public static string HongHuaStr = string.Empty;
    public static string LoveStr = string.Empty;

    /// <summary>
    /// Values run Day 0, Week 1, Month 2, Current 3, Local 4, History 5. Several requests send
    /// (int)dataIndex + 1, so shifting these values changes what reaches the server.
    /// </summary>
    public enum DataType
    {
        None = -1,
        Day,
        Week,
        Month,
        Current,//美女本期
        Local,//国家
        History,//美女累积
    }

    /// <summary>
    /// Period captions, filled in AddScript and upper-cased there. DoomDataText rebuilds LocalStr
    /// each time it runs.
    /// </summary>
    public static string DayStr = string.Empty;
    public static string WeekStr = string.Empty;
    public static string MonthStr = string.Empty;
    public static string CurrentStr = string.Empty;
    public static string HistoryStr = string.Empty;
    public static string LocalStr = string.Empty;
    public static string CountryStr = string.Empty;


    /// <summary>
    /// ChuanQiStr captions the Current tab on the level board; PeopleStr and CorpStr are the two
    /// headline texts.
    /// </summary>
    public static string ChuanQiStr = string.Empty;
    public static string PeopleStr = string.Empty;
    public static string CorpStr = string.Empty;
    public static string DoomStrt = "liebiao";

    #region 控件
    // 生财富 - 英雄
    private UISprite EatNumSp;
    // 生魅力 - 情圣
    private UISprite FansSp;
    // 长身体 - 土豪
    private UISprite LevelSp;
    // 长智慧 - 达人
    private UISprite HongHuaSp;
    // 内向地区
    private UISprite LoveSp;
    // 僵尸大赛积分榜
    private UISprite ZD_JiFenSp;
    // 僵尸大赛粉丝榜
    private UISprite ZD_FenSiSp;
    // 其他名
    private UILabel RankOtherLab;
    // 全部名
    private UILabel RankAllLab;
    // 对应名
    private UILabel RankAddLab;

    // 昵称
    private UILabel RankNameLab;

    // 日 周 月 
    private UILabel DayLab;
    private UILabel WeekLab;
    private UILabel MonthLab;
    // 当前  历史
    private UILabel CurrentLab;
    private UILabel HistoryLab;
    // 按钮
    private UISprite DaySprite;
    private UISprite WeekSprite;
    private UISprite MonthSprite;
    private UISprite CurrentSprite;
    private UISprite HistorySprite;

    // 排行榜
    private RankScrollViewTool rankTool;
    // 控件
    private GameObject noRank;

    /// <summary>
    /// Clickable headline labels taken from UIReference slots 3 and 4; SetDoom underlines the
    /// selected one.
    /// </summary>
    private UILabel headline_1;
    private UILabel headline_2;

    /// <summary>
    /// Menu button groups from UIReference slots 5 and 6; only the group of the selected headline
    /// stays active.
    /// </summary>
    private GameObject Top_1;
    private GameObject Top_2;

    #endregion

    #region 数据类
    /// <summary>
    /// Current board and period. Each menu and period method compares against these first and
    /// returns early when the value is unchanged, so a repeat click sends no request.
    /// </summary>
    public MenuType menuIndex;
    /// <summary>
    /// Private and starts at None; DoomHeadlineTxt and the two headline clicks write it.
    /// </summary>
    HeadLineType headlineIndex = HeadLineType.None;
    /// <summary>
    /// Only Day, Week, Month, Current and History are ever assigned here; Local is never set by
    /// this class.
    /// </summary>
    public DataType dataIndex;

    #endregion

    // 修改排行榜城市按钮开关
    public GameObject ChangeCityGO;
    // 排行榜菜单按钮
    private GameObject rankButtonPanel;

    /// <summary>
    /// Registers this panel as the target for RankButton and RankUserButton clicks before AddScript
    /// builds the buttons, so the handlers have a panel to call.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.Rank;
        // 设置按钮管理
        RankButton.SelfPanel = this;
        RankUserButton.SelfPanel = this;

        // 添加UI 控件
        AddScript();
    }

    //添加脚本
    public void AddScript()
    {

        // The four column-header labels under Group_8 are retitled for each board in UpdatePage.
        RankOtherLab = this.Get<UILabel>(Get("Group/Group_8/UILabel_19"));
        RankAllLab = this.Get<UILabel>(Get("Group/Group_8/UILabel_18"));
        RankAddLab = this.Get<UILabel>(Get("Group/Group_8/UILabel_17"));
        RankNameLab = this.Get<UILabel>(Get("Group/Group_8/UILabel_16"));

        // The close button and the return button both map to ButtonType.Return.
        Add<RankButton>(Get("CloseBtn").gameObject).Button = RankButton.ButtonType.Return;
        Add<RankButton>(Get("Return").gameObject).Button = RankButton.ButtonType.Return;

        // Each menu button is found by path, cached as a sprite for highlighting, and given a
        // RankButton whose type picks the menu method that runs on click.
        GameObject go = null;
        go = Get("Top_1/top_fensi").gameObject;
        FansSp = this.Get<UISprite>(go);
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Fans;
        go = Get("Top_1/top_duanwei").gameObject;
        LevelSp = this.Get<UISprite>(go);
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Level;
        go = Get("Top_1/top_xihuan").gameObject;
        LoveSp = this.Get<UISprite>(go);
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Love;

        //僵尸大赛 
        go = Get("Top_2/top_jifen").gameObject;
        ZD_JiFenSp = this.Get<UISprite>(go);
        this.Add<RankButton>(go).Button = RankButton.ButtonType.ZD_JiFen;
        go = Get("Top_2/top_fensi").gameObject;
        ZD_FenSiSp = this.Get<UISprite>(go);
        this.Add<RankButton>(go).Button = RankButton.ButtonType.ZD_FenSi;

        // Each period button caches its sprite and its child "Label". The label is centred on the
        // button because DoomDataText resizes and moves the buttons.
        go = Get("Group/Data/Day").gameObject;
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Day;
        DaySprite = this.Get<UISprite>(go);
        DayLab = this.Get<UILabel>(Get(go.transform, "Label"));
        DayLab.transform.localPosition = Vector3.zero;
        

        go = Get("Group/Data/Week").gameObject;
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Week;
        WeekSprite = this.Get<UISprite>(go);
        WeekLab = this.Get<UILabel>(Get(go.transform, "Label"));
        WeekLab.transform.localPosition = Vector3.zero;

        go = Get("Group/Data/Month").gameObject;
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Month;
        MonthSprite = this.Get<UISprite>(go);
        MonthLab = this.Get<UILabel>(Get(go.transform, "Label"));
        MonthLab.transform.localPosition = Vector3.zero;

        go = Get("Group/Data/CurLevel").gameObject;
        this.Add<RankButton>(go).Button = RankButton.ButtonType.Current;
        CurrentSprite = this.Get<UISprite>(go);
        CurrentLab = this.Get<UILabel>(Get(go.transform, "Label"));
        CurrentLab.transform.localPosition = Vector3.zero;
        

        go = Get("Group/Data/HesLevel").gameObject;
        this.Add<RankButton>(go).Button = RankButton.ButtonType.History;
        HistorySprite = this.Get<UISprite>(go);
        HistoryLab = this.Get<UILabel>(Get(go.transform, "Label"));
        HistoryLab.transform.localPosition = Vector3.zero;


        // 排行榜
        rankTool = transform.Find("Group/ScrollView").gameObject.AddComponent<RankScrollViewTool>();
        // Text object shown instead of the list when the selected board's data is missing or
        // empty.
        noRank = Get("Group/ContextBK/Label").gameObject;

        // Keys are passed as strings in some calls and as numbers in others; both forms go to
        // LanguageManager.GetLanguage unchanged.
        EatStr = LanguageManager.GetLanguage("1688"); 
        FansStr = LanguageManager.GetLanguage("169"); 
        LevelStr = LanguageManager.GetLanguage("175"); 
        HongHuaStr = LanguageManager.GetLanguage(1938); 
        LoveStr = LanguageManager.GetLanguage(4170);

        // Period captions are upper-cased once here; DoomDataText later replaces LocalStr with a
        // location-specific string.
        DayStr = LanguageManager.GetLanguage("264").ToUpper();
        WeekStr = LanguageManager.GetLanguage("265").ToUpper();
        MonthStr = LanguageManager.GetLanguage("266").ToUpper();
        CurrentStr = LanguageManager.GetLanguage("1647").ToUpper();
        HistoryStr = LanguageManager.GetLanguage("1648").ToUpper();
        LocalStr = LanguageManager.GetLanguage(4168).ToUpper();
        // CountryStr and CurrentStr both come from entry 1647, one looked up by number and one by
        // string.
        CountryStr = LanguageManager.GetLanguage(1647).ToUpper();
        ChuanQiStr = LanguageManager.GetLanguage(4993).ToUpper();
        PeopleStr = LanguageManager.GetLanguage(4706);
        CorpStr = LanguageManager.GetLanguage(4707);
        // All the wiring below depends on a UIReference on this object; without one, ChangeCityGO,
        // the headlines, Top_1, Top_2 and the menu-panel button stay unassigned.
        UIReference reference = GetComponent<UIReference>();
        if(reference != null)
        {
            // Clicking the first child of slot 2 opens the change-city pop-up.
            ChangeCityGO = reference.ObjectList[2];
            ChangeCityGO.transform.GetChild(0).gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject sender)
            {
                ChangeCityPopPanel.Show();
            };
            // The city button is hidden by scaling it to zero only when the ChangeCityOpen entry
            // exists and its Key is not "1"; a missing entry or "1" keeps it at full scale.
            // DoomTxt also toggles it with SetActive.
            if (Config.ConfigObj.GameConfig.Get("ChangeCityOpen") != null && Config.ConfigObj.GameConfig.Get("ChangeCityOpen").Key != "1")
            {
                ChangeCityGO.transform.localScale = Vector3.zero;
            }
            else
            {
                ChangeCityGO.transform.localScale = Vector3.one;
            }
            // Each headline label gets a click listener; headline 1 chooses the people boards and
            // headline 2 chooses the corp boards.
            headline_1 = reference.ObjectList[3].GetComponent<UILabel>();
            headline_1.gameObject.AddComponent<MyUIButtonListener>().onClick = headline1Click;
            headline_2 = reference.ObjectList[4].GetComponent<UILabel>();
            headline_2.gameObject.AddComponent<MyUIButtonListener>().onClick = headline2Click;

            Top_1 = reference.ObjectList[5];
            Top_2 = reference.ObjectList[6];

            // Slot 9 opens the menu-button panel. The listener is attached before rankButtonPanel
            // is assigned on the next lines and reads the field only at click time.
            reference.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = delegate (GameObject sender) {
                if(rankButtonPanel != null)
                {
                    rankButtonPanel.SetActive(true);
                }
            };

            // The RankButtonPanel component is added to slot 10, which then starts hidden until
            // slot 9 is clicked.
            rankButtonPanel = reference.ObjectList[10];
            rankButtonPanel.AddComponent<RankButtonPanel>();
            rankButtonPanel.SetActive(false);
            
        }
    }

    /// <summary>
    /// Moving to the people headline opens the level board. Level() sends no request if the level
    /// menu is already the selected one.
    /// </summary>
    private void headline1Click(GameObject go)
    {
        if(headlineIndex != HeadLineType.People)
        {
            headlineIndex = HeadLineType.People;
            Level();
        }
    }

    /// <summary>
    /// Moving to the corp headline opens the cup-points board through GetZD_JiFen, which has the
    /// same repeat-click guard.
    /// </summary>
    private void headline2Click(GameObject go)
    {
        if(headlineIndex != HeadLineType.Corp)
        {
            headlineIndex = HeadLineType.Corp;
            GetZD_JiFen();
        }
        
    }

    /// <summary>
    /// Stores the headline and restyles both labels. The selected one is underlined and its menu
    /// group is shown, while the other group is hidden.
    /// </summary>
    public void DoomHeadlineTxt(HeadLineType headlineType)
    {
        headlineIndex = headlineType;
        SetDoom(headline_1, PeopleStr, headlineType.Equals(HeadLineType.People), Top_1);
        SetDoom(headline_2, CorpStr,headlineType.Equals(HeadLineType.Corp), Top_2);
    }
    // 点名字
    public void DoomTxt(MenuType menuType)
    {
        // Records the menu and highlights its button. The sprite overload of SetDoom changes only
        // the sprite name, so the string passed to it does not affect the display.
        menuIndex = menuType;

        SetDoom(FansSp, FansStr, menuType.Equals(MenuType.Fans));
        SetDoom(LevelSp, LevelStr, menuType.Equals(MenuType.Level));
        SetDoom(LoveSp, LoveStr, menuType.Equals(MenuType.Love));

        SetDoom(ZD_JiFenSp, LoveStr, menuType.Equals(MenuType.ZD_JiFen));
        SetDoom(ZD_FenSiSp, LoveStr, menuType.Equals(MenuType.ZD_FenSi));
        // ChangeCityGO is assigned only in the UIReference branch of AddScript, so this line
        // relies on that branch having run. The city button stays active only for the Level, Love
        // and ZD_JiFen boards.
        ChangeCityGO.SetActive(menuType == MenuType.Level || menuType == MenuType.Love || menuType == MenuType.ZD_JiFen);
    }

    /// <summary>
    /// Relabels, shows and lays out the five period buttons for the current menuIndex; call DoomTxt
    /// first so menuIndex is already up to date. Day, Week and Month are shown for every menu
    /// except Love. Current is shown for Love and Level, and History only for Love.
    /// </summary>
    public void DoomDataText(DataType datatype)
    {
        // Entry 4169 is formatted with the localized name of ChangeCityPopPanel.CurLocation. The
        // result captions the location tab here and on the Current tab outside the level board.
        LocalStr = LanguageManager.GetLanguage(4169, LanguageManager.GetLanguage(QQMath.GetCountryOrCity(ChangeCityPopPanel.CurLocation)));
        // On the level and cup-points boards the first three tabs mean location, current season
        // and history rather than day, week and month. In this branch the menu is never Love, so
        // the show flag is always true.
        if (menuIndex == MenuType.Level || menuIndex == MenuType.ZD_JiFen)
        {
            SetDoom(DaySprite, DayLab, LocalStr, datatype.Equals(DataType.Day),!menuIndex.Equals(MenuType.Love));//本地（今日）
            SetDoom(WeekSprite, WeekLab, CurrentStr, datatype.Equals(DataType.Week), !menuIndex.Equals(MenuType.Love));//本期
            SetDoom(MonthSprite, MonthLab, HistoryStr, datatype.Equals(DataType.Month), !menuIndex.Equals(MenuType.Love));//上期
        }
        else
        {
            SetDoom(DaySprite, DayLab, DayStr, datatype.Equals(DataType.Day), !menuIndex.Equals(MenuType.Love));
            SetDoom(WeekSprite, WeekLab, WeekStr, datatype.Equals(DataType.Week), !menuIndex.Equals(MenuType.Love));
            SetDoom(MonthSprite, MonthLab, MonthStr, datatype.Equals(DataType.Month), !menuIndex.Equals(MenuType.Love));
        }
        // The Current tab reads ChuanQiStr on the level board and the location string on the love
        // board. HttpRankList maps Level plus Current to the ChuanQi request.
        SetDoom(CurrentSprite, CurrentLab, (menuIndex == MenuType.Level ? ChuanQiStr : LocalStr), datatype.Equals(DataType.Current), menuIndex.Equals(MenuType.Love) || menuIndex.Equals(MenuType.Level));//本地、传奇
        // History appears only on the love board and is captioned CountryStr.
        SetDoom(HistorySprite, HistoryLab, CountryStr, datatype.Equals(DataType.History), menuIndex.Equals(MenuType.Love));
        // The level board stacks four tabs, each 117 high, at y 37.45, -81.2, -199.8 and -319.1.
        // The box collider is resized to match so the tap area follows the sprite.
        if (menuIndex == MenuType.Level)
        {
            DaySprite.transform.localPosition = new Vector3(-170f, 37.45f, 0f);
            DaySprite.height = 117;
            DaySprite.GetComponent<BoxCollider>().size = new Vector3(80f, 117f, 0);
            WeekSprite.transform.localPosition = new Vector3(-170f, -81.2f, 0f);
            WeekSprite.height = 117;
            WeekSprite.GetComponent<BoxCollider>().size = new Vector3(80f, 117f, 0);
            MonthSprite.transform.localPosition = new Vector3(-170f, -199.8f, 0f);
            MonthSprite.height = 117;
            MonthSprite.GetComponent<BoxCollider>().size = new Vector3(80f, 117f, 0);
            CurrentSprite.transform.localPosition = new Vector3(-170f, -319.1f, 0f);
            CurrentSprite.height = 117;
            CurrentSprite.GetComponent<BoxCollider>().size = new Vector3(80f, 117f, 0);
        }
        else
        {
            // Other boards use three 157-high tabs at y 17.7, -140.7 and -300.7. The Current tab
            // grows to 236 at y -22, and on the love board the three tabs are hidden so it sits
            // alone.
            DaySprite.transform.localPosition = new Vector3(-170f, 17.7f, 0f);
            DaySprite.height = 157;
            DaySprite.GetComponent<BoxCollider>().size = new Vector3(80f, 157f, 0);
            WeekSprite.transform.localPosition = new Vector3(-170f, -140.7f, 0f);
            WeekSprite.height = 157;
            WeekSprite.GetComponent<BoxCollider>().size = new Vector3(80f, 157f, 0);
            MonthSprite.transform.localPosition = new Vector3(-170f, -300.7f, 0f);
            MonthSprite.height = 157;
            MonthSprite.GetComponent<BoxCollider>().size = new Vector3(80f, 157f, 0);
            CurrentSprite.transform.localPosition = new Vector3(-170f, -22f, 0f);
            CurrentSprite.height = 236;
            CurrentSprite.GetComponent<BoxCollider>().size = new Vector3(80f, 236f, 0);
        }
    }

    /// <summary>
    /// A null label returns before the top group is touched. Otherwise the selected name is wrapped
    /// in [u] tags to underline it, and top is shown only when this headline is selected.
    /// </summary>
    public void SetDoom(UILabel label, string name, bool doom, GameObject top)
    {
        if(label == null)
        {
            return;
        }
        label.text = doom ? "[u]" + name + "[/u]" : name;
        top.SetActive(doom);
    }

    /// <summary>
    /// Menu highlight: "bg_shenglvan" marks the selected button and "bg_baido" marks the rest.
    /// </summary>
    public void SetDoom(UISprite sprite, string name, bool doom)
    {
        if(sprite == null)
        {
            return;
        }
        sprite.spriteName = doom ? "bg_shenglvan" : "bg_baido";
    }

    /// <summary>
    /// Period tab styling: the whole button is shown or hidden with show. Text, sprite and colour
    /// change only while it is shown, so a hidden tab keeps its last caption.
    /// </summary>
    public void SetDoom(UISprite sprite, UILabel label, string name, bool doom, bool show)
    {
        if(sprite == null)
        {
            return;
        }
        // The label is not null-checked, so a period sprite without its cached label fails here
        // when shown.
        sprite.gameObject.SetActive(show);
        if (show)
        {
            sprite.spriteName = doom ? "bg_shenglvan" : "bg_shenglv";
            label.text = name;
            label.color = doom ? GameData.Green : GameData.White;
        }
    }

    /// <summary>
    /// Restores the default selection (people headline, level board, Day) without sending a
    /// request. The queued UpdatePage then draws whatever UINetData.LevelRankList holds, and Loom
    /// is given 0.3f with it.
    /// </summary>
    public void Reset()
    {
        headlineIndex = HeadLineType.People;
        menuIndex = MenuType.Level;
        dataIndex = DataType.Day;
        Loom.QueueOnMainThread(() => {
            UpdatePage();
        },0.3f);
    }

    /// <summary>
    /// Repeats the request for the current menu and period, even when neither has changed.
    /// </summary>
    public void Refresh()
    {
        HttpRankList();
    }

    /// <summary>
    /// Hides the empty-list message when the panel opens; UpdatePage shows it again if the selected
    /// list is empty.
    /// </summary>
    public override void Open()
    {
        base.Open();
        noRank.SetActive(false);
    }

	#region 点击事件

    // 英雄
    /// <summary>
    /// 显示MVP排行榜
    /// </summary>
    public void MVP()
    {
        // Switching boards always resets the period to Day, so the request sends (int)Day + 1 = 1.
        if (menuIndex != MenuType.MVP)
        {
            menuIndex = MenuType.MVP;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.HttpMVPNumRankList(PlayerHandle.Instance.RequestMvpNumRankList, (int)dataIndex + 1);
        }
    }

    // 生财富
    /// <summary>
    /// 显示吃礼物排行榜
    /// </summary>
    public void Eat()
    {
        // Same pattern as MVP: the board changes, the period resets to Day, and day code 1 is sent
        // to the eat-count request.
        if (menuIndex != MenuType.Eat)
        {
            menuIndex = MenuType.Eat;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankList, (int)dataIndex + 1);
        }
    }
    // 生魅力
    /// <summary>
    /// 显示粉丝排行榜
    /// </summary>
    public void Fans()
    {
        // Same pattern: the fans request goes out with code 1.
        if (menuIndex != MenuType.Fans)
        {
            menuIndex = MenuType.Fans;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.HttpRetFansNumRankList(PlayerHandle.Instance.RequestFanNumRankList, (int)dataIndex + 1);
        }
    }
    // 长身体
    /// <summary>
    /// 显示等级排行榜
    /// </summary>
    public void Level()
    {
        // The level board sends code 2 for Day, matching the Day case in HttpRankList rather than
        // the +1 rule used by other boards.
        if (menuIndex != MenuType.Level)
        {
            menuIndex = MenuType.Level;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankList, 2);
        }
    }

    // 长智慧
    /// <summary>
    /// 显示小红花排行榜
    /// </summary>
    public void Hua()
    {
        // Same pattern as Eat: the flowers request goes out with code 1.
        if (menuIndex != MenuType.XiaoHongHua)
        {
            menuIndex = MenuType.XiaoHongHua;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.HttpRetFlowersRankList(PlayerHandle.Instance.RequestHuaNumRankList, (int)dataIndex + 1);
        }
    }

    // 内向
    /// <summary>
    /// 显示地区魅力值排行榜
    /// </summary>
    public void Love()
    {
        // The love board defaults to Current rather than Day, so the ternary always sends 1 here.
        if (menuIndex != MenuType.Love)
        {
            menuIndex = MenuType.Love;
            dataIndex = DataType.Current;
            NetworkUpdater.instance.RetLoveNumRankList(PlayerHandle.Instance.RequestLoveRankList, dataIndex == DataType.Current ? 1 : 0);
        }
    }

    /// <summary>
    /// Cup-points board: Day maps to code 3; see the ZD_JiFen branch of HttpRankList for the other
    /// periods.
    /// </summary>
    public void GetZD_JiFen()
    {
        if(menuIndex != MenuType.ZD_JiFen)
        {
            menuIndex = MenuType.ZD_JiFen;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.RetCorpCupRank(PlayerHandle.Instance.RequestCorpCupRankList, 3);
        }
    }

    /// <summary>
    /// Corp-fans board: the period resets to Day and code 1 is sent.
    /// </summary>
    public void GetZD_FenSi()
    {
        if(menuIndex != MenuType.ZD_FenSi)
        {
            menuIndex = MenuType.ZD_FenSi;
            dataIndex = DataType.Day;
            NetworkUpdater.instance.RetCorpFansRank(PlayerHandle.Instance.RequestCorpFansRankList, (int)dataIndex + 1);
        }
    }

    // 日
    public void Day()
    {
        // The five period methods share one pattern: they change dataIndex only when it differs
        // and then resend the request for the current menu through HttpRankList.
        if (dataIndex != DataType.Day)
        {
            dataIndex = DataType.Day;
            HttpRankList();
        }
    }

    // 周
    public void Week()
    {
        if (dataIndex != DataType.Week)
        {
            dataIndex = DataType.Week;
            HttpRankList();
        }
    }
    // 月
    public void Month()
    {
        if (dataIndex != DataType.Month)
        {
            dataIndex = DataType.Month;
            HttpRankList();
        }
    }

    // 本期
    public void Current()
    {
        if (dataIndex != DataType.Current)
        {
            dataIndex = DataType.Current;
            HttpRankList();
        }
    }
    // 历史
    public void History()
    {
        if (dataIndex != DataType.History)
        {
            dataIndex = DataType.History;
            HttpRankList();
        }
    }

    /// <summary>
    /// Dispatches on menuIndex. Most boards send (int)dataIndex + 1, for example Week 1 becomes 2
    /// and Month 2 becomes 3, while Level, Love and ZD_JiFen use their own tables.
    /// </summary>
    private void HttpRankList()
    {
        if (menuIndex == MenuType.Eat)
        {
            // The same call Eat() makes, but here it uses whichever period is selected.
            NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankList, (int)dataIndex + 1);
        }
        else if (menuIndex == MenuType.Fans)
        {
            NetworkUpdater.instance.HttpRetFansNumRankList(PlayerHandle.Instance.RequestFanNumRankList, (int)dataIndex + 1);
        }
        else if (menuIndex == MenuType.MVP)
        {
            NetworkUpdater.instance.HttpMVPNumRankList(PlayerHandle.Instance.RequestMvpNumRankList, (int)dataIndex + 1);
        }
        else if (menuIndex == MenuType.Level)
        {
            // Level codes are Day 2, Week 1 and Month 3. Current switches to the separate ChuanQi
            // request, which takes no period, and History matches no case, so nothing is sent for
            // it.
            switch (dataIndex)
            {
                case DataType.Day:
                    NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankList, 2);
                    break;
                case DataType.Week:
                    NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankList, 1);
                    break;
                case DataType.Month:
                    NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankList, 3);
                    break;
                case DataType.Current:
                    NetworkUpdater.instance.RetGChuangQiRankList(PlayerHandle.Instance.RequestChuanQiRankList);
                    break;
            }

        }
        else if (menuIndex == MenuType.XiaoHongHua)
        {
            NetworkUpdater.instance.HttpRetFlowersRankList(PlayerHandle.Instance.RequestHuaNumRankList, (int)dataIndex + 1);
        }
        else if (menuIndex == MenuType.Love)
        {
            // Current sends 1. Other periods send (int)dataIndex - 3, so History (5) sends 2.
            NetworkUpdater.instance.RetLoveNumRankList(PlayerHandle.Instance.RequestLoveRankList, dataIndex == DataType.Current ? 1 : (int)dataIndex - 3);
        }
        else if (menuIndex == MenuType.ZD_JiFen)
        {
            // Cup-points codes run in reverse: Day 3, Week 2, Month 1. Current and History match
            // no case and send nothing.
            switch (dataIndex)
            {
                case DataType.Day:
                    NetworkUpdater.instance.RetCorpCupRank(PlayerHandle.Instance.RequestCorpCupRankList, 3);
                    break;
                case DataType.Week:
                    NetworkUpdater.instance.RetCorpCupRank(PlayerHandle.Instance.RequestCorpCupRankList, 2);
                    break;
                case DataType.Month:
                    NetworkUpdater.instance.RetCorpCupRank(PlayerHandle.Instance.RequestCorpCupRankList, 1);
                    break;
            }
        }
        else if (menuIndex == MenuType.ZD_FenSi)
        {
            // Corp fans use the general +1 rule, for example Month 2 sends 3.
            NetworkUpdater.instance.RetCorpFansRank(PlayerHandle.Instance.RequestCorpFansRankList, (int)dataIndex + 1);
        }
    }

    // 返回
    public void Return()
    {
        // Leaves the ranking screen through UICenter by switching to the GameName panel.
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }


    /// <summary>
    /// Stores the chosen id in PersonalHomePage.m_playerID before opening the pop-up, so the id is
    /// in place when the pop-up opens.
    /// </summary>
    public void Select(ulong id)
    {
        PersonalHomePage.m_playerID = id;
        UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
    }

	#endregion

    #region 排行榜更新方法

    // 更新状态
    public void UpdatePage()
    {
        // Restyles headline, menu and period buttons from the stored indices, then empties the
        // list so rows from the previous board do not remain.
        DoomHeadlineTxt(headlineIndex);
        DoomTxt(menuIndex);

        DoomDataText(dataIndex);

        // Every branch below sets the four column headers and then fills rankTool from its own
        // UINetData list; a menuIndex with no branch leaves the list empty.
        rankTool.Clear();
        if (menuIndex == MenuType.Eat)
        {
            RankNameLab.text = LanguageManager.GetLanguage(120);
            RankAllLab.text = LanguageManager.GetLanguage("1678");
            
            // On the eat, fans, MVP, flower and corp-fans boards, the Month period blanks the
            // third column header.
            if(dataIndex != DataType.Month)
            {
               RankAddLab.text = LanguageManager.GetLanguage("209");
            }
            else
            {
                RankAddLab.text = "";
            }
            RankOtherLab.text = string.Empty;

            UpdateEat();
        }
        else if (menuIndex == MenuType.Fans)
        {
            RankNameLab.text = LanguageManager.GetLanguage(120);
            RankAllLab.text = LanguageManager.GetLanguage("277");
            
            if(dataIndex != DataType.Month)
            {
                RankAddLab.text = LanguageManager.GetLanguage("209");
            }
            else
            {
                RankAddLab.text = "";
            }
            RankOtherLab.text = string.Empty;

            UpdateFans();
        }
        else if (menuIndex == MenuType.MVP)
        {
            RankNameLab.text = LanguageManager.GetLanguage(120);
            RankAllLab.text = LanguageManager.GetLanguage("7914");
            if (dataIndex != DataType.Month)
            {
                RankAddLab.text = LanguageManager.GetLanguage("7915");
            }
            else
            {
                RankAddLab.text = string.Empty;
            }
            RankOtherLab.text = string.Empty;
            UpdateMVP();
            
        }
        else if (menuIndex == MenuType.Level)
        {
            RankNameLab.text = LanguageManager.GetLanguage(120);
            RankAllLab.text = "";
            // Level columns: Day clears the extra header, Week and Month show entry 4162, and
            // Current relabels the columns for medals and fills rows from the ChuanQi list instead
            // of the level list.
            RankAddLab.text = LanguageManager.GetLanguage("175");
            switch (dataIndex)
            {
                case DataType.Day:
                    RankOtherLab.text = string.Empty;
                    UpdateLevel();
                    break;
                case DataType.Week:
                    RankOtherLab.text = LanguageManager.GetLanguage(4162);
                    UpdateLevel();
                    break;
                case DataType.Month:
                    RankOtherLab.text = LanguageManager.GetLanguage(4162);
                    UpdateLevel();
                    break;
                case DataType.Current:
                    RankOtherLab.text = string.Empty;
                    RankAddLab.text = string.Empty;
                    // The two trailing spaces are appended to the medal header text.
                    RankAllLab.text = LanguageManager.GetLanguage(7819) + "  ";//奖章数
                    UpdateChuanQi();
                    break;
            }
        }
        else if (menuIndex == MenuType.XiaoHongHua)
        {
            RankNameLab.text = LanguageManager.GetLanguage(120);
            RankAllLab.text = LanguageManager.GetLanguage("4179");

            if(dataIndex != DataType.Month)
            {
                RankAddLab.text = LanguageManager.GetLanguage("209");
            }
            else
            {
                RankAddLab.text = "";
            }
            RankOtherLab.text = string.Empty;

            UpdateHua();
        }
        else if (menuIndex == MenuType.Love)
        {
            // RankOtherLab is set only for Current and History; on any other period it keeps the
            // text from the previous board.
            switch (dataIndex)
            {
                case DataType.Current:
                    RankOtherLab.text = string.Empty;
                    break;
                case DataType.History:
                    RankOtherLab.text = LanguageManager.GetLanguage(4162);
                    break;
            }
            RankNameLab.text = LanguageManager.GetLanguage(120);
            RankAddLab.text = LanguageManager.GetLanguage("4173");//地区魅力
            RankAllLab.text = LanguageManager.GetLanguage("4266");//魅力值

            UpdateLove();
        }
        else if (menuIndex == MenuType.ZD_JiFen)
        {
            // Corp boards title the name column with entry 4647 and the extra column with entry
            // 4475. The spaces after the points header are part of its text.
            RankNameLab.text = LanguageManager.GetLanguage(4647);//名称
            RankOtherLab.text = LanguageManager.GetLanguage(4475);//人
            RankAllLab.text = LanguageManager.GetLanguage(4663) + "    ";//积分
            RankAddLab.text = "";
            UpdateZDJifen();
        }
        else if(menuIndex == MenuType.ZD_FenSi)
        {
            RankNameLab.text = LanguageManager.GetLanguage(4647);//名称
            RankAllLab.text = LanguageManager.GetLanguage("277");//吸粉数
            if(dataIndex != DataType.Month)
            {
                RankAddLab.text = LanguageManager.GetLanguage("209");//总吸粉
            }
            else
            {
                RankAddLab.text = "";
            }
            RankOtherLab.text = LanguageManager.GetLanguage(4475);//人
            UpdateZDFensi();
        }
    }

    /// <summary>
    /// Each Update method follows one pattern: if its list is null, has no Players or is empty, the
    /// list is hidden and noRank is shown. Otherwise one row is added per entry, ranked by
    /// position.
    /// </summary>
    private void UpdateEat()
    {
        // The three checks run in order, so a null list stops before Players is read.
        if (UINetData.Instance.EatNumList != null
            && UINetData.Instance.EatNumList.Players != null
            && UINetData.Instance.EatNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetEatNumRankList.EatUser user = null;

            for (int i = 0; i < UINetData.Instance.EatNumList.Players.Count; i++)
            {
                user = UINetData.Instance.EatNumList.Players[i];
                // On the Week period the user's own 1-based place is saved to
                // LocalDataManager.MyWeekRank. For example, being at index 4 stores 5.
                if (dataIndex == DataType.Week && user.Id == LocalDataManager.ID)
                {
                    LocalDataManager.MyWeekRank = (i + 1);
                }
                // Rank comes from list order (index + 1), so the order the server returns is the
                // order shown; Add and All carry the increment and the total.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncEatNum,
                    All = user.AllEatNum,
                    RankChange = user.RankChange,
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                });
            }
        }
        else
        {
            // An empty or missing list hides the scroll view and shows the message instead.
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Same layout as the eat rows; the fan increment and total fill Add and All.
    /// </summary>
    private void UpdateFans()
    {
        if (UINetData.Instance.FanNumList != null
            && UINetData.Instance.FanNumList.Players != null
            && UINetData.Instance.FanNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetFansNumRankList.FansUser user = null;
            for (int i = 0; i < UINetData.Instance.FanNumList.Players.Count; i++)
            {
                user = UINetData.Instance.FanNumList.Players[i];
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncFanNum,
                    All = user.AllFanNum,
                    RankChange = user.RankChange,
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Same layout again, using MVP counts for Add and All.
    /// </summary>
    private void UpdateMVP()
    {
        if (UINetData.Instance.MVPNumList != null
            && UINetData.Instance.MVPNumList.Players != null
            && UINetData.Instance.MVPNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetMvpNumRankList.MvpUser user = null;
            for (int i = 0; i < UINetData.Instance.MVPNumList.Players.Count; i++)
            {
                user = UINetData.Instance.MVPNumList.Players[i];
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncMvpNum,
                    All = user.AllMvpNum,
                    RankChange = user.RankChange,
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Flower rows fill Add and All from the flower counts.
    /// </summary>
    private void UpdateHua()
    {
        if (UINetData.Instance.HuaNumList != null
            && UINetData.Instance.HuaNumList.Players != null
            && UINetData.Instance.HuaNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetFlowersRankList.FlowerUser user = null;
            for (int i = 0; i < UINetData.Instance.HuaNumList.Players.Count; i++)
            {
                user = UINetData.Instance.HuaNumList.Players[i];
                // RankChange is left unset on flower rows, unlike the eat, fans and MVP rows.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.IncFlowers,
                    All = user.AllFlowers,
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Level rows carry Level and Stars instead of Add and All. Position stays empty on Day, and on
    /// Week and Month it is the localized country or city of the user's Location.
    /// </summary>
    private void UpdateLevel()
    {
        if (UINetData.Instance.LevelRankList != null
            && UINetData.Instance.LevelRankList.Players != null
            && UINetData.Instance.LevelRankList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetGLevelRankList.LevelUser user = null;

            for (int i = 0; i < UINetData.Instance.LevelRankList.Players.Count; i++)
            {
                user = UINetData.Instance.LevelRankList.Players[i];
                // Level is taken straight from the entry; the star count goes into Scores.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Level = user.Level,
                    Scores = user.Stars,
                    Position = dataIndex == DataType.Day ? "" : LanguageManager.GetLanguage(QQMath.GetCountryOrCity(user.Location)),
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the level board's Current period from ChuanQiRankList.Users; each row's medal count
    /// goes into All.
    /// </summary>
    private void UpdateChuanQi()
    {
        if (UINetData.Instance.ChuanQiRankList != null && UINetData.Instance.ChuanQiRankList.Users != null && UINetData.Instance.ChuanQiRankList.Users.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetMedalRankList.MRankUser user = null;

            for(int i = 0;i < UINetData.Instance.ChuanQiRankList.Users.Count; i++)
            {
                user = UINetData.Instance.ChuanQiRankList.Users[i];
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf= user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    All = user.Medals,
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                    
                });
            }

        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Love rows use the charm increment and total. Position is empty on Current and on History is
    /// the localized place of the user's Location.
    /// </summary>
    private void UpdateLove()
    {
        if (UINetData.Instance.LoveRankList != null
            && UINetData.Instance.LoveRankList.Players != null
            && UINetData.Instance.LoveRankList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.RetLoveNumRankList.LoveUser user = null;
            for (int i = 0; i < UINetData.Instance.LoveRankList.Players.Count; i++)
            {
                user = UINetData.Instance.LoveRankList.Players[i];
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = user.Id,
                    isSelf = user.Id == LocalDataManager.ID,
                    Sex = user.Sex,
                    Icon = user.Icon,
                    PassIcon = user.PassIcon,
                    UserName = user.Account,
                    Rank = (uint)(i + 1),
                    Add = user.AddLoveNum,
                    All = user.AllLoveNum,
                    Position = dataIndex == DataType.Current ? "" : LanguageManager.GetLanguage(QQMath.GetCountryOrCity(user.Location)),
                    VipCard = user.VipCard,
                    VipLevel = user.VipLevel
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Corp rows: ID is the corp id, UserName is the leader's account, and the logo fields fill
    /// Icon and PassIcon. CupNum goes into All and the corp level into Scores. isSelf is not set,
    /// so it keeps its default.
    /// </summary>
    private void UpdateZDJifen()
    {
        if(UINetData.Instance.CorpCupRankList != null && UINetData.Instance.CorpCupRankList.CorpInfoList != null
            && UINetData.Instance.CorpCupRankList.CorpInfoList.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.CorpInfo info = null;
            for(int i = 0; i < UINetData.Instance.CorpCupRankList.CorpInfoList.Count; i++)
            {
                info = UINetData.Instance.CorpCupRankList.CorpInfoList[i];
                // ClassicLogo and CupNum are cast to uint to fit the RankUserInfo fields.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = info.CorpId,
                    ZDName = info.Name,
                    UserName = info.LeaderAcc,
                    Icon = (uint)info.ClassicLogo,
                    PassIcon = info.Logo,
                    Rank = (uint)(i + 1),
                    All = (uint)info.CupNum,
                    Scores = info.Level,
                    RankChange = info.RankChange
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    /// <summary>
    /// Corp fans rows use FansNum (cast to uint) as Add and MaxFans as All; the other corp fields
    /// are filled as on the cup-points board.
    /// </summary>
    private void UpdateZDFensi()
    {
        if (UINetData.Instance.CorpFansRankList != null && UINetData.Instance.CorpFansRankList.CorpInfoList != null
            && UINetData.Instance.CorpFansRankList.CorpInfoList.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            usercmd.CorpInfo info = null;
            for (int i = 0; i < UINetData.Instance.CorpFansRankList.CorpInfoList.Count; i++)
            {
                info = UINetData.Instance.CorpFansRankList.CorpInfoList[i];
                // As with the cup-points rows, rank comes from list position, for example index 0
                // shows as rank 1.
                rankTool.AddItem(new RankUserInfo()
                {
                    ID = info.CorpId,
                    ZDName = info.Name,
                    UserName = info.LeaderAcc,
                    Icon = (uint)info.ClassicLogo,
                    PassIcon = info.Logo,
                    Rank = (uint)(i + 1),
                    Add = (uint)(info.FansNum),
                    All = info.MaxFans,
                    Scores = info.Level,
                    RankChange = info.RankChange
                });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    #endregion
}
