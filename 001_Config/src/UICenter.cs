/*
 * Switches the game's full screens and pop-ups under the "Camera" child of this object. Each kind
 * maps through PanelTypes or PopPanelTypes to a class; Load instantiates the prefab named after
 * the kind, parents it under Root and adds that class as a component. At most one full screen
 * (CurUIPanel) and one pop-up (CurUIPopPanel) are current, and loaded ones are cached in PanelDic
 * and PopPanelDic. Awake must run before Start and before any other caller, because it sets the
 * static instance, Root and NoticeUrl. The class also counts nested waits for a network-wait
 * overlay, downloads notices into a queue, and offers static text checks and display helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Config.ConfigObj;

// The panel and pop-up switcher on "UI Root": loads each screen's prefab, adds the class that serves it and opens/closes it.
public class UICenter : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null for any caller that runs before this object wakes.
    /// </summary>
    public static UICenter instance;

    // Screen → class. Prefabs are named after the enum value (see PersonalHomePage's "lt_zhuyebt(Clone)").
    static readonly Dictionary<UIPanelType, Type> PanelTypes = new Dictionary<UIPanelType, Type>
    {
        { UIPanelType.GameName, typeof(GameNameUIPanel) },
        { UIPanelType.Relation, typeof(RelationPanel) },
        { UIPanelType.ReadyGame, typeof(ReadyUIPanel) },
        { UIPanelType.PlayerInGame, typeof(PlayerInGameUIPanel) },
        { UIPanelType.ViewerInGame, typeof(ViewerInGameUIPanel) },
        { UIPanelType.GameResult, typeof(GameResultUIPanel) },
        { UIPanelType.GameResultRank, typeof(GameResultRankPanel) },
        { UIPanelType.NewGuidePanel, typeof(NewGuidePanel) },
        { UIPanelType.ShopUIPanel, typeof(ShopUIPanel) },
        { UIPanelType.FlashDeath, typeof(FlashDeathUIPanel) },
        { UIPanelType.FlashOver, typeof(FlashOverUIPanel) },
        { UIPanelType.TicketPanel, typeof(TicketUIPanel) },
        { UIPanelType.ChatUIPanel, typeof(ChatUIPanel) },
        { UIPanelType.FlashCreateDeath, typeof(FlashCreateDeathUIPanel) },
        { UIPanelType.GuanZhanPanel, typeof(GuanZhanPanel) },
        { UIPanelType.Rank, typeof(RankPanel) },
        { UIPanelType.PersonalCenter, typeof(PersonalCenterPanel) },
        { UIPanelType.BallStoryUIPanel, typeof(BallStoryUIPanel) },
    };

    /// <summary>
    /// Maps each pop-up kind to the component class added to its prefab. A kind missing here makes
    /// OpenPopPanel log an error and reset CurUIPopPanel to None.
    /// </summary>
    static readonly Dictionary<UIPopPanelType, Type> PopPanelTypes = new Dictionary<UIPopPanelType, Type>
    {
        { UIPopPanelType.ChangeName, typeof(ChangeNamePopPanel) },
        { UIPopPanelType.SettingPanel, typeof(SettingPopPanel) },
        { UIPopPanelType.ShareUIPanel, typeof(ShareUIPopPanel) },
        { UIPopPanelType.BeInvidePanel, typeof(BeInvidePanel) },
        { UIPopPanelType.InvidedPanel, typeof(InvidedPanel) },
        { UIPopPanelType.LevelUpPanel, typeof(LevelUpPanel) },
        { UIPopPanelType.ShareCoinPopTip, typeof(ShareCoinPopTip) },
        { UIPopPanelType.PopMenuNotice, typeof(UIPopMenuNotice) },
        { UIPopPanelType.SettingPanel817, typeof(SettingPopPanel817) },
        { UIPopPanelType.FindPasswordPopPanel, typeof(FindPasswordPopPanel) },
        { UIPopPanelType.FlashStart, typeof(FlashStartUIPopPanel) },
        { UIPopPanelType.ChangeHeadProp, typeof(ChangeHeadProp) },
        { UIPopPanelType.ComposePop, typeof(ComposePop) },
        { UIPopPanelType.lt_zhuyebt, typeof(PersonalHomePage) },
        { UIPopPanelType.ShellPopUIPanel, typeof(ShellPopUIPanel) },
        { UIPopPanelType.SigninPopUIPanel, typeof(SigninPopUIPanel) },
        { UIPopPanelType.KeyNameSkinPop, typeof(KeySkinUIPanel) },
        { UIPopPanelType.LBSPopPanel, typeof(LBSPopPanel) },
        { UIPopPanelType.AppraisePopUIPanel, typeof(AppraisePopUIPanel) },
        { UIPopPanelType.QuickModifyUserNamePopPanel, typeof(QuickModifyUserNamePopPanel) },
        { UIPopPanelType.CreateRoomPopUI, typeof(CreateRoomPopUI) },
        { UIPopPanelType.GameResultPop, typeof(GameResultPopUIPanel) },
        { UIPopPanelType.RedBagMainPopUIPanel, typeof(RedBagMainPopUIPanel) },
        { UIPopPanelType.YaoOpenPopPanel, typeof(YaoOpenPopPanel) },
        { UIPopPanelType.RadarOpenPopPanel, typeof(RadarOpenPopPanel) },
        { UIPopPanelType.FindFriendsPopPanel, typeof(FindFriendsPopPanel) },
        { UIPopPanelType.ChangeBindPhone1PopPanel, typeof(ChangeBindPhone1PopPanel) },
        { UIPopPanelType.ChangeBindPhone2PopPanel, typeof(ChangeBindPhone2PopPanel) },
        { UIPopPanelType.ChangeBindPhone3PopPanel, typeof(ChangeBindPhone3PopPanel) },
        { UIPopPanelType.WenJuan1PopPanel, typeof(WenJuan1PopPanel) },
        { UIPopPanelType.WenJuan2PopPanel, typeof(WenJuan2PopPanel) },
        { UIPopPanelType.WenJuanDownLoadPopPanel, typeof(WenJuanDownLoadPopPanel) },
        { UIPopPanelType.RadarOpenShowMorePopPanel, typeof(RadarOpenShowMorePopPanel) },
        { UIPopPanelType.RegisterPhone1PopPanel, typeof(RegisterPhone1PopPanel) },
        { UIPopPanelType.RegisterPhone2PopPanel, typeof(RegisterPhone2PopPanel) },
        { UIPopPanelType.RegisterAccount1PopPanel, typeof(RegisterAccount1PopPanel) },
        { UIPopPanelType.RegisterAccount2PopPanel, typeof(RegisterAccount2PopPanel) },
        { UIPopPanelType.RegisterPassword1PopPanel, typeof(RegisterPassword1PopPanel) },
        { UIPopPanelType.RegisterPassword2PopPanel, typeof(RegisterPassword2PopPanel) },
        { UIPopPanelType.ForgetPassword1PopPanel, typeof(ForgetPassword1PopPanel) },
        { UIPopPanelType.ForgetPassword2PopPanel, typeof(ForgetPassword2PopPanel) },
        { UIPopPanelType.LadderRankPop, typeof(LadderRankPop) },
        { UIPopPanelType.ZhanDuiMainPanel, typeof(ZhanDuiMainPanel) },
        { UIPopPanelType.ZhanDuiReadyPanel, typeof(ZhanDuiReadyPanel) },
        { UIPopPanelType.ShopMaterialBoxPop, typeof(ShopMaterialBoxPop) },
        { UIPopPanelType.ServerListPopPanel, typeof(ServerListPopPanel) },
        { UIPopPanelType.SendGiftPopPanel, typeof(SendGiftPopPanel) },
        { UIPopPanelType.RechargeUIPanel, typeof(RechargeUIPanel) },
        { UIPopPanelType.VIPInfoUIPanel, typeof(VIPInfoUIPanel) },
        { UIPopPanelType.ChestsResultPanel, typeof(ChestsResultPanel) },
        { UIPopPanelType.ShopExpPopPanel, typeof(ShopExpPopPanel) },
        { UIPopPanelType.RelationSubscribePopPanel, typeof(RelationSubscribePopPanel) },
        { UIPopPanelType.ShopUnlockPopPanel, typeof(ShopUnlockPopPanel) },
        { UIPopPanelType.MagicBoxPopUIPanel, typeof(MagicBoxPopUIPanel) },
        { UIPopPanelType.GetBBTPopPanel, typeof(GetBBTPopPanel) },
        { UIPopPanelType.ChestsUnlockPopPanel, typeof(ChestsUnlockPopPanel) },
        { UIPopPanelType.VIPUnlockPopPanel, typeof(VIPUnlockPopPanel) },
        { UIPopPanelType.ShopColorTipPanel, typeof(ShopColorTipPanel) },
        { UIPopPanelType.ModifyUserNamePopPanel, typeof(ModifyUserNamePopPanel) },
        { UIPopPanelType.ZhanDuiBattlePanel, typeof(ZhanDuiBattlePopPanel) },
    };

    /// <summary>
    /// The "Camera" child found in Awake; Load parents every panel and pop-up under it.
    /// </summary>
    public Transform Root;
    /// <summary>
    /// An empty child of Root, created in Awake, that holds the waiting overlay apart from the
    /// panels.
    /// </summary>
    public Transform Root2;
    public Camera SelfCamera;
    public UICamera SelfUICamera;

    /// <summary>
    /// ChangePanel compares against this, and ForceChangePanel closes the cached panel of this kind
    /// before switching.
    /// </summary>
    public UIPanelType CurUIPanel = UIPanelType.None;
    /// <summary>
    /// OpenPopPanel closes the previous pop-up before setting this, so at most one pop-up is open
    /// at a time.
    /// </summary>
    public UIPopPanelType CurUIPopPanel = UIPopPanelType.None;
    public UIPanelType BeforeInGamePanel = UIPanelType.None;
    public UIPopPanelType BeforePopInGamePanel = UIPopPanelType.None;

    /// <summary>
    /// Entries other than GameName are destroyed and removed when the player leaves them. Outside
    /// ReLogin, this holds at most the lobby and the current screen.
    /// </summary>
    public Dictionary<UIPanelType, BaseUIPanel> PanelDic = new Dictionary<UIPanelType, BaseUIPanel>();
    /// <summary>
    /// Closed pop-ups stay here and are reopened without reloading, until ReLogin destroys them.
    /// </summary>
    public Dictionary<UIPopPanelType, BaseUIPopPanel> PopPanelDic = new Dictionary<UIPopPanelType, BaseUIPopPanel>();

    /// <summary>
    /// Filled in the order of NoticeConfig.TextList by a LoadingNotice call with refresh false.
    /// </summary>
    public Queue<NoticeConfig> noticeQuene = new Queue<NoticeConfig>();
    /// <summary>
    /// Stays empty when the GameConfig entry is missing or blank, and an empty value turns notice
    /// loading off.
    /// </summary>
    public string NoticeUrl = string.Empty;

    /// <summary>
    /// waitingCount counts ShowHideWaiting(true) calls not yet matched by a false. The overlay
    /// object is created on first need and afterwards only shown or hidden.
    /// </summary>
    GameObject waitingGO;
    int waitingCount;

    void Awake()
    {
        instance = this;
        // Awake relies on a child named "Camera" that carries both a Camera and a UICamera.
        Root = transform.Find("Camera");
        SelfCamera = Root.GetComponent<Camera>();
        SelfUICamera = Root.GetComponent<UICamera>();
        // Root2 is placed at Root's origin with unit scale, so the overlay shares the panels'
        // coordinates.
        GameObject top = new GameObject("Root2");
        top.transform.parent = Root;
        top.transform.localPosition = Vector3.zero;
        top.transform.localScale = Vector3.one;
        Root2 = top.transform;
        // The URL is built as base + "/Notice_" + current language + ".xml"; for example, base B
        // and language L give "B/Notice_L.xml".
        GameConfig url = GameConfig.Get("NoticeUrl_ANDROID");
        if (url != null && !string.IsNullOrEmpty(url.Key))
        {
            NoticeUrl = url.Key + "/Notice_" + LanguageManager.currLanguage.ToString() + ".xml";
        }
    }

    void Start()
    {
        // Start runs after every Awake, so instance, Root and NoticeUrl are already set when the
        // first screen opens.
        NetworkUpdater.instance.OnLoginGameOk();
        ChangePanel(UIPanelType.GameName);
        if (NoticeUrl.Length > 0)
        {
            // The first load replaces noticeQuene because refresh is false. The notice pop opens
            // only if notices arrived and no other pop-up was opened while the download ran.
            StartCoroutine(LoadingNotice(false, () =>
            {
                if (noticeQuene.Count > 0 && CurUIPopPanel == UIPopPanelType.None)
                {
                    OpenPopPanel(UIPopPanelType.PopMenuNotice);
                }
            }));
        }
    }

    #region 面板切换
    /// <summary>
    /// Does nothing when type is already current; use ForceChangePanel to close and reopen the same
    /// screen.
    /// </summary>
    public void ChangePanel(UIPanelType type)
    {
        if (type == CurUIPanel)
        {
            return;
        }
        ForceChangePanel(type);
    }

    /// <summary>
    /// Closes the current screen and opens type, loading it on first use; passing None only closes.
    /// ReLogin passes the current type to reopen it.
    /// </summary>
    public void ForceChangePanel(UIPanelType type)
    {
        BaseUIPanel old;
        // At start CurUIPanel is None and has no entry, so nothing is closed.
        if (PanelDic.TryGetValue(CurUIPanel, out old) && old != null)
        {
            old.Close();
            // A closed screen starts afresh at its next opening, as the screens' code expects of a new one; the lobby,
            // whose callbacks the player's data keeps, stays for the session.
            if (CurUIPanel != UIPanelType.GameName)
            {
                Destroy(old.gameObject);
                PanelDic.Remove(CurUIPanel);
            }
        }
        Debug.Log("UICenter: " + CurUIPanel + " -> " + type);
        // CurUIPanel is set before the new screen loads. If loading fails below, it names a kind
        // with no cached panel, so the next switch has nothing to close.
        CurUIPanel = type;
        if (type == UIPanelType.None)
        {
            return;
        }
        BaseUIPanel panel;
        if (!PanelDic.TryGetValue(type, out panel) || panel == null)
        {
            Type cls;
            // A kind with no class in PanelTypes is logged and left unopened.
            if (!PanelTypes.TryGetValue(type, out cls))
            {
                Debug.LogError("UICenter: no class serves panel " + type);
                return;
            }
            // Load returns null when the prefab is missing, and the as-cast also gives null when
            // the added class is not a BaseUIPanel.
            panel = Load(type.ToString(), cls) as BaseUIPanel;
            if (panel == null)
            {
                return;
            }
            // curPanel tells the component which kind it serves before it is cached and opened.
            panel.curPanel = type;
            PanelDic[type] = panel;
        }
        panel.Open();
    }

    /// <summary>
    /// Closes the current pop-up, then opens type. With None, it hides the pop-ups instead and runs
    /// any pop-up whose opening was put off. Reopening the same type closes it and opens it again.
    /// </summary>
    public void OpenPopPanel(UIPopPanelType type)
    {
        BaseUIPopPanel old;
        // The old pop-up is only closed and stays in PopPanelDic for reuse.
        if (CurUIPopPanel != UIPopPanelType.None && PopPanelDic.TryGetValue(CurUIPopPanel, out old) && old != null)
        {
            old.Close();
        }
        CurUIPopPanel = type;
        if (type == UIPopPanelType.None)
        {
            // No pop-up: the temporary pop goes too, and the screen that a pop hid shows again.
            if (BasePanel.curTempPanel != null)
            {
                BasePanel.curTempPanel.Close();
            }
            BaseUIPanel cur;
            if (PanelDic.TryGetValue(CurUIPanel, out cur) && cur != null)
            {
                cur.gameObject.SetActive(true);
            }
            // The recursive call passes a kind other than None, so it takes the opening path and
            // recurses at most one level.
            UIPopPanelType delay = BaseUIPopPanel.TakeDelayOpen();
            if (delay != UIPopPanelType.None)
            {
                OpenPopPanel(delay);
            }
            return;
        }
        BaseUIPopPanel panel;
        if (!PopPanelDic.TryGetValue(type, out panel) || panel == null)
        {
            Type cls;
            if (!PopPanelTypes.TryGetValue(type, out cls))
            {
                Debug.LogError("UICenter: no class serves pop-up " + type);
                // Unlike full screens, a failed pop-up resets CurUIPopPanel to None, so checks
                // such as CheckNoOnlineTip see no pop-up open.
                CurUIPopPanel = UIPopPanelType.None;
                return;
            }
            panel = Load(type.ToString(), cls) as BaseUIPopPanel;
            if (panel == null)
            {
                CurUIPopPanel = UIPopPanelType.None;
                return;
            }
            panel.curPanel = type;
            PopPanelDic[type] = panel;
        }
        panel.Open();
    }

    /// <summary>
    /// Instantiates the prefab by name through ResManager and places it under Root at the origin
    /// with unit scale. It then runs the language filter over its labels and adds cls last, after
    /// parenting and filtering.
    /// </summary>
    Component Load(string prefab, Type cls)
    {
        GameObject go = ResManager.GetGameObj(prefab);
        if (go == null)
        {
            Debug.LogError("UICenter: prefab missing " + prefab);
            return null;
        }
        go.transform.parent = Root;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        LanguageManager.FilterUILable(go.transform);
        return go.AddComponent(cls);
    }

    // 换账号: the panels of the old account are dropped and the current one opens again for the new account. The
    // notices are the device's, not an account's: the notice pop that the start opened stays (a new device's first login).
    public void ReLogin()
    {
        // notice stays null unless the current pop-up is the notice pop and it is cached; in every
        // other case all pop-ups are closed first.
        BaseUIPopPanel notice = null;
        if (CurUIPopPanel != UIPopPanelType.PopMenuNotice || !PopPanelDic.TryGetValue(CurUIPopPanel, out notice))
        {
            OpenPopPanel(UIPopPanelType.None);
        }
        // Every cached pop-up except the kept notice is destroyed, and the cache is rebuilt with
        // at most that one entry.
        foreach (BaseUIPopPanel pop in PopPanelDic.Values)
        {
            if (pop != null && pop != notice)
            {
                Destroy(pop.gameObject);
            }
        }
        PopPanelDic.Clear();
        if (notice != null)
        {
            PopPanelDic[CurUIPopPanel] = notice;
        }
        // Every screen except the current one is destroyed.
        foreach (KeyValuePair<UIPanelType, BaseUIPanel> pair in PanelDic)
        {
            if (pair.Value != null && pair.Key != CurUIPanel)
            {
                Destroy(pair.Value.gameObject);
            }
        }
        BaseUIPanel cur;
        PanelDic.TryGetValue(CurUIPanel, out cur);
        PanelDic.Clear();
        if (cur != null)
        {
            PanelDic[CurUIPanel] = cur;
        }
        // ForceChangePanel closes the kept current screen. The lobby reopens as the same object,
        // while any other screen is destroyed there and loaded anew for the new account.
        ForceChangePanel(CurUIPanel);
    }

    /// <summary>
    /// True for the ready room, the player's and viewer's in-game screens, and the three Flash
    /// screens; false for the lobby and every other menu.
    /// </summary>
    public bool CheckInGame()
    {
        return CurUIPanel == UIPanelType.ReadyGame || CurUIPanel == UIPanelType.PlayerInGame || CurUIPanel == UIPanelType.ViewerInGame
            || CurUIPanel == UIPanelType.FlashDeath || CurUIPanel == UIPanelType.FlashCreateDeath || CurUIPanel == UIPanelType.FlashOver;
    }

    // 在线提示只在大厅且没有弹窗时弹出
    public bool CheckNoOnlineTip()
    {
        // True means the tip is held back; for example, the lobby with SettingPanel open gives
        // true.
        return CurUIPanel != UIPanelType.GameName || CurUIPopPanel != UIPopPanelType.None;
    }
    #endregion

    #region 等待
    /// <summary>
    /// Calls nest: two true calls followed by one false leave the count at 1 and the overlay shown.
    /// Extra false calls stop the count at 0 instead of making it negative.
    /// </summary>
    public void ShowHideWaiting(bool show)
    {
        waitingCount = Mathf.Max(0, waitingCount + (show ? 1 : -1));
        if (waitingCount > 0 && waitingGO == null)
        {
            // Created only the first time the count rises above zero; later calls just toggle the
            // same object.
            waitingGO = ResManager.GetGameObj("WaitNetPanel");
            waitingGO.transform.parent = Root2;
            waitingGO.transform.localScale = Vector3.one;
            waitingGO.AddComponent<WaitNetPanel>();
        }
        if (waitingGO != null)
        {
            waitingGO.SetActive(waitingCount > 0);
        }
    }

    /// <summary>
    /// Drops every pending wait at once and hides the overlay. The overlay object is kept for later
    /// use.
    /// </summary>
    public void ClearWaiting()
    {
        waitingCount = 0;
        if (waitingGO != null)
        {
            waitingGO.SetActive(false);
        }
    }
    #endregion

    #region 公告
    /// <summary>
    /// Downloads and parses the notice XML. On an error or an empty body it ends without calling
    /// finish. With refresh true, only NoticeConfig is updated and noticeQuene is kept as it was.
    /// </summary>
    public IEnumerator LoadingNotice(bool refresh, Action finish)
    {
        if (string.IsNullOrEmpty(NoticeUrl))
        {
            yield break;
        }
        // Appending the current tick count as a query makes each request URL unique, so a cached
        // copy of the file is not served.
        WWW www = new WWW(NoticeUrl + "?" + DateTime.Now.Ticks);
        yield return www;
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
        {
            Debug.LogWarning("UICenter: notice not loaded " + www.error);
            yield break;
        }
        NoticeConfig.Parse(www.text);
        if (!refresh)
        {
            noticeQuene.Clear();
            foreach (NoticeConfig config in NoticeConfig.TextList)
            {
                noticeQuene.Enqueue(config);
            }
        }
        if (finish != null)
        {
            finish();
        }
    }
    #endregion

    #region 文本检查
    /// <summary>
    /// null becomes empty. With removeBreak, CR and LF inside the string are also dropped; for
    /// example, " a\nb " gives "ab".
    /// </summary>
    public static string Trim(string str, bool removeBreak = false)
    {
        if (str == null)
        {
            return string.Empty;
        }
        str = str.Trim();
        if (removeBreak)
        {
            str = str.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        return str;
    }

    /// <summary>
    /// Removes every whitespace character anywhere in the string; for example, " a b\tc " gives
    /// "abc", and null gives empty.
    /// </summary>
    public static string TrimAll(string str)
    {
        if (str == null)
        {
            return string.Empty;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char c in str)
        {
            if (!char.IsWhiteSpace(c))
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    // 中文等非ASCII字符算两个
    public static int GetStringCharLength(string str)
    {
        // For example, two ASCII letters and one non-ASCII character give 1 + 1 + 2 = 4; null
        // gives 0.
        int len = 0;
        if (str != null)
        {
            foreach (char c in str)
            {
                len += c < 128 ? 1 : 2;
            }
        }
        return len;
    }

    public static bool CheckInputPlayerName(string name)
    {
        // The checks run in order and show the message of the first failure: empty, over 14 units
        // (seven non-ASCII characters fill it, and eight give 16), unsafe text per unsafeconfig,
        // then filter words or spaces per QQMath.
        int len = GetStringCharLength(name);
        if (len == 0)
        {
            PopMessageUIItem.Show(1878);
            return false;
        }
        if (len > 14)
        {
            PopMessageUIItem.Show(294);
            return false;
        }
        if (!unsafeconfig.CheckTextSafe(name))
        {
            PopMessageUIItem.Show(246);
            return false;
        }
        if (QQMath.isHaveFilterWordAndSpace(name))
        {
            PopMessageUIItem.Show(1874);
            return false;
        }
        return true;
    }

    public static bool CheckName(ref string name, bool canEmpty, bool trim)
    {
        // With trim, name is rewritten through Trim with line breaks removed, and the caller sees
        // the trimmed value through ref.
        if (trim)
        {
            name = Trim(name, true);
        }
        // An empty name passes only when canEmpty is set; otherwise CheckInputPlayerName reports
        // it as empty.
        if (name.Length == 0 && canEmpty)
        {
            return true;
        }
        return CheckInputPlayerName(name);
    }

    public static bool CheckNormalString(ref string text, string defaultText)
    {
        // Text that is empty, or equal to defaultText after trimming, fails without a message and
        // comes back to the caller as empty. Only unsafe text shows a message.
        text = Trim(text);
        if (text == defaultText)
        {
            text = string.Empty;
        }
        if (text.Length == 0)
        {
            return false;
        }
        if (!unsafeconfig.CheckTextSafe(text))
        {
            PopMessageUIItem.Show(246);
            return false;
        }
        return true;
    }

    // 密码6-16位字母数字，不能与账号相同
    public static bool CheckPassword(string account, string password)
    {
        // One message covers every failure: null or empty, shorter than 6 or longer than 16
        // characters, containing a filter word, or equal to account.
        if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 16
            || QQMath.isHaveFilterWord(password) || password == account)
        {
            PopMessageUIItem.Show(271);
            return false;
        }
        return true;
    }
    #endregion

    #region 显示工具
    // 资源包里的材质重新找一次shader
    public static void ResetShader(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // Inactive children are included. Each shared material gets its shader looked up again by
        // name, which changes that material for every object using it.
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.sharedMaterials)
            {
                if (m != null && m.shader != null)
                {
                    m.shader = Shader.Find(m.shader.name);
                }
            }
        }
    }

    public static void ChangeLayer(GameObject go, int layer)
    {
        // Sets the layer on go and all of its descendants, inactive ones included.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }
    }

    // 特效排在所在UIPanel之上
    public static void AddRenderQueue(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // The RenderQueue component, added only if missing, gets the sortingOrder of the nearest
        // UIPanel on go or its parents plus one; for example, 3 gives 4. It gets 1 when no UIPanel
        // is found.
        UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
        NGUITools.AddMissingComponent<RenderQueue>(go).renderQueue = panel != null ? panel.sortingOrder + 1 : 1;
    }

    public static void ResetTween(UITweener[] tweens)
    {
        foreach (UITweener t in tweens)
        {
            // Each tweener restarts from its beginning and plays toward its end.
            t.ResetToBeginning();
            t.PlayForward();
        }
    }

    // 闪电战生命: 前count个心亮起，数字为count，增减时播放对应特效
    public static void RefreshHeartCount(List<UISprite> hearts, UILabel label, int count, bool inGame = false, int lastCount = 0, GameObject addFx = null, GameObject minFx = null)
    {
        // Heart i shows when i < count, so a count of 3 with five hearts lights hearts 0 to 2; a
        // count above the list length lights them all.
        for (int i = 0; i < hearts.Count; i++)
        {
            hearts[i].gameObject.SetActive(i < count);
        }
        if (label != null)
        {
            // In game a count of 3 reads "x3", elsewhere "3".
            label.text = inGame ? "x" + count : count.ToString();
        }
        if (addFx != null)
        {
            // Each effect is turned off first, so one already shown goes through disable and
            // enable again. addFx turns on only when the count rose from a nonzero lastCount (2 to
            // 3 shows it, 0 to 3 does not); minFx turns on whenever the count fell.
            addFx.SetActive(false);
            addFx.SetActive(count > lastCount && lastCount > 0);
        }
        if (minFx != null)
        {
            minFx.SetActive(false);
            minFx.SetActive(count < lastCount);
        }
    }
    #endregion
}
