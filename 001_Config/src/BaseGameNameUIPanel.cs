/*
 * Runs the panel where the player edits a display name, picks a server from a popup and starts or
 * joins a match, and it also keeps the side widgets current: push messages, chest tips, red-dot
 * counters, a timed purchase banner and the player's name and level. Awake wires every widget by
 * fixed index from the attached UIReference object list, so the prefab's list order must match
 * those indexes. Open and OnEnable start the refresh chain. OnEnable redraws player info; when the
 * detail is present, PlayerInfo triggers the relation, chest and right-button requests. Open
 * schedules the push-message layout and the server ping with short delays. The selected server key
 * (popList.data), its ServerConfig entry in config, and LocalDataManager.Server are shared by
 * server switching, StartGame, FlashPanel and Invide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using Config.ConfigObj;
using usercmd;

/// <summary>
/// Panel singleton: Awake stores the live component in the static instance so other code can reach
/// it.
/// </summary>
public class BaseGameNameUIPanel : BaseUIPanel
{
    public static BaseGameNameUIPanel instance;
    public UIInput inputlabel;
    public UIPopupList popList;
    /// <summary>
    /// Fixed-size slot list; Awake fills it with five nulls, and a null entry marks a free place
    /// for a pushed message.
    /// </summary>
    public List<PushItem> PushItemList = new List<PushItem>();
    protected RoomType LoginType;
    /// <summary>
    /// Cap on stored name length; OnInputOver and StartGame truncate to it, so a 20-character entry
    /// keeps its first 14.
    /// </summary>
    int MaxNameLength = 14;

    protected PlayerNameItem PlayerName;
    public LevelItem PlayerLevel;
    protected Transform LevelItemTrans;
    protected UITexture LevelItemBack;

    protected GameObject relationRed;
    protected GameObject zhanduiRed;

    protected GameObject PlayerInfoObj;

    public UISprite KeyNameBtnSprite;
    public UISprite KeyNameIconSprite;

    protected GameObject ChestsTipsObj;
    protected UILabel ChestsTips;
    protected UISprite TipsBack;
    protected UITexture TipsButtom;
    protected GameObject TipsWarring;
    protected Transform FxTips;
    public UIReference r;
    public PushItem pushItem;

    GameObject firstRoot;
    private Transform rightButtonTF;
    private GameObject m_gameObject;

    /// <summary>
    /// Format strings that wrap a value in NGUI color markup; {0} receives already-localized text.
    /// </summary>
    string DefultColor = "[677D55]{0}[-]";
    string GreenColor = "[008081]{0}[-]";
    private UILabel ShopRed;
    private List<int> ShopIDList = new List<int>();
    private UILabel ShopLable;
    UISprite InvideSprite;
    UISprite FlashSprite;
    GameObject PushBBTItem;
    UILabel PushTitle;
    UILabel PushContent;
    /// <summary>
    /// Seconds left on the purchase offer, recomputed each frame in Update while the banner is
    /// visible.
    /// </summary>
    double buyEMoneyLeft = 0;
    /// <summary>
    /// Handle of the running chest countdown so StartChestsTipsUpdate can stop it before starting
    /// another.
    /// </summary>
    Coroutine chestsTipsRoutine;
    /// <summary>
    /// Server table keyed by server id; null or empty makes SetPopList return early, and the
    /// feature checks treat null as permitted.
    /// </summary>
    protected Dictionary<string, ServerConfig> config;
    public override void Awake()
    {
        // The base Awake runs first; then instance and m_gameObject are set, and OnEnable and the
        // delayed callbacks test m_gameObject before touching widgets.
        base.Awake();
        instance = this;
        m_gameObject = this.gameObject;
        r = this.GetComponent<UIReference>();
        if (r != null)
        {
            string version = string.Empty;
            // Maps known client versions to a displayed prefix; only versions that are keys in
            // this table get the compact form.
            Dictionary<string, string> VERSION_S2C = new Dictionary<string, string>();
            VERSION_S2C.Add("2.6.0", "3.0.0");
            VERSION_S2C.Add("2.8.0", "3.0.0");
            VERSION_S2C.Add("2.9.0", "3.0.0");
            VERSION_S2C.Add("3.0.0", "3.0.0");
            // Example: VERSION "2.8.0" is a key, so its parts join to "280", and with local
            // resource version V the label reads "3.0.0(V*280)".
            if (Driver.VERSION != null && Driver.VERSION != string.Empty && VERSION_S2C.ContainsKey(Driver.VERSION))
            {
                string[] versions = Driver.VERSION.Split(new char[] { '.' });
                string ver_s = string.Empty;
                foreach (var item in versions)
                {
                    ver_s += item;
                }

                string preVer = VERSION_S2C[Driver.VERSION];
                string lastVer = string.Format("({0})", ResmgrNative.Instance.verLocal.ver + "*" + ver_s);
               
                version = preVer + lastVer;
            }
            // Fallback for versions missing from the table: the raw version followed by "(V*)".
            if (version == string.Empty)
            {
                version = Driver.VERSION + string.Format("({0}*)", ResmgrNative.Instance.verLocal.ver);
            }
            r.ObjectList[14].GetComponent<UILabel>().text = version;
        }
        // Everything below depends on fixed object-list slots, and the label at slot 14 is written
        // before this check.
        if (r != null && r.ObjectList.Count > 1)
        {

            inputlabel = r.ObjectList[0].GetComponent<UIInput>();
            inputlabel.defaultText = LanguageManager.GetLanguage("236");
            // Submitting the input, or pressing Return because of the next line, runs OnInputOver
            // to sanitize and store the name.
            inputlabel.onSubmit.Add(new EventDelegate(OnInputOver));
            inputlabel.onReturnKey = UIInput.OnReturnKey.Submit;


            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = ChangeName;
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = KeyNameClike;

            KeyNameBtnSprite = r.ObjectList[2].GetComponent<UISprite>();
            KeyNameIconSprite = r.ObjectList[2].transform.Find("pifutu").GetComponent<UISprite>();

            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = Relation;
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = ZhanDuiClick;
            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = Rank;
            r.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = Shop;
            TweenAlpha tw = r.ObjectList[7].GetComponent<TweenAlpha>();
            // When the shop button's alpha tween finishes, the chest-tip effect is shown; OnEnable
            // and Open hide it again.
            tw.onFinished = new List<EventDelegate>() { new EventDelegate(() => { FxTips.gameObject.SetActive(true); }) };
            r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = VipInfoClick;


            PlayerName = GameUtils.GetUIItem<PlayerNameItem>(r.ObjectList[8].transform);
            PlayerLevel = r.ObjectList[10].AddComponent<LevelItem>();
            LevelItemBack = r.ObjectList[11].GetComponent<UITexture>();
            LevelItemTrans = r.ObjectList[10].transform;

            r.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = PlayerInfoClick;
            PlayerInfoObj = r.ObjectList[12];

            pushItem = r.ObjectList[13].AddComponent<PushItem>();
            pushItem.gameObject.SetActive(false);
            // A static hook, so closing any push item re-runs this panel's layout through
            // CheckPushMessage.
            PushItem.OnClose = CheckPushMessage;
            // Five null slots make five the most push messages shown at once; CheckPushMessage
            // only fills existing slots.
            for (int i = 0; i < 5; i++)
            {
                PushItemList.Add(null);
            }

            popList = r.ObjectList[15].GetComponent<UIPopupList>();

            rightButtonTF = r.ObjectList[16].transform;
            relationRed = r.ObjectList[17]; relationRed.SetActive(false);
            zhanduiRed = r.ObjectList[18]; zhanduiRed.SetActive(false);
            firstRoot = r.ObjectList[19];

            TipsBack = r.Get<UISprite>(20);
            TipsButtom = r.Get<UITexture>(34);
            TipsWarring = r.ObjectList[33];

            FxTips = r.ObjectList[21].transform;
            ChestsTipsObj = r.ObjectList[28];
            ChestsTips = r.Get<UILabel>(29); ChestsTips.color = Color.white;
            UICenter.ResetShader(ChestsTipsObj);
            // Whenever the chest tip text changes, the effect is stretched to the background width
            // minus 25; a width of 200 gives scale (175, 25, 1).
            ChestsTips.onChange = () => { this.FxTips.localScale = new Vector3(TipsBack.width - 25, 25, 1); };
            // Builds the server popup; it needs popList, assigned above, and it reads
            // LocalDataManager.Server to choose the starting entry.
            SetPopList();

            ShopRed = r.ObjectList[35].GetComponent<UILabel>();
            InvideSprite = r.ObjectList[30].GetComponent<UISprite>();
            FlashSprite = r.ObjectList[31].GetComponent<UISprite>();
            PushBBTItem = r.ObjectList[36]; PushBBTItem.AddComponent<MyUIButtonListener>().onClick = BuyEmoneyClick;
            PushTitle = r.Get<UILabel>(37);
            r.Get<UITexture>(38).mainTexture = ResManager.GetResouse<Texture2D>("hb_1");
            PushContent = r.Get<UILabel>(39);
            ShopLable = r.ObjectList[40].GetComponent<UILabel>();
        }
    }
    void OnEnable()
    {
        // Skips everything when Awake did not set m_gameObject, because the widget references
        // would be unset.
        if (m_gameObject == null) return;
        FxTips.gameObject.SetActive(false);
        PlayTween.Play(true);
        // Registers the detail callback so later detail updates redraw this panel, then draws the
        // current state right away.
        UINetData.Instance.OnSelfDetailInfo = () => { PlayerInfo(UINetData.Instance.SelfPlayerDetailInfo); };
        PlayerInfo(UINetData.Instance.SelfPlayerDetailInfo);
        UICenter.instance.SelfUICamera.useMouse = true;
        UICenter.instance.SelfUICamera.useTouch = true;
    }
    void OnDisable()
    {
        if (ChestsTipsObj != null) ChestsTipsObj.SetActive(false);
    }
    public override void Open()
    {
        base.Open();
        inputlabel.value = LocalDataManager.PlayerName;
        FxTips.gameObject.SetActive(false);
        // Deferred by 0.5 s and 1.2 s so the layout and the server pings run after the panel has
        // opened; each callback checks that the panel is still active.
        Loom.QueueOnMainThread(() =>
        {
            CheckPushMessage();
        }, 0.5f);
        Loom.QueueOnMainThread(() =>
        {
            ServerCheck();
        }, 1.2f);
        CheckUnSafeAndModify();
        this.CheckFirstGame();
        ReportTool.SendGameStep(7);
        GameData.Back.sharedMaterial.mainTexture = ResManager.GetResouse<Texture2D>("backgroundPic");
    }
    public override void Update()
    {
        base.Update();
        // Counts down the purchase banner against the end time and hides it once the time has
        // passed; CheckBuyEMoney decides whether it is first shown.
        if (PushBBTItem.activeInHierarchy)
        {
            buyEMoneyLeft = (UINetData.Instance.BuyEMoneyEndTime - DateTime.Now).TotalSeconds;
            if (buyEMoneyLeft > 0)
            {
                PushContent.text = QQMath.GetChinaTime((int)buyEMoneyLeft);
            }
            else
                PushBBTItem.SetActive(false);
        }
    }
    /// <summary>
    /// Makes sure the shared RightButtonPanel sits under this panel's anchor: it creates and
    /// localizes one when none exists, or re-parents the existing one when no child of that name is
    /// found here. InitPanel then runs on every call.
    /// </summary>
    void InitRightButtonPanel()
    {
        if (RightButtonPanel.instance == null)
        {
            GameObject obj = ResManager.GetGameObj("RightButtonPanel");
            obj.transform.parent = rightButtonTF;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.AddComponent<RightButtonPanel>();
            LanguageManager.FilterUILable(obj.transform);
        }
        else if (rightButtonTF.Find("RightButtonPanel") == null)
        {
            RightButtonPanel.instance.transform.parent = rightButtonTF;
            RightButtonPanel.instance.transform.localPosition = Vector3.zero;
            RightButtonPanel.instance.transform.localScale = Vector3.one;
        }
        if (RightButtonPanel.instance != null)
        {
            RightButtonPanel.instance.InitPanel();
        }
    }
    public override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Builds a name from one random key in NameKey1 and one in NameKey2, both split on '|' and
    /// localized. If the two parts together exceed 14 characters, only the first part is returned.
    /// A null config yields "PaoPao" plus a number from 0 to 999.
    /// </summary>
    private static string GetConfigName(NameConfig nameConfig)
    {
        if (nameConfig == null)
            return "PaoPao" + UnityEngine.Random.Range(0, 1000);

        string[] key1 = nameConfig.NameKey1.Split(new char[] { '|' });
        string[] key2 = nameConfig.NameKey2.Split(new char[] { '|' });
        string s1 = LanguageManager.GetLanguage(key1[UnityEngine.Random.Range(0, key1.Length)]);
        string s2 = LanguageManager.GetLanguage(key2[UnityEngine.Random.Range(0, key2.Length)]);
        if (s1.Length + s2.Length > 14)
        {
            return s1;
        }
        return s1 + s2;
    }
    /// <summary>
    /// Keeps the name configs whose Type, before the first '_', equals the system language name or
    /// "Default", then builds a name from one of them picked at random.
    /// </summary>
    public static string GetName()
    {
        Dictionary<string, NameConfig> dict = NameConfig.Get();
        List<NameConfig> useAbleNameConfig = new List<NameConfig>();
        foreach (NameConfig cfg in dict.Values)
        {
            string[] arr = cfg.Type.Split(new char[] { '_' });
            if (arr.Length > 0)
            {
                if (arr[0] == Application.systemLanguage.ToString() || arr[0] == "Default")
                {
                    useAbleNameConfig.Add(cfg);
                }
            }
        }
        NameConfig config = useAbleNameConfig[UnityEngine.Random.Range(0, useAbleNameConfig.Count)];
        return GetConfigName(config);
    }

    /// <summary>
    /// Trims the name; when any non-blank text remains and it passes the text-safety check, stores
    /// at most MaxNameLength characters as the player name. An unsafe name returns silently and
    /// leaves the trimmed text in the field.
    /// </summary>
    public void OnInputOver()
    {
        Debuger.Log("OnInputOver");
        inputlabel.value = UICenter.Trim(inputlabel.value, true);
        if (!string.IsNullOrEmpty(UICenter.TrimAll(inputlabel.value)))
        {
            if (!unsafeconfig.CheckTextSafe(inputlabel.value))
            {
                return;
            }


            inputlabel.value = inputlabel.value.Substring(0, Mathf.Min(MaxNameLength, inputlabel.value.Length));
            LocalDataManager.PlayerName = inputlabel.value;
        }
    }

    public void CheckKeyName()
    {

    }

    public void KeyNameClike(GameObject go)
    {

    }
    /// <summary>
    /// Start action. Team mode is refused when the selected server's res lacks "openteam". A valid
    /// name is then stored, and one path runs: re-life on an already connected matching room type,
    /// the guide panel on a first game, or a login or team start by LoginType. Step 9 is reported
    /// whichever branch returns normally.
    /// </summary>
    public void StartGame()
    {
        if (LoginType == RoomType.Team && config != null && !config[(string)popList.data].res.Contains("openteam"))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        Debuger.Log("StartGame");
        bool FirstGame = LocalDataManager.IsFirstGame;
        inputlabel.value = UICenter.Trim(inputlabel.value, true);
        if (!string.IsNullOrEmpty(UICenter.TrimAll(inputlabel.value)))
        {
            if (!unsafeconfig.CheckTextSafe(inputlabel.value))
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("181"), PopMessageUIItem.PopType.Success, false);
                return;
            }
            inputlabel.value = inputlabel.value.Substring(0, Mathf.Min(MaxNameLength, inputlabel.value.Length));
            LocalDataManager.PlayerName = inputlabel.value;
            // An existing connection for the same room type only re-spawns under the new name,
            // with no second login.
            if (NetManager.instance.isConnected && LoginType == PlayerManager.instance.curRoomType)
            {
                NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
            }
            else if (FirstGame)
            {
                NewGuidePanel.loginName = LocalDataManager.PlayerName;
                UICenter.instance.ChangePanel(UIPanelType.NewGuidePanel);
            }
            else
            {
                switch (LoginType)
                {
                    case RoomType.Free:
                        NetworkUpdater.instance.Login(LocalDataManager.PlayerName);
                        break;
                    case RoomType.Team:
                        // Team start requires the team connection to be logged in; otherwise the
                        // same message as the server-feature refusal is shown.
                        if (!NetManager.instanceTeam.isConnectedLoginOK)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success, false);
                        }
                        else
                        {
                            NetworkUpdater.instance.ReqStartTeamGame();
                        }
                        break;
                }

            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Success, false); 
        }
        ReportTool.SendGameStep(9);
    }
    public void ChangeName(GameObject go)
    {
        inputlabel.value = GetName();
    }

    /// <summary>
    /// Stacks push messages downward from y=175, in slot order. A free slot takes the next queued
    /// message; the clone slides from x=-850 to -510 over 0.5 s. Occupied slots are re-placed at
    /// -510. Type 1 takes 75 units and type 2 takes 51: types 1, 2, 1 land at 175, 100 and 49.
    /// </summary>
    public void CheckPushMessage()
    {
        int start = 175;
        // Does nothing while the panel is hidden; queued messages stay in UINetData.PushList for
        // the next call.
        if (m_gameObject != null && gameObject.activeInHierarchy)
        {
            for (int i = 0; i < PushItemList.Count; i++)
            {
                if (PushItemList[i] == null)
                {
                    if (UINetData.PushList.Count > 0)
                    {
                        usercmd.RetPushMsgCmd msg = UINetData.PushList.Dequeue();
                        GameObject newPushItem = (GameObject)UnityEngine.Object.Instantiate(pushItem.gameObject);
                        newPushItem.transform.parent = pushItem.transform.parent;
                        newPushItem.transform.localScale = Vector3.one;
                        newPushItem.transform.localPosition = new Vector3(-850, start, 0);
                        newPushItem.SetActive(true);
                        PushItemList[i] = newPushItem.GetComponent<PushItem>();
                        PushItemList[i].SetInfo(msg);
                        TweenPosition.Begin(newPushItem, 0.5f, new Vector3(-510, start, 0));
                        // Other message types take no vertical space, so the next item is placed
                        // at the same y.
                        if (msg.MsgType == 1)
                            start -= 75;
                        else if (msg.MsgType == 2)
                        {
                            start -= 51;
                        }
                    }
                }
                else
                {
                    PushItem item = PushItemList[i];
                    if (item != null && item.gameObject != null)
                    {
                        item.gameObject.transform.localPosition = new Vector3(-510, start, 0);
                    }
                    usercmd.RetPushMsgCmd info = item.currMsg;
                    if (info.MsgType == 1)
                        start -= 75;
                    else if (info.MsgType == 2)
                    {
                        start -= 51;
                    }
                }
            }
        }
    }
    /// <summary>
    /// With detail present, fills name and level, then triggers the relation-stat, chest and
    /// right-button refreshes. Without it, hides the info block and requests the player's own
    /// detail.
    /// </summary>
    public void PlayerInfo(RetDetailInfo info)
    {
        if (info != null)
        {
            PlayerInfoObj.SetActive(true);
            PlayerName.SetInfo(info.VipCard, info.VipLevel, info.Account, info.Icon, info.PassIcon);
            PlayerLevel.SetInfo(info.Level, info.Scores);
            // Waits 0.1 s so the level widgets have laid out, then sizes the background to the
            // measured width plus 8.
            Loom.QueueOnMainThread(() =>
            {
                if (LevelItemTrans.gameObject.activeInHierarchy)
                {
                    Bounds b = NGUIMath.CalculateRelativeWidgetBounds(LevelItemTrans, LevelItemTrans);
                    if (LevelItemBack != null)
                        LevelItemBack.width = (int)(b.size.x + 8);
                }

            }, 0.1f);
            NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
            CheckChestsState();
            InitRightButtonPanel();
        }
        else
        {
            PlayerInfoObj.SetActive(false);
            NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.SelfDetailInfo);
        }
    }

    /// <summary>
    /// Runs only when game config CheckUserNameUnSafe has key "1". A non-empty account without
    /// "BOB" in it that fails the text-safety check opens the quick rename popup.
    /// </summary>
    void CheckUnSafeAndModify()
    {
        if (Config.ConfigManager.Instance.GetGameConfig("CheckUserNameUnSafe") != null)
        {
            if (Config.ConfigManager.Instance.GetGameConfig("CheckUserNameUnSafe").Key == "1")
            {
                if (LocalDataManager.PlayerAccount != string.Empty && LocalDataManager.PlayerAccount.IndexOf("BOB") == -1)
                {
                    if (!unsafeconfig.CheckTextSafe(LocalDataManager.PlayerAccount))
                    {
                        QuickModifyUserNamePopPanel.Show();
                    }
                }
            }
        }
    }
    /// <summary>
    /// A first game hides firstRoot and the game center, and later games show both.
    /// </summary>
    public void CheckFirstGame()
    {
        if (LocalDataManager.IsFirstGame)
        {
            if (firstRoot != null)
            {
                firstRoot.SetActive(false);
            }
            GameCenterPanel.Hide();
        }
        else
        {
            if (firstRoot != null)
            {
                firstRoot.SetActive(true);
            }
            GameCenterPanel.Show();
        }
    }
    /// <summary>
    /// Relation badge shows the sum of four counts when positive. The team badge shows the invite
    /// count, and a pending corp-created notice is shown once and then cleared. It then refreshes
    /// the game center, the shop badge and the purchase banner.
    /// </summary>
    public void CheckRedNum()
    {
        int num = LocalDataManager.AttentionNum + LocalDataManager.FansNum + LocalDataManager.EnemyNum + LocalDataManager.BansNum;
        if (num > 0)
        {
            if (relationRed != null)
            {
                relationRed.SetActive(true);
                if (relationRed.transform.Find("UILabel") != null)
                {
                    relationRed.transform.Find("UILabel").GetComponent<UILabel>().text = num.ToString();
                }
            }
        }
        else
        {
            if (relationRed != null)
            {
                relationRed.SetActive(false);
            }
        }
        zhanduiRed.SetActive(false);
        if (UINetData.Instance.RelationStat != null && UINetData.Instance.RelationStat.CorpMsg != null && UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum > 0)
        {
            zhanduiRed.SetActive(true);
            zhanduiRed.transform.Find("UILabel").GetComponent<UILabel>().text = UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum.ToString();
        }
        if (UINetData.Instance.CorpCreateOKInfo != null)
        {
            ZhanDuiCreateOKPop.Show(UINetData.Instance.CorpCreateOKInfo);
            UINetData.Instance.CorpCreateOKInfo = null;
        }
        if (GameCenterPanel.IsExist)
        {
            GameCenterPanel.Instance.RefreshRed();
        }
        CheckShopState();
        CheckBuyEMoney();
    }
    public void CheckShopState()
    {
        // The badge is visible only when the two shop counts sum above zero; the text is written
        // either way.
        ShopRed.gameObject.SetActive(UINetData.ShopRedCount + UINetData.ShopRedShellCount > 0);
        ShopRed.text = (UINetData.ShopRedCount + UINetData.ShopRedShellCount).ToString();
        if (UINetData.Instance.WidgetShop != null)
        {
            // A widget-shop level above 0 appends the localized level in parentheses to the shop
            // label.
            ShopLable.text = UINetData.Instance.WidgetShop.Level > 0 ? LanguageManager.GetLanguage(783) + string.Format("({0})", LanguageManager.GetLanguage(7928, UINetData.Instance.WidgetShop.Level)) : LanguageManager.GetLanguage(783);
        }
    }
    /// <summary>
    /// Requests the box list and rewrites the chest tip from it. Slots are counted by non-zero Id;
    /// none gives the empty-state text. A ready box (State 1, Cd&lt;=0) returns early with its
    /// text. Otherwise a counting box leads to a warning or a countdown, and no counting box gives
    /// the general or empty text. Team boxes may overwrite the text later from their own replies.
    /// </summary>
    public void CheckChestsState()
    {
        NetworkUpdater.instance.HttpReqNewBoxList(delegate(RetNewBoxList list, RetErrorMsg er)
        {
            // A failed request leaves the current tip untouched.
            if (list == null)
                return;
            UINetData.Instance.OnChsetsInfo(list);
            // After a finished room or with pending box info, the purchase info is requested and
            // the reward popups are deferred to the BuyEmoneyOver callback.
            if (PlayerManager.instance.CurEndRoom != null || PlayerManager.instance.NBInfo != null)
            {
                NetworkUpdater.instance.BuyEMoneyInfo(UINetData.Instance.RetBuyEMoneyInfo, 1);
                UINetData.Instance.BuyEmoneyOver = () => { ShowChestsReward(list); };
            }
            RetNewBoxList.BoxSlot showBs = null;
            bool open = UINetData.Instance.ChestsInfo.IsOpen;
            if (open)
            {
                TipsBack.spriteName = "bxkuang_6";
                TipsButtom.mainTexture = ResManager.GetResouse<Texture2D>("bxkuang_10");
                TipsWarring.SetActive(false);
                // Shown after 0.2 s and only if the panel is still active, so a panel closed
                // meanwhile stays without the tip.
                Loom.QueueOnMainThread(() =>
                {
                    if (m_gameObject != null && m_gameObject.activeInHierarchy)
                        ChestsTipsObj.SetActive(true);
                }, 0.2f);
                int ID = 0;
                if (list.Slots != null)
                {
                    foreach (var item in list.Slots)
                    {
                        if (item.Id != 0)
                            ID++;
                    }
                }
                if (ID <= 0)
                {
                    ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4782));
                    LocalDataManager.ShowedTipsWarring = false;
                }
                else
                {
                    bool IsCounting = false;
                    int ID2 = 0;
                    foreach (var item in UINetData.Instance.ChestsInfoList)
                    {
                        if (item.Id != 0 && item.Type == 2)
                        {
                            // Asynchronous: when the reply arrives, a team member with BState 2
                            // replaces the tip with that account's name, and this can overwrite
                            // text set below.
                            NetworkUpdater.instance.HttpReqTeamBoxInfo((recv, errr) =>
                            {
                                if (recv != null)
                                {
                                    foreach (var user in recv.TUsers)
                                    {
                                        if (user.BState == 2)
                                        {
                                            ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4973, string.Format(GreenColor, user.Account)));
                                            return;
                                        }
                                    }
                                }
                            },
                        item.Index);
                        }
                        if (item.Id != 0 && item.State == 1)
                        {
                            if (item.Cd <= 0)
                            {
                                ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4971));
                                // Returns from the whole callback, so later slots, the warning
                                // flag resets and the countdown are skipped.
                                return;
                            }
                            else
                            {
                                IsCounting = true;
                                // When several boxes are counting, the last one in list order
                                // drives the countdown.
                                showBs = item;
                            }
                        }
                        if (item.Id != 0)
                            ID2++;
                        else
                        {
                            // An empty slot clears the warning flag, so the warning can appear
                            // again next time.
                            LocalDataManager.ShowedTipsWarring = false;
                        }
                    }

                    // Fewer than three entries also clear the flag.
                    if (UINetData.Instance.ChestsInfoList.Count < 3)
                    {
                        LocalDataManager.ShowedTipsWarring = false;
                    }
                    if (!IsCounting)
                    {
                        if (ID2 > 0)
                        {
                            ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4972));
                        }
                        else
                        {
                            ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4782));
                        }
                    }
                    else if (RewardLittlePop.Info != null)
                    {
                        if (RewardLittlePop.Info.IsAdded)
                        {
                            ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4932));
                        }
                        else
                        {
                            // The warning is shown once and then the flag is set; later refreshes
                            // fall through to the countdown until a flag reset clears it.
                            if (!LocalDataManager.ShowedTipsWarring)
                            {
                                ChestsTips.text = "     " + string.Format(DefultColor, LanguageManager.GetLanguage(7945));
                                TipsBack.spriteName = "bxsanjianhd";
                                TipsButtom.mainTexture = ResManager.GetResouse<Texture2D>("bxsanjianh");
                                TipsWarring.SetActive(true);
                                LocalDataManager.ShowedTipsWarring = true;
                            }
                            else
                            {
                                if (m_gameObject != null && m_gameObject.activeInHierarchy)
                                    StartChestsTipsUpdate(showBs);
                            }
                        }
                    }
                    else
                    {
                        if (m_gameObject != null && m_gameObject.activeInHierarchy)
                            StartChestsTipsUpdate(showBs);
                    }
                }
            }
            else
            {
                ChestsTipsObj.SetActive(false);
            }
        });
    }
    /// <summary>
    /// 显示宝箱奖励
    /// </summary>
    /// <param name="list"></param>
    public void ShowChestsReward(RetNewBoxList list)
    {
        // With no pending box info, only a finished room yields a popup, and CurEndRoom is cleared
        // so it shows once. The box info is cleared before use so the reward shows once. Each
        // popup's close action returns to no pop panel, or calls Invide when the invite panel came
        // before the game.
        if (PlayerManager.instance.NBInfo == null)
        {
            if (PlayerManager.instance.CurEndRoom != null)
            {
                PlayerManager.instance.CurEndRoom = null;
                NewFriendPopPanel.Show(() =>
                    {
                        UIPopPanelType type = UICenter.instance.BeforePopInGamePanel;
                        if (type != UIPopPanelType.InvidedPanel)
                        {
                            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                        }
                        else
                        {
                            Invide();
                        }
                    });
            }
            return;
        }
        var boxInfo = PlayerManager.instance.NBInfo;
        PlayerManager.instance.NBInfo = null;
        if (list.IsOpen)
        {
            RewardLittlePop.Show(boxInfo, () =>
                 {
                     UIPopPanelType type = UICenter.instance.BeforePopInGamePanel;
                     if (type != UIPopPanelType.InvidedPanel)
                     {
                         UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                     }
                     else
                     {
                         Invide();
                     }
                 });
        }
        else
        {
            NewFriendPopPanel.Show(() =>
            {
                UIPopPanelType type = UICenter.instance.BeforePopInGamePanel;
                if (type != UIPopPanelType.InvidedPanel)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                }
                else
                {
                    Invide();
                }
            });
        }
    }

    /// <summary>
    /// Stops any running countdown first so only one coroutine writes ChestsTips.
    /// </summary>
    private void StartChestsTipsUpdate(RetNewBoxList.BoxSlot Info)
    {
        if (chestsTipsRoutine != null)
            StopCoroutine(chestsTipsRoutine);
        chestsTipsRoutine = StartCoroutine(ChestsTipsUpdate(Info));
    }
    /// <summary>
    /// Counts Cd down by frame time, so a Cd of 90 runs about 90 seconds. The label updates each
    /// frame, then shows the ready text. Slots not in State 1 do nothing.
    /// </summary>
    IEnumerator ChestsTipsUpdate(RetNewBoxList.BoxSlot Info)
    {
        if (Info != null)
        {
            float lefttime = Info.Cd;
            if (Info.State == 1)
            {
                while (lefttime > 0)
                {
                    lefttime -= Time.deltaTime;
                    ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4979, QQMath.GetTwoTime((int)(lefttime))));
                    yield return null;
                }
                ChestsTips.text = string.Format(DefultColor, LanguageManager.GetLanguage(4971));
            }
        }
    }
    /// <summary>
    /// The banner shows only when purchase info exists and its end time is in the future; otherwise
    /// it is hidden.
    /// </summary>
    public void CheckBuyEMoney()
    {
        if (UINetData.Instance.BuyEMoneyInfo != null)
        {
            if ((UINetData.Instance.BuyEMoneyEndTime - DateTime.Now).TotalSeconds > 0)
            {
                PushBBTItem.SetActive(true);
                PushTitle.text = LanguageManager.GetLanguage(4088, UINetData.Instance.BuyEMoneyInfo.EMoney.ToString());

                return;
            }
        }
        PushBBTItem.SetActive(false);
    }
    public void BuyEmoneyClick(GameObject go)
    {
        // Opening the purchase popup also hides the banner; CheckBuyEMoney can show it again.
        BuyBBtPopUIPanel.Show();
        PushBBTItem.SetActive(false);
    }
    /// <summary>
    /// Fills the popup with the localized server name as item and the config key as data, then
    /// selects the saved server, or the first key if it is not in the table. The URL is set from
    /// the selected key, and ChangeServer is subscribed afterwards, so this initial selection is
    /// not routed through it.
    /// </summary>
    void SetPopList()
    {
        config = ServerConfig.Get();
        if (config == null || config.Count == 0)
        {
            return;
        }
        popList.Clear();
        var keys = config.Keys;
        foreach (var item in keys)
        {
            popList.AddItem(LanguageManager.GetLanguage(item), item);
        }
        if (config.ContainsKey(LocalDataManager.Server))
        {
            popList.value = LanguageManager.GetLanguage(LocalDataManager.Server);
        }
        else
        {
            List<string> v = new List<string>(keys);
            popList.value = LanguageManager.GetLanguage(v[0]);
        }
        NetworkUpdater.RefreshSeverUrl((string)popList.data);
        popList.onChange.Add(new EventDelegate(ChangeServer));
    }
    /// <summary>
    /// On a new selection, refreshes the URL and then persists the key and sends the logo request,
    /// in that order. For a key present in config, the team and flash sprites and the chat toggle
    /// are set from whether res contains "openteam" or "openflash".
    /// </summary>
    void ChangeServer()
    {
        if (config != null && popList.data != null && !LocalDataManager.Server.Equals((string)popList.data))
        {
            NetworkUpdater.RefreshSeverUrl((string)popList.data);
            Debuger.Log("ChangeServer:" + NetworkUpdater.AccountServer);
        }

        if (popList.data != null && !LocalDataManager.Server.Equals((string)popList.data))
        {
            LocalDataManager.Server = (string)popList.data;
            NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount, null, null, 0, true);
        }

        if (config != null && popList.data != null && config.ContainsKey((string)popList.data))
        {
            InvideSprite.spriteName = config[(string)popList.data].res.Contains("openteam") ? "bg_yuanlv" : "bg_yuanlvg";
            FlashSprite.spriteName = config[(string)popList.data].res.Contains("openflash") ? "bg_yuanlv" : "bg_yuanlvg";
            GameCenterPanel.SetChatOpenClose(config[(string)popList.data].res.Contains("openteam"));
        }
    }
    /// <summary>
    /// One ping result: Key and ID are the popup key and its index, delay is the scaled time, and
    /// Best is 1 when the server answered "1".
    /// </summary>
    class NetSever
    {
        public string Key;
        public int ID;
        public int delay;
        public int Best;
        public NetSever(string key, int id, int time, int b)
        {
            Key = key; ID = id; delay = time; Best = b;
        }
    }
    /// <summary>
    /// Pings every server in popup order, each in its own coroutine, then relabels its entry with a
    /// colored dot, the delay and a status text. It skips when the panel is inactive, and remembers
    /// the current key so the selection survives relabeling.
    /// </summary>
    protected void ServerCheck()
    {
        if (m_gameObject != null && !m_gameObject.activeInHierarchy)
        {
            return;
        }
        string old = (string)popList.data;
        Action<NetSever> action = (ns) =>
            {
                string str = LanguageManager.GetLanguage(ns.Key);
                int level = 0;
                // Delay below 50 gives level 0, below 300 level 1, otherwise 2. A server that did
                // not answer "1" drops one level, capped at 2.
                if (ns.delay < 50)
                    level = 0;
                else if (ns.delay < 300)
                    level = 1;
                else
                    level = 2;

                if (ns.Best == 0)
                    level = Mathf.Clamp(level + 1, 0, 2);
                switch (level)
                {
                    case 0:
                        str += "[00FF00]●[-]";
                        break;
                    case 1:
                        str += "[FFFF00]●[-]";
                        break;
                    case 2:
                        str += "[FF0000]●[-]";
                        break;
                }
                // The level picks language key 279, 280 or 281. Example: delay 120 with Best 1
                // gives level 1, the second dot and key "280".
                level += 279;
                // Only the display text at ns.ID changes, and itemData keeps the key, so ID must
                // match the itemData enumeration order used below.
                popList.items[ns.ID] = str + ns.delay + "MS(" + LanguageManager.GetLanguage(level.ToString()) + ")";
                // Reassigning the value refreshes the displayed label when this entry is the saved
                // or previously selected server.
                if (LocalDataManager.Server.Equals((string)popList.itemData[ns.ID]))
                {
                    popList.value = popList.items[ns.ID];
                }
                else if (((string)popList.itemData[ns.ID]).Equals(old))
                {
                    popList.value = popList.items[ns.ID];
                }
            };
        int id = 0;
        foreach (string key in popList.itemData)
        {
            StartCoroutine(PingToSever(id, key, action));
            id++;
        }
    }
    /// <summary>
    /// Staggers each request by its index times the frame time, then fetches the check URL for that
    /// server's game address.
    /// </summary>
    IEnumerator PingToSever(int id, string key, Action<NetSever> ac)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(id * Time.deltaTime);
        DateTime curtime = DateTime.Now;
        int delay = 0;
        WWW wsever = new WWW(NetworkUpdater.GetCheckDelayURL(config[key].game));
        yield return wsever;
        if (wsever.error == null)
        {
            if (wsever.text != null && wsever.text.Equals("1"))
            {
                delay = 1;
                // With no saved server, the first ping answering "1" becomes the server; later
                // pings see a non-empty value and skip this.
                if (LocalDataManager.Server.Length == 0)
                {
                    LocalDataManager.Server = key;
                    NetworkUpdater.RefreshSeverUrl(key);
                    NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount, null, null, 0, true);
                }
            }
        }
        wsever.Dispose();
        if (ac != null)
        {
            
            // The elapsed milliseconds are divided by 7 and truncated: 700 ms gives 100. Failed
            // requests still report, with Best 0.
            ac(new NetSever(key, id, (int)((DateTime.Now - curtime).TotalMilliseconds/7f), delay));
        }
    }
    public void PlayerInfoClick(GameObject go)
    {
        PersonalHomePage.m_playerID = LocalDataManager.ID;
        UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
    }
    public void VipInfoClick(GameObject go)
    {

    }
    /// <summary>
    /// Shop opens on tab 1 by default and on tab 3 when chest info exists and the chests are open,
    /// the widget shop's HEMoney reaches UnLockBoxNeedBBT, or the player has a VIP card.
    /// </summary>
    public void Shop(GameObject go)
    {
        ShopUIPanel.FisrtType = 1;
        if (UINetData.Instance.ChestsInfo != null)
        {
            if (UINetData.Instance.ChestsInfo.IsOpen || (Config.ConfigObj.GameConfig.Get("UnLockBoxNeedBBT") != null && UINetData.Instance.WidgetShop != null && int.Parse(Config.ConfigObj.GameConfig.Get("UnLockBoxNeedBBT").Key) <= UINetData.Instance.WidgetShop.HEMoney) || (UINetData.Instance.SelfPlayerDetailInfo != null && UINetData.Instance.SelfPlayerDetailInfo.VipCard > 0))
            {
                ShopUIPanel.FisrtType = 3;
            }
        }
        UICenter.instance.ChangePanel(UIPanelType.ShopUIPanel);
    }
    public void Relation(GameObject go)
    {
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelation, true);
        Debuger.Log("---------Relation-----------");
    }
    public void Rank(GameObject go)
    {
        NetworkUpdater.instance.RetGLevelRankList(PlayerHandle.Instance.RequestLevelRankListGameName, 2);
    }
    public void ZhanDuiClick(GameObject go)
    {
        if (UINetData.Instance.SelfPlayerDetailInfo != null)
        {
            ZhanDuiMainPanel.Show(UINetData.Instance.SelfPlayerDetailInfo.CorpId);
        }
    }
    /// <summary>
    /// Flash mode needs "openflash" on the selected server and MaxLevel at least FlashUnlockLevel,
    /// 3 by default. Without detail MaxLevel counts as 1, so the check fails.
    /// </summary>
    public void FlashPanel()
    {
        if (config != null && !config[(string)popList.data].res.Contains("openflash"))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1747"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        int levelLimit = 3;
        if (Config.ConfigManager.Instance.GetGameConfig("FlashUnlockLevel") != null)
        {
            levelLimit = int.Parse(Config.ConfigManager.Instance.GetGameConfig("FlashUnlockLevel").Key);
        }

        RetDetailInfo detail = UINetData.Instance.SelfPlayerDetailInfo;
        uint m_MaxLevel = 1;
        if (detail != null)
        {
            m_MaxLevel = detail.MaxLevel;
        }
        if (m_MaxLevel < levelLimit)
        {
            var levelID = Config.ConfigObj.LevelConfig.GetNameByID(levelLimit, -1);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1741", LanguageManager.GetLanguage(levelID)), PopMessageUIItem.PopType.Success, false);
            return;
        }

        // A playing ticket logs straight into flash. Otherwise a positive OpenTime shows when it
        // opens; else the return code goes to the start popup.
        NetworkUpdater.instance.RetQuickTicket((ticket, msg) =>
        {
            PlayerHandle.Instance.OnRetQuickTicket(ticket, msg);
            if (msg == null && ticket != null)
            {
                if (ticket.Playing)
                {
                    NetworkUpdater.instance.LoginFlash();
                }
                else
                {
                    if (ticket.OpenTime > 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1748", QQMath.GetDefualtTime((int)ticket.OpenTime)), PopMessageUIItem.PopType.Success, false);
                        return;
                    }
                    FlashStartUIPopPanel.ErrCode = ticket.RetCode;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.FlashStart);
                }
            }
        });
    }
    /// <summary>
    /// Needs "openteam" on the selected server. The action is skipped while in game, and it forces
    /// Team mode when ZhanDuiBattleOpen is not 1. Team checks the team server's open time before
    /// creating a team; Corp creates a battle and opens the invite panel.
    /// </summary>
    public void Invide()
    {
        if (config != null && !config[(string)popList.data].res.Contains("openteam"))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success, false);
            return;
        }

        Action action = () =>
            {
                if (UICenter.instance.CheckInGame())
                    return;
                if (!Config.ConfigObj.GameConfig.Check("ZhanDuiBattleOpen", 1))
                {
                    InvidedPanel.curInvideType = InvideType.Team;
                }
                switch (InvidedPanel.curInvideType)
                {
                    case InvideType.Team:
                        NetworkUpdater.instance.CheckTeamSeverOpenTime(true, () =>
                        {
                            if (NetworkUpdater.isTeamSeverOpen)
                            {
                                string _name = inputlabel.value;
                                UICenter.CheckInputPlayerName(_name);
                                NetworkUpdater.instance.ReqCreateTeam(null);
                            }
                            else
                            {
                                PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success, false);
                            }
                        }
                        );

                        break;
                    case InvideType.Corp:
                        NetworkUpdater.instance.ReqCreateBattle(() =>
                        {
                            InvidedPanel.curInvideType = InvideType.Corp;
                            UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);

                        });
                        break;
                }
            };
        // Runs the action at once only when the connection check returns true; the action is also
        // passed into that check.
        if (NetworkUpdater.instance.IsTeamServerConnectd(action))
        {
            action();
        }
    }


    /// <summary>
    /// 新版房间
    /// </summary>
    public void CreateRoomClick()
    {
        // Without a logged-in team connection, this starts a connect, shows a notice and returns,
        // so no room is requested on this click.
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever(null);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("4067"), PopMessageUIItem.PopType.Success, false);
            return;
        }

        string _name = inputlabel.value;
        UICenter.CheckInputPlayerName(_name);
        NetworkUpdater.instance.ToCreateRoom(null);
    }
}
