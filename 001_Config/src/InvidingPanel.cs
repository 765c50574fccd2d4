/*
 * A popup lets the player pick other players from up to four tabbed lists and send them team or
 * room invitations. Show builds the panel once from a resource and opens it, and Awake wires its
 * buttons, labels and toggles by index from a UIReference object list. Open lays out the visible
 * tab titles and replays the click on the tab held in the static mState, so the chosen tab
 * outlives the panel. Each tab click clears the selection and either redraws its cached list or
 * requests a new one, and the data goes into the matching RefreshPanel method, which fills a
 * shared pool of rows. Checked rows collect their IDs in InvidingIDList through OnCheck, and
 * ToInvide picks the request kind from isCreateRoom, isInvided and the current tab, then closes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;
using usercmd;

public class InvidingPanel : BaseUIPopPanel
{
    /// <summary>
    /// Init builds a new panel only when this compares equal to null, which in Unity also holds
    /// once the previous panel's object has been destroyed by Close. The RefreshPanel methods
    /// return early in that case.
    /// </summary>
    public static InvidingPanel instance;

    public Transform ScrollTF;
    public UIScrollView ScorllView;

    /// <summary>
    /// Template row from the prefab; it is also ItemList[0], and clones of its SelfGO become every
    /// further row.
    /// </summary>
    public InvidingItem Item;

    public UILabel NoFirendsLable;//没有可邀请好友
    public TweenAlpha NoFirendsTween;

    /// <summary>
    /// Nearby users last drawn for tab 3; null until RefreshPanel3 receives data, and reset to null
    /// by Close.
    /// </summary>
    public UsersNearby curlist3;
    /// <summary>
    /// Member list last drawn for tab 4; null means Title4Click must fetch it again.
    /// </summary>
    private RetPreTeamMemList curlist4;

    public UIToggle CheckAllToggle;

    public UILabel Title1;
    public UILabel Title2;
    public UILabel Title3;
    public UILabel Title4;

    public UILabel Form1;
    public UILabel Form2;
    public UILabel Form3;

    public GameObject MengxinTip;

    /// <summary>
    /// Static, so callers set it before Show. True selects invitation request codes in ToInvide,
    /// false selects application codes and also hides tab 2. Close resets it to true.
    /// </summary>
    public static bool isInvided = true;

    /// <summary>
    /// Static: when true, tabs 4 and 2 are hidden and ToInvide sends a room invite whatever the tab
    /// is. Close resets it to false.
    /// </summary>
    public static bool isCreateRoom = false;

    public UIWidget Container;

    /// <summary>
    /// Pool of row components shared by all four tabs; it only grows, and each refresh hides every
    /// row and then activates the first N for the new data.
    /// </summary>
    public List<InvidingItem> ItemList = new List<InvidingItem>();
    /// <summary>
    /// IDs of the currently checked players; OnCheck keeps them unique, and every tab switch clears
    /// the list.
    /// </summary>
    public List<ulong> InvidingIDList = new List<ulong>();

    /// <summary>
    /// Selected tab, 1 to 4. It is static, so reopening the panel returns to the last tab, and it
    /// is written through State so the titles redraw.
    /// </summary>
    private static int mState = 1;
    /// <summary>
    /// The four title strings are looked up once, when the component is created.
    /// </summary>
    private string Title1Str = LanguageManager.GetLanguage(710);
    private string Title2Str= LanguageManager.GetLanguage(1935);
    private string Title3Str= LanguageManager.GetLanguage(1956);
    private string Title4Str= LanguageManager.GetLanguage("4328");

    /// <summary>
    /// Visible titles in display order (1, 4, 3, 2), rebuilt by TitleInit for the left-to-right
    /// layout.
    /// </summary>
    private List<UILabel> titlelist = new List<UILabel>();

    #region 外部调用
    /// <summary>
    /// Loads the panel object, parents it under the UI root at zero position and unit scale,
    /// attaches this component, then localizes its labels.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("InvidingPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<InvidingPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    /// <summary>
    /// Open uses instance, so Init must run first.
    /// </summary>
    public static void Show()
    {
        Init();

        instance.Open();
    }

    #endregion
    public override void Awake()
    {
        base.Awake();

        // The ObjectList indices map to prefab parts: 0 send, 1 and 5 close, 2/8/10/15 the four
        // titles, 3 the scroll view, 4 the row template, 6 the empty-list label, 7 check-all, 9
        // the tip icon, 12 to 14 the column headers. Reordering the prefab list breaks this
        // wiring.
        var r = GetComponent<UIReference>();

        r.ObjectList[0].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Send;
        r.ObjectList[1].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Close;
        r.ObjectList[5].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Close;

        ScrollTF = r.ObjectList[3].transform;
        ScorllView = ScrollTF.GetComponent<UIScrollView>();
        Item = r.ObjectList[4].AddComponent<InvidingItem>();
        // Turning the template on and then off leaves it inactive until a refresh activates it as
        // row 0.
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        Item.OnCheck = OnCheck;
        ItemList.Add(Item);

        InvidingButton.SelfPanel = this;

        NoFirendsLable = r.ObjectList[6].GetComponent<UILabel>();
        // The empty-list label starts invisible with its fade tween off; delayshowNofirends later
        // restarts the tween to fade it in.
        NoFirendsLable.alpha = 0;
        NoFirendsTween = r.ObjectList[6].GetComponent<TweenAlpha>();
        NoFirendsTween.enabled = false;

        // A BoxCollider is added to the Back2 child when it is missing, and when the child has a
        // UISprite the collider is kept resized to that sprite.
        if(transform.FindChild("Back2")!=null)
        {
            var collTF = transform.FindChild("Back2");
            if (collTF.GetComponent<BoxCollider>() == null)
                collTF.gameObject.AddComponent<BoxCollider>();

            if(collTF.GetComponent<UISprite>()!=null)
            {
                collTF.GetComponent<UISprite>().autoResizeBoxCollider = true;
                collTF.GetComponent<UISprite>().ResizeCollider();
            }
        }

        CheckAllToggle = r.ObjectList[7].GetComponent<UIToggle>();
        // CheckAll runs on every change of the toggle, including when a tab click sets its value
        // to false.
        CheckAllToggle.onChange.Add(new EventDelegate(CheckAll));

        Title1 = r.ObjectList[2].GetComponent<UILabel>();
        Title2 = r.ObjectList[8].GetComponent<UILabel>();
        Title3 = r.ObjectList[10].GetComponent<UILabel>();
        Title4 = r.ObjectList[15].GetComponent<UILabel>();

        r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = Title1Click;
        r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = Title2Click;
        r.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = Title3Click;
        r.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = Title4Click;

        MengxinTip = r.ObjectList[9];
        Form1 = r.ObjectList[12].GetComponent<UILabel>();
        Form2 = r.ObjectList[13].GetComponent<UILabel>();
        Form3 = r.ObjectList[14].GetComponent<UILabel>();

        // The tip icon opens the same help text that Title2Click shows when the tab 2 list is
        // empty.
        MengxinTip.AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                HowTipsItem.Show(LanguageManager.GetLanguage(1937), LanguageManager.GetLanguage(1945));
            };
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// After the titles are laid out, the current tab's click is replayed with a null object. That
    /// skips the guard that ignores clicks on the already selected tab, so the list loads every
    /// time the panel opens.
    /// </summary>
    public override void Open()
    {
        base.Open();
        curTempPanel = this;

        TitleInit();
        switch (State)
        {
            case 1:
                {
                    Title1Click(null);
                }
                break;
            case 2:
                {
                    Title2Click(null);
                }
                break;
            case 3:
                {
                    Title3Click(null);
                }
                break;
            case 4:
                {
                    Title4Click(null);
                }
                break;
        }
    }

    //初始化标题
    private void TitleInit()
    {
        titlelist.Clear();
        titlelist.Add(Title1);

        // Tab 4 is hidden while creating a room. A stored state of 4 then falls back to tab 1.
        Title4.gameObject.SetActive(isCreateRoom == false);

        // activeInHierarchy also depends on the parents being active, so a hidden parent drops the
        // title from the layout too.
        if (Title4.gameObject.activeInHierarchy)
        {
            titlelist.Add(Title4);
        }
        else
        {
            if (mState == 4)
            {
                mState = 1;
            }
        }
        // Tab 3 shows only when the ShowNearly config entry exists and its Key is "1"; otherwise a
        // stored state of 3 falls back to 1.
        Title3.gameObject.SetActive(ConfigObj.GameConfig.Get("ShowNearly") != null && ConfigObj.GameConfig.Get("ShowNearly").Key.Equals("1"));
        if (Title3.gameObject.activeInHierarchy)
        {
            titlelist.Add(Title3);
        }
        else//没找到指定页面 切到第一页
        {
            if (mState == 3)
            {
                mState = 1;
            }
        }

        //创建房间 邀请新手时关掉 外部没有设定isinvided 就不会开启
        //不是在邀请界面时 关掉
        Title2.gameObject.SetActive(!isCreateRoom && isInvided == true && ConfigObj.GameConfig.Get("MengXinOpen") != null && ConfigObj.GameConfig.Get("MengXinOpen").Key.Equals("1"));
        // Tab 2 also needs the MengXinOpen config entry to be "1"; the tip icon below follows its
        // visibility.
        if (Title2.gameObject.activeInHierarchy)
        {
            titlelist.Add(Title2);
        }
        else//没找到指定页面 切到第一页
        {
            if (mState == 2)
            {
                mState = 1;
            }
        }
        //新手！
        MengxinTip.SetActive(Title2.gameObject.activeInHierarchy);

        // Each title after the first is placed the previous title's width plus 33 to the right of
        // it. For example, a title at x 0 with width 80 puts the next one at x 113. Each collider
        // is fitted to its label, with its height forced to 60.
        for (int i = 0; i < titlelist.Count; i++)
        {
            if (i > 0)
            {
                titlelist[i].transform.localPosition = titlelist[i - 1].transform.localPosition + Vector3.right * (titlelist[i - 1].width + 33);
            }
            titlelist[i].ResizeCollider();
            var size = titlelist[i].GetComponent<BoxCollider>().size;
            size.y = 60f;
            titlelist[i].GetComponent<BoxCollider>().size = size;
        }
    }

    //标题状态
    private void TitleState()
    {
        // The selected title is wrapped in NGUI [u] markup; the others show plain text.
        Title1.text = State == 1 ? string.Format("[u]{0}[-]", Title1Str) : Title1Str;
        Title2.text = State == 2 ? string.Format("[u]{0}[-]", Title2Str) : Title2Str;
        Title3.text = State == 3 ? string.Format("[u]{0}[-]", Title3Str) : Title3Str;
        Title4.text = State == 4 ? string.Format("[u]{0}[-]", Title4Str) : Title4Str;
        // Tab 2 has two column headers, so Form3 is disabled and Form2 moves to x 243; the other
        // tabs show three headers with Form2 at x 85.
        switch (State)
        {
            case 1:
                {
                    Form1.text = LanguageManager.GetLanguage(120);
                    Form2.text = LanguageManager.GetLanguage(175);
                    Form3.text = LanguageManager.GetLanguage(4161);
                    Form3.enabled = true;
                    Form2.transform.localPosition = new Vector3(85f, 224f);
                }
                break;
            case 2:
                {
                    Form1.text = LanguageManager.GetLanguage(120);
                    Form2.text = LanguageManager.GetLanguage(4162);
                    Form3.enabled = false;
                    Form2.transform.localPosition = new Vector3(243f, 224f);
                }
                break;
            case 3:
                {
                    Form1.text = LanguageManager.GetLanguage(120);
                    Form2.text = LanguageManager.GetLanguage(175);
                    Form3.text = LanguageManager.GetLanguage(4160);
                    Form3.enabled = true;
                    Form2.transform.localPosition = new Vector3(85f, 224f);
                }
                break;
            case 4:
                {
                    Form1.text = LanguageManager.GetLanguage(120);
                    Form2.text = LanguageManager.GetLanguage(175);
                    Form3.text = LanguageManager.GetLanguage(4161);
                    Form3.enabled = true;
                    Form2.transform.localPosition = new Vector3(85f, 224f);
                }
                break;
        }
    }

    /// <summary>
    /// Waits until the end of the frame, then fades in the empty-list label when at least one of
    /// the four cached lists is empty or null. A refresh that brings rows cancels it through
    /// StopAllCoroutines.
    /// </summary>
    private IEnumerator delayshowNofirends()
    {
        yield return new WaitForEndOfFrame();
        if (curlist1.Count < 1 || (curlist2.Count < 1) || (curlist3 == null || curlist3.Users.Count == 0)
            || (curlist4==null||curlist4.TeamMems.Count==0))
        {
            NoFirendsTween.ResetToBeginning();
            NoFirendsTween.PlayForward();
        }
    }


    /// <summary>
    /// Online friends last drawn for tab 1; RefreshPanel1 keeps the caller's list itself, after
    /// sorting it in place.
    /// </summary>
    List<RetOnlineFriendList.FriendData> curlist1 = new List<RetOnlineFriendList.FriendData>();

    #region 刷新数据
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="list">列表数据</param>
    public void RefreshPanel1(List<RetOnlineFriendList.FriendData> list, bool isnet = true)
    {
        if (instance == null)
            return;

        ScorllView.ResetPosition();

        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].SelfGO.SetActive(false);
        }
        // Sorts in place, descending by State, with State 1 counted as 100 so those players come
        // first. For example, states 0, 1, 3 end up as 1, 3, 0.
        list.Sort((data1, data2) =>
            {
                var pri1 = data1.State;
                if (pri1 == 1)
                {
                    pri1 = 100;
                }
                var pri2 = data2.State;
                if (pri2 == 1)
                {
                    pri2 = 100;
                }
                return pri2.CompareTo(pri1);
            });

        for (int i = 0; i < list.Count; i++)
        {
            // A new row is parented to the scroll content at y = -60 * i, so row 3 sits at -180.
            if (i >= ItemList.Count)
            {
                GameObject go = (Instantiate(Item.SelfGO) as GameObject);
                InvidingItem command = go.GetComponent<InvidingItem>();
                command.SelfTF.parent = ScrollTF;
                command.SelfTF.localPosition = Vector3.up * (-60 * i);
                command.SelfTF.localScale = Vector3.one;
                command.OnCheck = OnCheck;

                ItemList.Add(command);
            }
            ItemList[i].SelfGO.SetActive(true);

            ItemList[i].SetInfo(i, list[i]);
        }
        curlist1 = list;

        // A non-empty list hides the empty message, cancels a pending fade and shows check-all; an
        // empty network result schedules the fade.
        if (curlist1.Count > 0)
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
            StopAllCoroutines();

            CheckAllToggle.gameObject.SetActive(true);
        }
        else
        {
            if (isnet)
                StartCoroutine(delayshowNofirends());
        }
    }
    #endregion
    List<RetNewbieList.NewbieData> curlist2 = new List<RetNewbieList.NewbieData>();

    #region 刷新数据
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="list">列表数据</param>
    public void RefreshPanel2(List<RetNewbieList.NewbieData> list, bool isnet = true)
    {
        if (instance == null)
            return;

        ScorllView.ResetPosition();

        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].SelfGO.SetActive(false);
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i >= ItemList.Count)
            {
                GameObject go = (Instantiate(Item.SelfGO) as GameObject);
                InvidingItem command = go.GetComponent<InvidingItem>();
                command.SelfTF.parent = ScrollTF;
                command.SelfTF.localPosition = Vector3.up * (-60 * i);
                command.SelfTF.localScale = Vector3.one;
                command.OnCheck = OnCheck;

                ItemList.Add(command);
            }
            ItemList[i].SelfGO.SetActive(true);

            ItemList[i].SetInfo(i, list[i]);
        }
        curlist2 = list;

        if (curlist2.Count > 0)
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
            StopAllCoroutines();

            CheckAllToggle.gameObject.SetActive(true);
        }
        else
        {
            if (isnet)
                StartCoroutine(delayshowNofirends());
        }
    }
    #endregion

    #region 刷新数据
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="list">列表数据</param>
    public void RefreshPanel3(UsersNearby list, bool isnet = true)
    {
        if (instance == null)
            return;

        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].SelfGO.SetActive(false);
        }
        curlist3 = list;

        if (curlist3 != null)
        {
            for (int i = 0; i < curlist3.Users.Count; i++)
            {
                var user = curlist3.Users[i];
                if (i >= ItemList.Count)
                {
                    GameObject go = (Instantiate(Item.SelfGO) as GameObject);
                    InvidingItem command = go.GetComponent<InvidingItem>();
                    command.SelfTF.parent = ScrollTF;
                    command.SelfTF.localPosition = Vector3.up * (-60 * i);
                    command.SelfTF.localScale = Vector3.one;
                    command.OnCheck = OnCheck;

                    ItemList.Add(command);
                }
                ItemList[i].SelfGO.SetActive(true);

                ItemList[i].SetInfo(i, user, curlist3.MyLati, curlist3.MyLongi);
            }
        }

        if (curlist3 != null && curlist3.Users.Count > 0)
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
            StopAllCoroutines();

            CheckAllToggle.gameObject.SetActive(true);
        }
        else
        {
            if (isnet)
                StartCoroutine(delayshowNofirends());
        }
        ScorllView.ResetPosition();
    }
    #endregion

    #region 刷新数据
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="list">列表数据</param>
    public void RefreshPanel4(RetPreTeamMemList list, bool isnet = true)
    {
        if (instance == null)
            return;

        ScorllView.ResetPosition();

        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].SelfGO.SetActive(false);
        }
        var j = 0;
        if (list != null)
        {
            foreach (var data in list.TeamMems)
            {
                if (j >= ItemList.Count)
                {
                    GameObject go = (Instantiate(Item.SelfGO) as GameObject);
                    InvidingItem command = go.GetComponent<InvidingItem>();
                    command.SelfTF.parent = ScrollTF;
                    command.SelfTF.localPosition = Vector3.up * (-60 * j);
                    command.SelfTF.localScale = Vector3.one;
                    command.OnCheck = OnCheck;

                    ItemList.Add(command);
                }
                ItemList[j].SelfGO.SetActive(true);

                ItemList[j].SetInfo(j, data);
                j++;
            }
        }
        curlist4 = list;

        if (curlist4 != null&&(curlist4.TeamMems.Count>0))
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
            StopAllCoroutines();

            CheckAllToggle.gameObject.SetActive(true);
        }
        else
        {
            if (isnet)
                StartCoroutine(delayshowNofirends());
        }
    }
    #endregion


    #region 单个复选操作
    /// <summary>
    /// Row callback, also called by CheckAll: adds the row's PlayerID when checked and removes it
    /// when unchecked, so the list never holds duplicates.
    /// </summary>
    public void OnCheck(InvidingItem item)
    {
        if (item.Check.value)
        {
            if (!InvidingIDList.Contains(item.PlayerID))
            {
                InvidingIDList.Add(item.PlayerID);
            }
        }
        else
        {
            if (InvidingIDList.Contains(item.PlayerID))
            {
                InvidingIDList.Remove(item.PlayerID);
            }
        }
    }

    /// <summary>
    /// Copies the toggle's value to every active row and syncs the ID list. Pooled rows hidden from
    /// a longer earlier list are skipped, so they never add stale IDs.
    /// </summary>
    public void CheckAll()
    {
        foreach (InvidingItem info in ItemList)
        {
            if (info.gameObject.activeInHierarchy)
            {
                if (CheckAllToggle.value)
                {
                    info.Check.value = true;
                }
                else
                {
                    info.Check.value = false;
                }

                OnCheck(info);
            }
        }
    }
    #endregion

    #region 关闭
    /// <summary>
    /// Clears the cached lists so the next panel fetches again, and resets both static flags before
    /// destroying the object; mState is kept.
    /// </summary>
    public override void Close()
    {
        base.Close();
        curlist1.Clear();
        curlist2.Clear();
        curlist3 = null;
        curlist4 = null;
        isCreateRoom = false;
        isInvided = true;
        Destroy(gameObject);
    }

    #endregion

    #region 邀请
    public void ToClose()
    {
        Close();
    }

    /// <summary>
    /// Request kinds: when inviting, tab 1 or 4 sends 0, tab 2 sends 2 and tab 3 sends 3. When
    /// applying, tab 1 or 4 sends 1 and tab 3 sends 4; tab 2 cannot be active then because
    /// TitleInit hides it. In room mode every checked ID goes to the room request. With nothing
    /// checked, a prompt appears and the panel stays open.
    /// </summary>
    public void ToInvide()
    {
        if (InvidingIDList.Count > 0)
        {
            if (isCreateRoom == false)//队伍
            {
                if (isInvided) //邀请
                {
                    if (State == 1 || State == 4)//队伍
                    {
                        NetworkUpdater.instance.ReqTeamInvite(InvidingIDList, 0);
                    }
                    else if (State == 2)//新手
                    {
                        NetworkUpdater.instance.ReqTeamInvite(InvidingIDList, 2);
                    }
                    else if (State == 3)//附近
                    {
                        NetworkUpdater.instance.ReqTeamInvite(InvidingIDList,3);
                    }
                }
                else //申请
                {
                    if (State == 1 || State == 4)//队伍
                    {
                        NetworkUpdater.instance.ReqTeamInvite(InvidingIDList, 1);
                    }
                    else if (State == 3)//附近
                    {
                        NetworkUpdater.instance.ReqTeamInvite(InvidingIDList, 4);
                    }
                }
            }
            else //房间 
            {
                NetworkUpdater.instance.ToReqRoomInvite(InvidingIDList);
            }
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4154), PopMessageUIItem.PopType.Success);
            ToClose();
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1929), PopMessageUIItem.PopType.Success);
        }
    }
    #endregion

    #region titles状态

    /// <summary>
    /// 切换不同社交标签
    /// </summary>
    private int State
    {
        get
        {
            return mState;
        }
        set
        {
            mState = value;
            TitleState();
        }
    }

    /// <summary>
    /// go is null when Open replays the tab, so only real clicks on the already selected tab are
    /// ignored. Setting the toggle to false also unchecks visible rows through CheckAll. A cached
    /// list is redrawn; otherwise the rows are cleared quietly and the online friend list is
    /// requested.
    /// </summary>
    private void Title1Click(GameObject go)
    {
        if (State == 1&&go!=null)
            return;
        State = 1;
        InvidingIDList.Clear();
        CheckAllToggle.gameObject.SetActive(false);
        CheckAllToggle.value = false;

        if (curlist1.Count > 0)
        {
            RefreshPanel1(curlist1);
        }
        else
        {
            NoFirendsLable.alpha = 0;
            NoFirendsLable.text = LanguageManager.GetLanguage(732);
            NoFirendsTween.enabled = false;
            StopAllCoroutines();
            RefreshPanel1(curlist1, false);
            NetworkUpdater.instance.ReqOnlineFriendList();
        }
    }

    private void Title2Click(GameObject go)
    {
        if (State == 2 && go != null)
            return;
        // The tab opens only when the player's MaxLevel reaches the MengXinYaoQingLevel config
        // value; otherwise a message names the level from LevelConfig.
        if (UINetData.Instance.SelfPlayerDetailInfo != null && ConfigObj.GameConfig.Get("MengXinYaoQingLevel") != null && UINetData.Instance.SelfPlayerDetailInfo.MaxLevel >= int.Parse(ConfigObj.GameConfig.Get("MengXinYaoQingLevel").Key))
        {
            State = 2;
            InvidingIDList.Clear();
            CheckAllToggle.gameObject.SetActive(false);
            CheckAllToggle.value = false;

            if (curlist2.Count > 0)
            {
                RefreshPanel2(curlist2);
            }
            else
            {
                // With no cached list, the help text is shown, the rows are cleared quietly and
                // the list is requested.
                HowTipsItem.Show(LanguageManager.GetLanguage(1937), LanguageManager.GetLanguage(1945), true);

                NoFirendsLable.alpha = 0;
                NoFirendsLable.text = LanguageManager.GetLanguage(1936);
                NoFirendsTween.enabled = false;
                StopAllCoroutines();
                RefreshPanel2(curlist2, false);
                NetworkUpdater.instance.ReqOnlineNewbieList();

            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1943", LanguageManager.GetLanguage(ConfigObj.LevelConfig.GetNameByID(int.Parse(ConfigObj.GameConfig.Get("MengXinYaoQingLevel").Key)))), PopMessageUIItem.PopType.Success);
        }
    }

    private void Title3Click(GameObject go)
    {
        if (State == 3 && go != null)
            return;
        // Tab 3 never reuses its cache: every visit clears the rows and asks for nearby users
        // again. The callback draws the reply only while tab 3 is still selected, so a late reply
        // cannot overwrite another tab.
        Action Title3Func = () =>
            {
                State = 3;
                InvidingIDList.Clear();
                CheckAllToggle.gameObject.SetActive(false);
                CheckAllToggle.value = false;
                NoFirendsLable.alpha = 0;
                NoFirendsLable.text = LanguageManager.GetLanguage(1955);
                NoFirendsTween.enabled = false;
                StopAllCoroutines();
               
                    RefreshPanel3(null, false);
                    NetworkUpdater.instance.GetUsersNearby((list, err) =>
                    {
                        if (State == 3)
                            RefreshPanel3(list);
                    }, 0, 20);
                    //从服务器端取得地理位置
                    NetworkUpdater.instance.GetGPS();
               
            };
        // When isShowPos is false, a confirmation box appears first. Confirming marks the local
        // detail info as showing position, opens the tab and sends the "pos" setting; a RetCode of
        // 0 triggers a reload of the player's own detail info.
        if (NetworkUpdater.instance.isShowPos())
        {
            Title3Func();
        }
        else
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(1995), () =>
            {
                if (UINetData.Instance.SelfPlayerDetailInfo != null)
                {
                    UINetData.Instance.SelfPlayerDetailInfo.ShowPos = true;
                }
                Title3Func();
                Action<RetErrorMsg> callback = (err) =>
                    {
                        if (err.RetCode == 0)//成功后重新读取玩家自己的pos lev等资料
                        {
                            NetworkUpdater.instance.HttpReqDetailInfoSelf((msg, selferr) =>
                            {
                                if (selferr != null || msg == null)
                                {
                                    return;
                                }
                                UINetData.Instance.SelfPlayerDetailInfo = msg;
                            });
                        }
                    };
                NetworkUpdater.instance.HttpFillInfo(callback, "pos", 1);
            }, null, false, LanguageManager.GetLanguage(729));
        }
    }
    /// <summary>
    /// Like Title1Click, but the member list arrives through a callback that is ignored when it is
    /// null or when another tab is selected by then.
    /// </summary>
    private void Title4Click(GameObject go)
    {
        if (State == 4 && go != null)
            return;
        State = 4;
        InvidingIDList.Clear();
        CheckAllToggle.gameObject.SetActive(false);
        CheckAllToggle.value = false;

        if (curlist4 != null&&curlist4.TeamMems.Count>0)
        {
            RefreshPanel4(curlist4);
        }
        else
        {
            NoFirendsLable.alpha = 0;
            NoFirendsLable.text = LanguageManager.GetLanguage(1955);
            NoFirendsTween.enabled = false;
            StopAllCoroutines();

            RefreshPanel4(curlist4, false);
            NetworkUpdater.instance.GetPreTeamMemList((list, err) =>
            {
                if (list != null && State == 4)
                {
                    RefreshPanel4(list);
                }
            });
        }
    }
    #endregion
}
