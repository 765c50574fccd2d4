/*
 * Shows a game room's roster and settings from a server snapshot, and lets the local player edit
 * them or leave. The static OnRetRoomTeamList stores the snapshot in curRoomData, then opens the
 * panel or redraws it. Awake connects the UIReference slots and builds row pools (50 free rows, 10
 * team rows, 5 team-member rows), creating part of the free pool later through Loom. Server event
 * handlers (OnIntoRoom, OnExitRoom, OnChangeTeam, OnChangeTeamName, OnPlayerChangeName,
 * OnSetRoomInfo, OnRetSetTMemPriv) change curRoomData in place and then redraw. The settings page
 * keeps teamNum, teamberNum and password locally until SettingSave sends them through
 * ToSetRoomInfo.
 */
#pragma warning disable 618
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 创建战队面板。
/// </summary>
public class CreateRoomPopUI : BaseUIPopPanel
{
    #region UIReference

    /// <summary>
    /// 输入框 房间名。
    /// </summary>
    private UIInput RNameInput;
    /// <summary>
    /// 输入框 显示 房间名。
    /// </summary>
    private UILabel RNameLable;
    /// <summary>
    /// 显示 房间人数。
    /// </summary>
    private UILabel RPlayerCountLable;
    /// <summary>
    /// 显示 游戏时限。
    /// </summary>
    private UILabel TimeLable;
    /// <summary>
    /// 显示 游戏模式。
    /// </summary>
    private UILabel GameTypeLable;
    /// <summary>
    /// 自由队 root。
    /// </summary>
    private GameObject FreeRoot;
    /// <summary>
    /// 自由队 ScrollView。
    /// </summary>
    private UIScrollView FreeScroll;
    /// <summary>
    /// 组队队 root。
    /// </summary>
    private GameObject TeamRoot;
    /// <summary>
    /// 组队队 左边ScrollView。
    /// </summary>
    private UIScrollView TeamScrollLeft;
    /// <summary>
    /// 组队队 右边ScrollView。
    /// </summary>
    private GameObject TeamScrollRight;
    /// <summary>
    /// 邀请按钮。
    /// </summary>
    private GameObject InviteBtn;
    /// <summary>
    /// 组队队 输入框 队名。
    /// </summary>
    private UIInput TeamNameInput;
    /// <summary>
    /// 开始按钮 背景图 bg_yuanlv、bg_yuanlvg。
    /// </summary>
    private UISprite StartSprite;
    /// <summary>
    /// 组队队 空白区域 按钮块。
    /// </summary>
    private GameObject TeamEmpty;
    /// <summary>
    /// 设置界面 Btn Lable。静态显示
    /// </summary>
    private UILabel SettingLabel;
    /// <summary>
    /// 设置界面 Page。
    /// </summary>
    private GameObject SettingPage;
    /// <summary>
    /// 按钮之类 的按钮。
    /// </summary>
    private GameObject ItemTipsBtn;
    /// <summary>
    /// 按钮之类 的父节点。
    /// </summary>
    private Transform ItemRoot;
    /// <summary>
    /// 显示 邀请 还是 取消 邀请 的 文字。
    /// </summary>
    private UILabel SettingInviteLabel;
    /// <summary>
    /// Two-entry popup whose items carry data 1 and 2 (see the end of Awake). When the leader
    /// changes it, ToReqRandomUserNum sends that number.
    /// </summary>
    private UIPopupList RandomTypePop;

    #endregion

    #region Data

    /// <summary>
    /// Set only in OnRetRoomTeamList, from curRoomData.Model. Refresh, ResetPosition and
    /// GetUserDataByID branch on it. OnSetRoomInfo updates Model without touching this field.
    /// </summary>
    public static RoomType curRoomType;

    /// <summary>
    /// Row pools. Element 0 of each list is the scene template that Awake clones. This one grows to
    /// 50 rows, but only 6 exist right after Awake and the other 44 are added by queued Loom
    /// actions.
    /// </summary>
    private List<CreateRoomPlayerItem> FreePlayerItemList = new List<CreateRoomPlayerItem>();
    /// <summary>
    /// Holds the 5 member rows of the selected team, on the right side of team mode.
    /// </summary>
    private List<CreateRoomPlayerItem> TeamPlayerItemList = new List<CreateRoomPlayerItem>();
    /// <summary>
    /// Holds 10 team rows. Row i shows Teams[i], and its team ID is i + 1.
    /// </summary>
    private List<CreateRoomTeamItem> TeamItemList = new List<CreateRoomTeamItem>();

    /// <summary>
    /// 1-based team number. Teams[curSelectTeamID - 1] is read as the selected team, which assumes
    /// team IDs run 1, 2, 3… in list order. Open resets it to 1.
    /// </summary>
    public int curSelectTeamID = 1;

    /// <summary>
    /// Last full room snapshot from the server. It is static, so it outlives the panel, and every
    /// handler below changes it in place instead of asking for a new copy.
    /// </summary>
    public static usercmd.RetRoomTeamList curRoomData = null;
    /// <summary>
    /// Total members over all teams, recomputed by each RefreshTitle call. ToClose uses it to
    /// decide whether the leader must confirm before dissolving the room.
    /// </summary>
    private static int PlayerCount = 0;
    /// <summary>
    /// Set to this in Awake. The queued Loom actions check it and do nothing when it compares equal
    /// to null.
    /// </summary>
    public static CreateRoomPopUI instance { get; private set; }

    /// <summary>
    /// Labels for RandomTypePop. The label at index i - 1 gets the data value i.
    /// </summary>
    private string[] RandomTypeString = new string[] { LanguageManager.GetLanguage(4357), LanguageManager.GetLanguage(4358)};

    #endregion



    /// <summary>
    /// Gets every widget from fixed UIReference slot numbers, so the prefab's ObjectList order must
    /// match these indexes exactly. It also registers the click and submit handlers and clones the
    /// row templates.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        instance = this;

        curPanel = UIPopPanelType.CreateRoomPopUI;

        // Without a UIReference none of the fields are assigned, and any later Refresh would fail
        // on null widgets.
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            // Slot 0 leaves the room, or dissolves it for the leader, through ToClose. The panel
            // is not simply hidden.
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate { ToClose(); };
            RNameInput = reference.ObjectList[1].GetComponent<UIInput>();
            // Pressing submit in the room-name box validates the name and sends all current
            // settings (OnSetRoomNameInput).
            RNameInput.onSubmit.Add(new EventDelegate(OnSetRoomNameInput));
            RNameInput.defaultText = string.Empty;
            RNameLable = RNameInput.label;
            RPlayerCountLable = reference.ObjectList[2].GetComponent<UILabel>();

            //退出 设置和开始
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate
            {
                SettingPageOpen();
            };
            SettingLabel = reference.ObjectList[6].GetComponent<UILabel>();
            // Must be assigned before SettingPageInit runs further down, because that method reads
            // the page's own UIReference and tween.
            SettingPage = reference.ObjectList[22];

            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = delegate { ToStart(); }; ;
            InviteBtn = reference.ObjectList[4];
            InviteBtn.AddComponent<MyUIButtonListener>().onClick = delegate { ToInvide(); };

            TimeLable = reference.ObjectList[7].GetComponent<UILabel>();
            GameTypeLable = reference.ObjectList[8].GetComponent<UILabel>();

            FreeRoot = reference.ObjectList[9];
            TeamRoot = reference.ObjectList[10];
            FreeScroll = reference.ObjectList[11].GetComponent<UIScrollView>();
            // The scene objects in slots 12, 13 and 14 become element 0 of their pools, and the
            // loops below clone them.
            FreePlayerItemList.Add(reference.ObjectList[12].AddComponent<CreateRoomPlayerItem>());
            TeamPlayerItemList.Add(reference.ObjectList[14].AddComponent<CreateRoomPlayerItem>());
            TeamItemList.Add(reference.ObjectList[13].AddComponent<CreateRoomTeamItem>());

            TeamNameInput = reference.ObjectList[15].GetComponent<UIInput>();
            TeamNameInput.onSubmit.Add(new EventDelegate(ToChangeTeamName));
            TeamScrollLeft = reference.ObjectList[16].GetComponent<UIScrollView>();
            TeamScrollRight = reference.ObjectList[19];

            // Creates 5 clones right away, so rows 0–5 exist when Refresh first runs. Each clone
            // sits 72 units (73 - 1) below the current last row: a template at y = 0 gives clones
            // at -72, -144, … -360.
            for (int i = 1; i < 6; i++)
            {
                GameObject item = Instantiate(FreePlayerItemList[0].gameObject) as GameObject;
                item.transform.parent = FreePlayerItemList[0].transform.parent;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = FreePlayerItemList[FreePlayerItemList.Count - 1].transform.localPosition - (Vector3.up * (73 - 1f));

                FreePlayerItemList.Add(item.GetComponent<CreateRoomPlayerItem>());
            }

            //free 50
            for (int i = 6; i < 50; i++)
            {
                // The other 44 rows are queued, not built at once. Each action reads
                // FreePlayerItemList.Count - 1 when it runs, so every row still lands 72 units
                // below the row added just before it. RefreshFree's own queued updates for indexes
                // 6–49 depend on these rows already existing.
                Loom.QueueOnOneAction(new Action(() =>
                {
                    if (instance == null)
                    {
                        return;
                    }
                    GameObject item = Instantiate(FreePlayerItemList[0].gameObject) as GameObject;
                    item.transform.parent = FreePlayerItemList[0].transform.parent;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = FreePlayerItemList[FreePlayerItemList.Count - 1].transform.localPosition - (Vector3.up * (73 - 1f));

                    FreePlayerItemList.Add(item.GetComponent<CreateRoomPlayerItem>());
                }), false);
            }

            //team 10
            for (int i = 1; i < 10; i++)
            {
                // Nine clones spaced 76 units (77 - 1) apart fill the 10 team slots, one per
                // possible team ID 1–10.
                GameObject item = Instantiate(TeamItemList[0].gameObject) as GameObject;
                item.transform.parent = TeamItemList[0].transform.parent;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = TeamItemList[TeamItemList.Count - 1].transform.localPosition - (Vector3.up * (77 - 1f));

                TeamItemList.Add(item.GetComponent<CreateRoomTeamItem>());
            }
            for (int i = 1; i < 5; i++)
            {
                // Four clones spaced 74.5 units apart give the 5 member rows. That count matches
                // the largest team size, defultteamberNum.
                GameObject item = Instantiate(TeamPlayerItemList[0].gameObject) as GameObject;
                item.transform.parent = TeamPlayerItemList[0].transform.parent;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = TeamPlayerItemList[TeamPlayerItemList.Count - 1].transform.localPosition - (Vector3.up * (75.5f - 1f));

                TeamPlayerItemList.Add(item.GetComponent<CreateRoomPlayerItem>());
            }

            StartSprite = reference.ObjectList[17].GetComponent<UISprite>();

            TeamEmpty = reference.ObjectList[18];
            // TeamEmpty is visible only when the selected team has no members, so clicking it asks
            // to move the local player into that team.
            TeamEmpty.AddComponent<MyUIButtonListener>().onClick = delegate { ToChangeTeam((uint)curSelectTeamID); };

            //提示按钮
            reference.ObjectList[20].AddComponent<MyUIButtonListener>().onClick = delegate { HowTipsItem.Show(LanguageManager.GetLanguage(4068), LanguageManager.GetLanguage(4069), false); };

            //增加机器人
            reference.ObjectList[21].AddComponent<MyUIButtonListener>().onClick = delegate { ToAddRobot(); };

            //Setting页面
            SettingPageInit();

            //二维码
            reference.ObjectList[23].AddComponent<MyUIButtonListener>().onClick = delegate
            {
                QRCodeClick();
            };

            //点击玩家弹出设置按钮
            ItemTipsBtn = reference.ObjectList[24];

            ItemRoot = reference.ObjectList[25].transform;

            SettingInviteLabel = reference.ObjectList[26].GetComponent<UILabel>();

            // Slots 27–29 are the buttons in the menu that SetCurPlayr pops up over a clicked row:
            // toggle invite right, kick, and close the menu.
            reference.ObjectList[27].AddComponent<MyUIButtonListener>().onClick = ToReqSetTMemPriv;

            reference.ObjectList[28].AddComponent<MyUIButtonListener>().onClick = ToReqTKickUser;

            reference.ObjectList[29].AddComponent<MyUIButtonListener>().onClick = CancelItemTips;

            RandomTypePop = reference.ObjectList[30].GetComponent<UIPopupList>();
            // Clear removes any items set in the prefab. The loop then adds the labels with
            // 1-based data, so the first option sends 1 and the second sends 2.
            RandomTypePop.onChange.Add(new EventDelegate(ToReqRandomUserNum));
            RandomTypePop.Clear();
            for (int i = 1; i <= RandomTypeString.Length; i++)
            {
                RandomTypePop.AddItem(RandomTypeString[i - 1], i);
            }
        }
    }

    /// <summary>
    /// Entry point for a full room snapshot. A null message is ignored. The panel is opened when it
    /// has never been built, or when neither the invite panel nor this panel is showing. Otherwise
    /// it redraws only if it is active. If it is inactive, only the data is stored, and Open draws
    /// it later.
    /// </summary>
    public static void OnRetRoomTeamList(usercmd.RetRoomTeamList list)
    {
        if (list == null)
        {
            return;
        }

        curRoomData = list;

        // The protocol value Model is cast straight to RoomType. The same number also indexes
        // RoomTypeString, so it must be 0–2.
        curRoomType = (RoomType)(int)curRoomData.Model;

        if (instance == null || (InvidingPanel.instance == null && UICenter.instance.CurUIPopPanel != UIPopPanelType.CreateRoomPopUI))
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.CreateRoomPopUI);
        }
        else if (instance.gameObject.activeInHierarchy)
        {
            instance.Refresh();
        }
    }

    /// <summary>
    /// Each open starts on team 1, redraws everything, fixes the invite button and scrolls back to
    /// the top.
    /// </summary>
    public override void Open()
    {
        base.Open();
        ChatPopUIPanel.CanOpenChatPanel = true;

        curSelectTeamID = 1;

        Refresh();

        RefresnInvite();

        ResetPosition();

        InputBoxPopPanel.Hide();

        // Assignment, not +=, so this replaces any earlier handler. On a dissolve it shows the
        // success message and closes all pop panels.
        NetworkUpdater.OnDissRoomOK = delegate
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4014), PopMessageUIItem.PopType.Success);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        };
    }

    public override void Close()
    {
        base.Close();
        ChatPopUIPanel.CloesUI();
    }

    /// <summary>
    /// Only the scroll view for the current mode is reset. Room types other than Free, Flash and
    /// Team reset nothing.
    /// </summary>
    public void ResetPosition()
    {
        switch (curRoomType)
        {
            case RoomType.Free:
            case RoomType.Flash:
                FreeScroll.ResetPosition();
                break;

            case RoomType.Team:
                TeamScrollLeft.ResetPosition();
                break;
        }
    }
    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        // RefreshTitle runs first because it recomputes PlayerCount and the leader-only controls
        // before the roster is drawn.
        RefreshTitle();

        switch (curRoomType)
        {
            case RoomType.Free:
            case RoomType.Flash:
                RefreshFree();
                break;

            case RoomType.Team:
                RefreshTeam();
                break;
        }
    }

    /// <summary>
    /// Free and Flash rooms keep every player in Teams[0]. Rows up to Clamp(count, 5, 50) are
    /// shown, so there is always one empty row, and at least 6 rows. With 3 players rows 0–5 are
    /// visible (3 filled). With 20 players rows 0–20 are visible. With 50 players all rows are
    /// visible.
    /// </summary>
    private void RefreshFree()
    {
        FreeRoot.SetActive(true);
        TeamRoot.SetActive(false);
        List<usercmd.UserData> playerlist = curRoomData.Teams[0].Mems;
        for (int i = 0; i < 6; i++)
        {
            FreePlayerItemList[i].gameObject.SetActive(i <= Mathf.Clamp(playerlist.Count, 5, 50));
            FreePlayerItemList[i].SetInfo(i < playerlist.Count ? playerlist[i] : null);

        }

        for (int i = 6; i < 50; i++)
        {
            // The for-loop variable is shared by all iterations, so each queued closure needs its
            // own copy. Without it, every action would see i after the loop, which is 50, and
            // index past the list.
            int curindex = i;
            // The closure holds the same Mems list object, so it reads that list's contents when
            // it runs, not when it was queued.
            Loom.QueueOnOneAction(new Action(() =>
            {
                if (instance == null)
                {
                    return;
                }
                FreePlayerItemList[curindex].gameObject.SetActive(curindex <= Mathf.Clamp(playerlist.Count, 5, 50));
                FreePlayerItemList[curindex].SetInfo(curindex < playerlist.Count ? playerlist[curindex] : null);
            }), false);

        }


    }

    /// <summary>
    /// Shows one row per team (at most 10) and hides the rest. It then fills the right side with
    /// the selected team's members.
    /// </summary>
    public void RefreshTeam()
    {
        FreeRoot.SetActive(false);
        TeamRoot.SetActive(true);

        for (int i = 0; i < 10; i++)
        {
            if (i < curRoomData.Teams.Count)
            {
                TeamItemList[i].SetInfo(curRoomData.Teams[i], (uint)(i + 1));
            }
            else
            {
                TeamItemList[i].SetInfo(null, (uint)(i + 1));
            }
            TeamItemList[i].gameObject.SetActive(i < curRoomData.Teams.Count);
        }
        // When the team count has shrunk below the selected number (for example from 4 to 2 while
        // team 4 was open), it selects the team that holds the local player. The inner break
        // leaves only the member loop, so the TId comparison after it ends the outer loop. If the
        // player is in no team, curSelectTeamID stays unchanged.
        if (curSelectTeamID > curRoomData.TeamNum)
        {
            foreach (var item in curRoomData.Teams)
            {
                foreach (var mem in item.Mems)
                {
                    if (mem.UId == LocalDataManager.ID)
                    {
                        curSelectTeamID = (int)item.TId;
                        break;
                    }
                }
                if (curSelectTeamID == item.TId)
                {
                    break;
                }
            }
            ResetPosition();
        }

        // An unnamed team shows the localized default text followed by its number, for example the
        // 4034 text plus "3" for team 3.
        string teamname = string.IsNullOrEmpty(curRoomData.Teams[curSelectTeamID - 1].Name) ?
            LanguageManager.GetLanguage(4034) + curSelectTeamID : curRoomData.Teams[curSelectTeamID - 1].Name;

        // An empty team shows only the join block. A team with members shows only the member list.
        TeamEmpty.SetActive(curRoomData.Teams[curSelectTeamID - 1].Mems.Count == 0 ? true : false);
        TeamScrollRight.gameObject.SetActive(curRoomData.Teams[curSelectTeamID - 1].Mems.Count > 0 ? true : false);
        bool hasMe = false;
        // Member rows are filled only when the list is visible, which means the team is not empty.
        // hasMe becomes true when the local player is in the selected team.
        if (TeamScrollRight.gameObject.activeInHierarchy)
            for (int i = 0; i < 5; i++)
            {
                TeamPlayerItemList[i].SetInfo(i < curRoomData.Teams[curSelectTeamID - 1].Mems.Count ? curRoomData.Teams[curSelectTeamID - 1].Mems[i] : null);
                if (TeamPlayerItemList[i].curUserData != null && TeamPlayerItemList[i].curUserData.UId == LocalDataManager.ID)
                {
                    hasMe = true;
                }
            }
        // Only members of the selected team see the team-name input, so players can rename only
        // their own team.
        if (TeamNameInput.gameObject.activeSelf != hasMe)
        {
            TeamNameInput.gameObject.SetActive(hasMe);
        }

        // Assigns only when the text differs, so the input is left alone when the name has not
        // changed.
        if (!teamname.Equals(TeamNameInput.value))
        {
            TeamNameInput.value = teamname;
        }

    }

    /// <summary>
    /// Redraws the header from curRoomData and switches the leader-only controls. With teams of 3
    /// and 2 members the count label reads "(5/50)". GTime is in seconds, so 600 shows as 10
    /// minutes.
    /// </summary>
    private void RefreshTitle()
    {
        RNameInput.defaultText = curRoomData.Name;
        if (!RNameInput.value.Equals(curRoomData.Name))
        {
            RNameInput.value = curRoomData.Name;
        }

        //头部人数显示
        PlayerCount = 0;
        foreach (var item in curRoomData.Teams)
        {
            PlayerCount += item.Mems.Count;
        }
        RPlayerCountLable.text = string.Format("({0}/{1})", PlayerCount, 50);
        //左上角比赛时限
        TimeLable.text = LanguageManager.GetLanguage(4145) +
            RoomTypeString[curRoomData.Model] +
            "(" + LanguageManager.GetLanguage(146, curRoomData.GTime / 60) + ")";

        if (curRoomData.LeaderId == LocalDataManager.ID)
        {

            RNameInput.gameObject.SetActive(true);
            StartSprite.spriteName = "bg_yuanlv";

            SettingLabel.text = LanguageManager.GetLanguage(4143);
            RandomTypePop.gameObject.SetActive(true);

        }
        else
        {

            RNameInput.gameObject.SetActive(false);
            StartSprite.spriteName = "bg_yuanlvg";

            SettingLabel.text = LanguageManager.GetLanguage(4144);
            RandomTypePop.gameObject.SetActive(false);

        }
        // The settings page is reloaded from the server data unless the local leader has it open.
        // That keeps the leader's unsaved edits, while other players always see current values.
        if ((!SettingPage.activeInHierarchy) || curRoomData.LeaderId != LocalDataManager.ID)
        {
            SettingRefresh();
        }
    }

    /// <summary>
    /// The leader always sees the invite button. Other players see it only when their Priv is 1. A
    /// player missing from the roster does not see it.
    /// </summary>
    private void RefresnInvite()
    {
        if (curRoomData.LeaderId == LocalDataManager.ID)
        {
            InviteBtn.SetActive(true);
        }
        else
        {
            usercmd.UserData userData = GetUserDataByID(LocalDataManager.ID);
            if (userData != null)
            {
                InviteBtn.SetActive(userData.Priv == 1 ? true : false);
            }
            else
            {
                //人被踢了（可能）
                InviteBtn.SetActive(false);
            }
        }
    }

    private void OnSetRoomNameInput()
    {
        string name = RNameInput.value;
        // CheckName can rewrite name through ref. On success, all settings are sent and the
        // checked name is put in the box. On failure, the box goes back to the server's room name.
        if (UICenter.CheckName(ref name, false, true))
        {
            ToSetRoomInfo();
            RNameInput.value = name;
            PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);
        }
        else
        {
            RNameInput.value = curRoomData.Name;
        }
    }

    /// <summary>
    /// 重设 房间消息（队名除外）
    /// </summary>
    private void ToSetRoomInfo()
    {
        usercmd.ReqSetRoomData data = new usercmd.ReqSetRoomData();
        data.Name = RNameInput.value;
        data.Model = uint.Parse(RoomTypePop.data.ToString());
        data.Priv = uint.Parse(JoinTypePop.data.ToString());
        data.GTime = uint.Parse(GameTimePop.data.ToString()) * 60u;
        data.CanJoin = JoinGameTypePop.value.Equals(JoinGameString[0]);
        data.TeamNum = (uint)teamNum;
        data.MemNum = (uint)teamberNum;
        data.Passwd = PasswordInput.value;
        NetworkUpdater.instance.ToReqSetRoomData(data);
    }

    /// <summary>
    /// Remembers the clicked row for the kick and privilege buttons and moves the menu root to the
    /// row's world position. The menu label depends on whether the player's Priv is 0. curUserData
    /// must be non-null here.
    /// </summary>
    public void SetCurPlayr(CreateRoomPlayerItem item)
    {
        curPlayer = item;
        ItemTipsBtn.SetActive(true);
        ItemRoot.transform.position = item.transform.position;
        SettingInviteLabel.text = curPlayer.curUserData.Priv == 0u ? LanguageManager.GetLanguage(4348) : LanguageManager.GetLanguage(4350);

    }

    public void CancelItemTips(GameObject obj)
    {
        ItemTipsBtn.SetActive(false);
    }

    /// <summary>
    /// Sends the kick and shows the success text right away, without waiting for a server reply.
    /// Nothing is sent when no row, or an empty row, is selected.
    /// </summary>
    private void ToReqTKickUser(GameObject obj)
    {
        if (curPlayer == null || curPlayer.curUserData == null)
        {
            return;
        }
        NetworkUpdater.instance.ToReqTKickUser(curPlayer.curUserData.UId);

        ItemTipsBtn.SetActive(false);

        PopMessageUIItem.Show(LanguageManager.GetLanguage(4351, curPlayer.curUserData.Account), PopMessageUIItem.PopType.Success);
    }

    /// <summary>
    /// Flips the invite right: any Priv above 0 is sent as 0, and 0 is sent as 1. The roster
    /// changes only when OnRetSetTMemPriv arrives.
    /// </summary>
    private void ToReqSetTMemPriv(GameObject obj)
    {
        if (curPlayer == null || curPlayer.curUserData == null)
        {
            return;
        }
        uint priv = curPlayer.curUserData.Priv > 0 ? 0u : 1u;
        NetworkUpdater.instance.ToReqSetTMemPriv(curPlayer.curUserData.UId, priv);

        ItemTipsBtn.SetActive(false);
    }

    /// <summary>
    /// The leader gets one of two messages for any change. The affected player gets their own
    /// message. Everyone else gets none. The cached Priv is then updated and the invite button
    /// rechecked, because the local player may have gained or lost the right.
    /// </summary>
    public void OnRetSetTMemPriv(usercmd.RetSetTMemPriv user)
    {
        if (curRoomData.LeaderId == LocalDataManager.ID)
        {
            switch (user.Priv)
            {
                case 0:
                    PopMessageUIItem.Show(4353);
                    break;
                case 1:
                    PopMessageUIItem.Show(4352);
                    break;
                default:
                    break;
            }
        }
        else if (user.UId == LocalDataManager.ID)
        {
            switch (user.Priv)
            {
                case 0:
                    PopMessageUIItem.Show(4354);
                    break;
                case 1:
                    PopMessageUIItem.Show(4355);
                    break;
                default:
                    break;
            }
        }
        usercmd.UserData user2 = GetUserDataByID(user.UId);
        if (user2 != null)
        {
            user2.Priv = user.Priv;
        }
        RefresnInvite();
    }

    /// <summary>
    /// Only the leader sends, and it sends the chosen item's data, 1 or 2.
    /// </summary>
    private void ToReqRandomUserNum()
    {
        if (curRoomData != null && LocalDataManager.ID == curRoomData.LeaderId)
        {
            NetworkUpdater.instance.ToReqRandomUserNum(uint.Parse(RandomTypePop.data.ToString()));
        }
    }

    /// <summary>
    /// Free and Flash rooms search Teams[0] directly. Team rooms search a merged copy of all teams.
    /// The first member with a matching UId is returned. With no match, or any other room type
    /// (which leaves an empty list), the result is null.
    /// </summary>
    private usercmd.UserData GetUserDataByID(ulong id)
    {
        usercmd.UserData user = null;
        List<usercmd.UserData> playerlist = new List<usercmd.UserData>();
        switch (curRoomType)
        {
            case RoomType.Free:
            case RoomType.Flash:
                playerlist = curRoomData.Teams[0].Mems;
                break;
            case RoomType.Team:
                foreach (var item in curRoomData.Teams)
                {
                    playerlist.AddRange(item.Mems);
                }
                break;
        }
        foreach (var item in playerlist)
        {
            if (item.UId == id)
            {
                user = item;
                break;
            }
        }
        return user;
    }

    /// <summary>
    /// Copies the server's settings into the snapshot, with one message for each changed field
    /// among mode, join type, time limit and can-join. Name, team count and team size change
    /// without a message. Only the title and settings are redrawn here, not the roster.
    /// </summary>
    public void OnSetRoomInfo(usercmd.RetSetRoomData rdata)
    {
        if (curRoomData == null)
        {
            return;
        }

        curRoomData.Name = rdata.Name;
        if (curRoomData.Model != rdata.Model)
        {
            curRoomData.Model = rdata.Model;
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4062), PopMessageUIItem.PopType.Success);
        }
        if (curRoomData.Priv != rdata.Priv)
        {
            curRoomData.Priv = rdata.Priv;
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4063), PopMessageUIItem.PopType.Success);
        }
        if (curRoomData.GTime != rdata.GTime)
        {
            curRoomData.GTime = rdata.GTime;
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4155), PopMessageUIItem.PopType.Success);
        }
        if (curRoomData.CanJoin != rdata.CanJoin)
        {
            curRoomData.CanJoin = rdata.CanJoin;
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4156), PopMessageUIItem.PopType.Success);
        }
        curRoomData.TeamNum = rdata.TeamNum;
        curRoomData.MemNum = rdata.MemNum;

        RefreshTitle();
    }

    /// <summary>
    /// ID 0 is ignored. A move is requested only when the local player is found in a team other
    /// than newTeamID. If the player is in no team, nothing is sent.
    /// </summary>
    public void ToChangeTeam(uint newTeamID)
    {
        if (newTeamID == 0)
        {
            return;
        }
        uint lastTeamID = 0;
        foreach (var item in curRoomData.Teams)
        {
            foreach (var mem in item.Mems)
            {
                if (mem.UId == LocalDataManager.ID)
                {
                    lastTeamID = item.TId;
                    if (newTeamID != lastTeamID)
                    {
                        NetworkUpdater.instance.ToReqChangeTeam(lastTeamID, newTeamID);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Moves the member from OldTId to NewTId. The inner loop breaks right after Remove succeeds,
    /// so the list is not enumerated again after it changes. If the member is not found in the old
    /// team, or the new team does not exist, nothing is redrawn. When the local player moves, the
    /// view follows them to the new team.
    /// </summary>
    public void OnChangeTeam(usercmd.RetChangeTeam cteam)
    {
        usercmd.UserData user = null;
        foreach (var item in curRoomData.Teams)
        {
            if (item.TId == cteam.OldTId)
            {
                foreach (var mem in item.Mems)
                {
                    if (mem.UId == cteam.UId)
                    {
                        user = mem;
                        if (item.Mems.Remove(mem))
                        {
                            break;
                        }
                    }
                }
            }
        }

        if (user != null)
        {
            foreach (var item in curRoomData.Teams)
            {
                if (item.TId == cteam.NewTId)
                {
                    item.Mems.Add(user);
                    if (user.UId == LocalDataManager.ID)
                    {
                        curSelectTeamID = (int)item.TId;
                        PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);
                    }

                    Refresh();
                    return;
                }
            }
        }
    }

    //名字必校验，新名字不为空
    private void ToChangeTeamName()
    {
        // A valid name is stored locally and shown before the server confirms. The input is then
        // always reset to the stored name, or the numbered default, so rejected text disappears.
        string teamname = TeamNameInput.value;
        if (UICenter.CheckName(ref teamname, false, true))
        {
            curRoomData.Teams[curSelectTeamID - 1].Name = teamname;
            NetworkUpdater.instance.ToReqSetTeamName((uint)curSelectTeamID, teamname);
            PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);

        }
        TeamNameInput.value = string.IsNullOrEmpty(curRoomData.Teams[curSelectTeamID - 1].Name) ?
            LanguageManager.GetLanguage(4034) + curSelectTeamID : curRoomData.Teams[curSelectTeamID - 1].Name;
    }

    /// <summary>
    /// Applies a team rename from the server and redraws only the team view. An unknown TeamId is
    /// ignored.
    /// </summary>
    public void OnChangeTeamName(usercmd.RetSetTeamName stname)
    {
        foreach (var item in curRoomData.Teams)
        {
            if (stname.TeamId == item.TId)
            {
                item.Name = stname.TName;
                RefreshTeam();
                return;
            }
        }
    }

    /// <summary>
    /// 房主解散 其他人离开
    /// </summary>
    public void ToClose()
    {

        // If anyone else is in the room, the leader must confirm before dissolving. A leader alone
        // dissolves at once with no callback. Other players confirm, then send the invite reply
        // with code 2 to the leader and close the panel themselves.
        if (curRoomData.LeaderId == LocalDataManager.ID)
        {
            if (PlayerCount > 1)
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4013), delegate
                {
                    NetworkUpdater.instance.ToDissRoom(delegate
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage(4014), PopMessageUIItem.PopType.Success);
                        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                    });
                }, null, false, LanguageManager.GetLanguage(4044));
                MessageBoxUIPanel.instance.SetOKButtonColor(false);
            }
            else
            {
                NetworkUpdater.instance.ToDissRoom(null);
            }
        }
        else
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4012), delegate
            {
                NetworkUpdater.instance.ToReqDoRoomInvite(curRoomData.LeaderId, 2, null);
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            }, null, false, LanguageManager.GetLanguage(198));
            MessageBoxUIPanel.instance.SetOKButtonColor(false);
        }

    }

    /// <summary>
    /// The row chosen by SetCurPlayr. The kick and privilege actions read its curUserData.
    /// </summary>
    private CreateRoomPlayerItem curPlayer;

    /// <summary>
    /// 增加机器人
    /// </summary>
    public void ToAddRobot()
    {
    }

    /// <summary>
    /// 有人进入
    /// </summary>
    /// <param name="into"></param>
    public void OnIntoRoom(usercmd.RetIntoRoom into)
    {
        // Adds the newcomer to the matching team, redraws and announces them. A TeamId that is not
        // in the snapshot is ignored.
        foreach (var item in curRoomData.Teams)
        {
            if (item.TId == into.TeamId)
            {
                item.Mems.Add(into.UData);
                Refresh();
                PopMessageUIItem.Show(LanguageManager.GetLanguage(4061, into.UData.Account), PopMessageUIItem.PopType.Success);
                break;
            }
        }
    }
    /// <summary>
    /// 有人离开
    /// </summary>
    /// <param name="exit"></param>
    public void OnExitRoom(usercmd.RetExitRoom exit)
    {
        // Returns right after a successful Remove, so the foreach does not continue over the
        // changed list. mem is still in scope, so the departure message can use the account name.
        foreach (var item in curRoomData.Teams)
        {
            if (item.TId == exit.TeamId)
            {
                foreach (var mem in item.Mems)
                {
                    if (mem.UId == exit.UId)
                    {
                        if (item.Mems.Remove(mem))
                        {
                            Refresh();
                            PopMessageUIItem.Show(LanguageManager.GetLanguage(4060, mem.Account), PopMessageUIItem.PopType.Success);
                            return;
                        }
                    }
                }
            }
        }
    }

    public void OnPlayerChangeName(usercmd.RetRChgName rcn)
    {
        // Renames the first member with that UId and redraws. A player not in the room is ignored.
        foreach (var item in curRoomData.Teams)
        {
            foreach (var mem in item.Mems)
            {
                if (mem.UId == rcn.UId)
                {
                    mem.Name = rcn.Name;
                    Refresh();
                    return;
                }
            }
        }
    }


    /// <summary>
    /// 房主开始或 提示
    /// </summary>
    public void ToStart()
    {
        // Only the leader can start the game. Everyone else gets a message.
        if (curRoomData.LeaderId == LocalDataManager.ID)
        {
            NetworkUpdater.instance.StartRoomGame();
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4011), PopMessageUIItem.PopType.Success);
        }
    }

    /// <summary>
    /// 打开邀请界面
    /// </summary>
    public void ToInvide()
    {
        // The flag is set before Show, so the invite panel knows it was opened from room creation.
        InvidingPanel.isCreateRoom = true;
        InvidingPanel.Show();
    }


    #region 设置界面

    /// <summary>
    /// 打开扫码界面
    /// </summary>
    void QRCodeClick()
    {
        // Passes "2" only for join type 2, the type SettingSave treats as needing a password.
        // Otherwise it passes an empty string.
        QRCodePopPanel.Show(2, LocalDataManager.ID, curRoomData.Name, curRoomData.Priv == 2 ? "2" : string.Empty, curRoomData.QrCode);
    }

    #region UIReference
    /// <summary>
    /// 房间类型设置。
    /// </summary>
    private UIPopupList RoomTypePop;
    /// <summary>
    /// 加入方式设置。
    /// </summary>
    private UIPopupList JoinTypePop;
    /// <summary>
    /// 是否站到中立国设置。
    /// </summary>
    private UIPopupList JoinGameTypePop;
    /// <summary>
    /// 是否站到中立国设置 背景。
    /// </summary>
    private UISprite JoinGameSprite;
    /// <summary>
    /// 比赛时间设置。
    /// </summary>
    private UIPopupList GameTimePop;
    /// <summary>
    /// Plays the settings page's opening animation. resetOnPlay makes every open start from the
    /// beginning.
    /// </summary>
    private UIPlayTween SettingTween;
    /// <summary>
    /// 设置界面 Page 文字。冠军之高峰(开始游戏)、自由混乱
    /// </summary>
    private UILabel SettingPageLable;
    /// <summary>
    /// 设置界面 Page 保存 按钮 GameObject。
    /// </summary>
    private GameObject SettingPageSaveGO;

    /// <summary>
    /// UI 显示 房间类型 。
    /// </summary>
    private UILabel RoomTypePopLabel;
    /// <summary>
    /// UI 显示 加入方式 。
    /// </summary>
    private UILabel JoinTypePopLabel;
    /// <summary>
    /// UI 显示 是否
    /// </summary>
    private UILabel JoinGameTypePopLabel;
    /// <summary>
    /// UI 显示 比赛时间 。无/禁止。
    /// </summary>
    private UILabel GameTimePopLabel;
    /// <summary>
    /// 战队数量图片背景，用于变灰。
    /// </summary>
    private UISprite TeamNumSprite;
    /// <summary>
    /// 战队数量图片背景，用于加号按钮变灰。
    /// </summary>
    private UISprite TeamNumPluseSprite;
    /// <summary>
    /// 战队数量图片背景，用于加号按钮的 enable。
    /// </summary>
    private GameObject TeamNumPluseObj;
    /// <summary>
    /// 战队数量图片背景，用于减号按钮变灰。
    /// </summary>
    private UISprite TeamNumMinusSprite;
    /// <summary>
    /// 战队数量图片背景，用于减号按钮的 enable。
    /// </summary>
    private GameObject TeamNumMinusObj;
    /// <summary>
    /// 战队数量图片 设置界面 。用于改变禁用状态。
    /// </summary>
    private GameObject TeamNumObj;
    /// <summary>
    /// 战队人数图片背景，用于变灰。
    /// </summary>
    private UISprite TeamberNumSprite;
    /// <summary>
    /// 战队人数图片背景，用于加号按钮变灰。
    /// </summary>
    private UISprite TeamberNumPluseSprite;
    /// <summary>
    /// 战队人数图片背景，用于加号按钮的 enable。
    /// </summary>
    private GameObject TeamberNumPluseObj;
    /// <summary>
    /// 战队人数图片背景，用于减号按钮变灰。
    /// </summary>
    private UISprite TeamberNumMinusSprite;
    /// <summary>
    /// 战队人数图片背景，用于减号按钮的 enable。
    /// </summary>
    private GameObject TeamberNumMinusObj;
    /// <summary>
    /// 战队人数图片 设置界面 。用于改变禁用状态。
    /// </summary>
    private GameObject TeamberNumObj;
    /// <summary>
    /// 战队数量文字
    /// </summary>
    private UILabel TeamNumLabel;
    /// <summary>
    /// 战队人数文字
    /// </summary>
    private UILabel TeamberNumLabel;

    /// <summary>
    /// 密码输入框 设置界面 。
    /// </summary>
    private UIInput PasswordInput;
    /// <summary>
    /// 密码UI图片背景，用于变灰。
    /// </summary>
    private UISprite PasswordSprite;

    #endregion

    /// <summary>
    /// Time-limit choices in minutes, taken from the comma-separated "CreateRoomGameTime" config
    /// key, or the built-in list when the key is missing. Each string is both the popup's data and
    /// the number in its label.
    /// </summary>
    private string[] GameTimeString;
    /// <summary>
    /// Indexed by room Model, and item i of RoomTypePop carries data i. Model must be 0–2 or the
    /// lookups in RefreshTitle and SettingRefresh go out of range.
    /// </summary>
    private string[] RoomTypeString = new string[] { LanguageManager.GetLanguage(4001), LanguageManager.GetLanguage(4002), LanguageManager.GetLanguage(4042) };
    /// <summary>
    /// Indexed by the room's Priv, which is the same as JoinTypePop's data. Index 2 is the type
    /// that needs a password.
    /// </summary>
    private string[] JoinTypeString = new string[] { LanguageManager.GetLanguage(4279), LanguageManager.GetLanguage(4280), LanguageManager.GetLanguage(4281) };
    /// <summary>
    /// Index 0 stands for CanJoin true and index 1 for false, matching the data given to
    /// JoinGameTypePop.
    /// </summary>
    private string[] JoinGameString = new string[] { LanguageManager.GetLanguage(4150), LanguageManager.GetLanguage(4151) };
    /// <summary>
    /// Working values for the +/- buttons. SettingRefresh and OnRoomTypeSet reload them, the clamps
    /// keep them in range, and ToSetRoomInfo sends them.
    /// </summary>
    private int teamNum;
    private int teamberNum;
    /// <summary>
    /// 战队数量最大值
    /// </summary>
    private int defultteamNum = 10;
    /// <summary>
    /// 战队人数最大值
    /// </summary>
    private int defultteamberNum = 5;
    /// <summary>
    /// Password from the last successful SettingSave. SettingRefresh puts it back in the input
    /// while the join type is 2.
    /// </summary>
    private string password = string.Empty;

    private void SettingPageInit()
    {
        // Both fields start at 0, so these clamps raise them to the minimums: 2 teams and 1
        // member.
        teamNum = Mathf.Clamp(teamNum, 2, defultteamNum);
        teamberNum = Mathf.Clamp(teamberNum, 1, defultteamberNum);

        SettingTween = SettingPage.GetComponent<UIPlayTween>();
        SettingTween.resetOnPlay = true;

        UIReference reference = SettingPage.GetComponent<UIReference>();

        // The page's widgets come from the SettingPage's own UIReference, with its own slot
        // numbering, separate from the panel's.
        if (Config.ConfigObj.GameConfig.Get("CreateRoomGameTime") != null)
        {
            GameTimeString = Config.ConfigObj.GameConfig.Get("CreateRoomGameTime").Key.Split(',');
        }
        else
        {
            GameTimeString = new string[] { "5", "10", "15", "20", "30" };
        }

        if (reference != null)
        {
            // Slots 7 and 8 both just hide the page. Neither saves.
            reference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = delegate { SettingClose(); };
            reference.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = delegate { SettingClose(); };
            RoomTypePop = reference.ObjectList[0].GetComponent<UIPopupList>();
            RoomTypePop.onChange.Add(new EventDelegate(OnRoomTypeSet));
            RoomTypePop.Clear();
            for (int i = 0; i < RoomTypeString.Length; i++)
            {
                RoomTypePop.AddItem(RoomTypeString[i], i);
            }

            GameTimePop = reference.ObjectList[2].GetComponent<UIPopupList>();
            GameTimePop.Clear();
            for (int i = 0; i < GameTimeString.Length; i++)
            {
                //GameTimeString[i]代表时间的数字字符串文本
                GameTimePop.AddItem(LanguageManager.GetLanguage(146, GameTimeString[i]), GameTimeString[i]);
            }

            JoinTypePop = reference.ObjectList[3].GetComponent<UIPopupList>();
            JoinTypePop.onChange.Add(new EventDelegate(OnJoinTypeSet));
            JoinTypePop.Clear();
            for (int i = 0; i < JoinTypeString.Length; i++)
            {
                JoinTypePop.AddItem(JoinTypeString[i], i);
            }
            // The sprite behind the join-game popup is its parent object. OnRoomTypeSet dims it.
            JoinGameSprite = reference.ObjectList[4].transform.parent.GetComponent<UISprite>();

            JoinGameTypePop = reference.ObjectList[4].GetComponent<UIPopupList>();
            JoinGameTypePop.Clear();
            JoinGameTypePop.AddItem(JoinGameString[0], true);
            JoinGameTypePop.AddItem(JoinGameString[1], false);


            SettingPageLable = reference.ObjectList[5].GetComponent<UILabel>();
            reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = delegate { SettingSave(); };
            SettingPageSaveGO = reference.ObjectList[6];

            RoomTypePopLabel = reference.ObjectList[9].GetComponent<UILabel>();
            JoinTypePopLabel = reference.ObjectList[11].GetComponent<UILabel>();
            JoinGameTypePopLabel = reference.ObjectList[12].GetComponent<UILabel>();
            GameTimePopLabel = reference.ObjectList[10].GetComponent<UILabel>();

            TeamNumSprite = reference.ObjectList[13].GetComponent<UISprite>();
            TeamberNumSprite = reference.ObjectList[14].GetComponent<UISprite>();

            TeamNumPluseObj = reference.ObjectList[16];
            TeamNumPluseSprite = TeamNumPluseObj.GetComponent<UISprite>();
            TeamNumPluseObj.AddComponent<MyUIButtonListener>().onClick = delegate { TeamNumPluse(); };
            TeamNumMinusObj = reference.ObjectList[17];
            TeamNumMinusSprite = TeamNumMinusObj.GetComponent<UISprite>();
            TeamNumMinusObj.AddComponent<MyUIButtonListener>().onClick = delegate { TeamNumMinus(); };

            TeamberNumPluseObj = reference.ObjectList[18];
            TeamberNumPluseSprite = TeamberNumPluseObj.GetComponent<UISprite>();
            TeamberNumPluseObj.AddComponent<MyUIButtonListener>().onClick = delegate { TeamberNumPluse(); };
            TeamberNumMinusObj = reference.ObjectList[19];
            TeamberNumMinusSprite = TeamberNumMinusObj.GetComponent<UISprite>();
            TeamberNumMinusObj.AddComponent<MyUIButtonListener>().onClick = delegate { TeamberNumMinus(); };

            TeamNumLabel = reference.ObjectList[20].GetComponent<UILabel>();
            TeamberNumLabel = reference.ObjectList[21].GetComponent<UILabel>();

            PasswordSprite = reference.ObjectList[15].GetComponent<UISprite>();
            PasswordInput = reference.ObjectList[22].GetComponent<UIInput>();
            PasswordInput.defaultText = LanguageManager.GetLanguage(4607);

            TeamNumObj = reference.ObjectList[23];
            TeamberNumObj = reference.ObjectList[24];
        }
        // The page starts hidden. SettingPageOpen shows it.
        SettingPage.SetActive(false);
    }

    /// <summary>
    /// Shows the page, replays the tween from the start, then loads the current settings into it.
    /// </summary>
    private void SettingPageOpen()
    {
        SettingPage.SetActive(true);
        SettingTween.resetOnPlay = true;
        SettingTween.Play(true);
        SettingRefresh();
    }

    /// <summary>
    /// The leader gets popups preset to the room's current values, plus the +/- controls, with
    /// white labels aligned left at x = 51. Other players get plain labels aligned right at x =
    /// -127, in the dimmed colour (133, 156, 114)/255, with the password masked as asterisks when
    /// the join type is 2.
    /// </summary>
    private void SettingRefresh()
    {
        teamNum = (int)curRoomData.TeamNum;
        teamberNum = (int)curRoomData.MemNum;

        TeamNumLabel.text = curRoomData.TeamNum.ToString();
        TeamberNumLabel.text = LanguageManager.GetLanguage(4149, curRoomData.MemNum);
        RefreshTeamSet();

        if (curRoomData.LeaderId == LocalDataManager.ID)
        {
            SettingPageLable.text = LanguageManager.GetLanguage(4143);
            SettingPageSaveGO.SetActive(true);
            RoomTypePop.gameObject.SetActive(true);
            RoomTypePop.value = RoomTypeString[curRoomData.Model];
            GameTimePop.gameObject.SetActive(true);
            GameTimePop.value = LanguageManager.GetLanguage(146, curRoomData.GTime / 60);
            JoinTypePop.gameObject.SetActive(true);
            JoinTypePop.value = JoinTypeString[curRoomData.Priv];
            JoinGameTypePop.gameObject.SetActive(true);
            JoinGameTypePop.value = curRoomData.CanJoin ? JoinGameString[0] : JoinGameString[1];

            // Runs after JoinTypePop.value has been set just above, so the data already reflects
            // the room's Priv. For join types other than 2 the password box is emptied.
            if (uint.Parse(JoinTypePop.data.ToString()) != 2)
            {
                PasswordInput.value = string.Empty;
                PasswordInput.label.text = LanguageManager.GetLanguage(4607);
            }
            else if (!string.IsNullOrEmpty(password))
            {
                PasswordInput.value = password;
            }

            TeamNumObj.SetActive(true);
            TeamberNumObj.SetActive(true);
            PasswordInput.gameObject.SetActive(true);

            TeamNumLabel.pivot = TeamberNumLabel.pivot = UIWidget.Pivot.Left;
            TeamberNumLabel.transform.localPosition = TeamNumLabel.transform.localPosition = new Vector3(51, 1, 0);

            GameTimePopLabel.color = JoinGameTypePopLabel.color = JoinTypePopLabel.color = RoomTypePopLabel.color = TeamberNumLabel.color = TeamNumLabel.color = PasswordInput.label.color = Color.white;

        }
        else
        {
            SettingPageLable.text = LanguageManager.GetLanguage(4144);
            SettingPageSaveGO.SetActive(false);
            RoomTypePop.gameObject.SetActive(false);
            GameTimePop.gameObject.SetActive(false);
            JoinTypePop.gameObject.SetActive(false);
            JoinGameTypePop.gameObject.SetActive(false);

            TeamNumObj.SetActive(false);
            TeamberNumObj.SetActive(false);
            PasswordInput.gameObject.SetActive(false);

            TeamNumLabel.pivot = TeamberNumLabel.pivot = UIWidget.Pivot.Right;
            TeamberNumLabel.transform.localPosition = TeamNumLabel.transform.localPosition = new Vector3(-127, 1, 0);

            RoomTypePopLabel.text = RoomTypeString[curRoomData.Model];
            GameTimePopLabel.text = LanguageManager.GetLanguage(146, curRoomData.GTime / 60);
            JoinTypePopLabel.text = JoinTypeString[curRoomData.Priv];
            JoinGameTypePopLabel.text = curRoomData.CanJoin ? JoinGameString[0] : JoinGameString[1];
            PasswordInput.label.text = curRoomData.Priv == 2 ? "*******" : LanguageManager.GetLanguage(231);

            PasswordInput.label.color = new Color(133f / 255f, 156f / 255f, 114f / 255f);
            GameTimePopLabel.color = JoinGameTypePopLabel.color = JoinTypePopLabel.color = RoomTypePopLabel.color = TeamberNumLabel.color = TeamNumLabel.color = new Color(133f / 255f, 156f / 255f, 114f / 255f);
        }
    }

    /// <summary>
    /// With room type 2, the join-game option is locked to JoinGameString[1] (CanJoin false). Only
    /// room type 1 allows team count and size to change. Any other type locks them at 10 teams and
    /// 5 members. If the config entry were "10,15,5", type 1 would preset 15 minutes.
    /// </summary>
    private void OnRoomTypeSet()
    {
        if (uint.Parse(RoomTypePop.data.ToString()) == 2)
        {
            JoinGameSprite.alpha = 0.7f;
            JoinGameTypePop.collider.enabled = false;
            JoinGameTypePop.value = JoinGameString[1];
        }
        else
        {
            JoinGameSprite.alpha = 1;
            JoinGameTypePop.collider.enabled = true;
        }

        if (uint.Parse(RoomTypePop.data.ToString()) == 1)
        {
            TeamNumSprite.alpha = 1;
            TeamNumPluseObj.collider.enabled = true;
            TeamNumMinusObj.collider.enabled = true;

            TeamberNumSprite.alpha = 1;
            TeamberNumPluseObj.collider.enabled = true;
            TeamberNumMinusObj.collider.enabled = true;
        }
        else
        {
            TeamNumSprite.alpha = 0.7f;
            TeamNumPluseObj.collider.enabled = false;
            TeamNumMinusObj.collider.enabled = false;

            TeamberNumSprite.alpha = 0.7f;
            TeamberNumPluseObj.collider.enabled = false;
            TeamberNumMinusObj.collider.enabled = false;

            teamNum = defultteamNum;
            teamberNum = defultteamberNum;
            TeamNumLabel.text = teamNum.ToString();
            TeamberNumLabel.text = LanguageManager.GetLanguage(4149, teamberNum);
            RefreshTeamSet();
        }

        if (Config.ConfigObj.GameConfig.Get("CreateRoomDefualTime") != null)
        {
            GameTimePop.value = LanguageManager.GetLanguage(146, Config.ConfigObj.GameConfig.Get("CreateRoomDefualTime").Key.Split(',')[int.Parse(RoomTypePop.data.ToString())]);
        }

    }

    /// <summary>
    /// Only join type 2 enables the password box. Any other type dims and empties it, so no stale
    /// password stays in the input.
    /// </summary>
    private void OnJoinTypeSet()
    {
        if (uint.Parse(JoinTypePop.data.ToString()) == 2)
        {
            PasswordSprite.alpha = 1;
            PasswordInput.collider.enabled = true;
        }
        else
        {
            PasswordSprite.alpha = 0.7f;
            PasswordInput.collider.enabled = false;
            PasswordInput.value = string.Empty;
            PasswordInput.label.text = LanguageManager.GetLanguage(4607);
        }
    }

    /// <summary>
    /// Each step clamps after changing the value, so 10 teams + 1 stays at 10 and 2 - 1 stays at 2.
    /// RefreshTeamSet then dims whichever button is at its limit.
    /// </summary>
    private void TeamNumPluse()
    {
        teamNum++;
        teamNum = Mathf.Clamp(teamNum, 2, defultteamNum);
        TeamNumLabel.text = teamNum.ToString();
        RefreshTeamSet();
    }
    private void TeamNumMinus()
    {
        teamNum--;
        teamNum = Mathf.Clamp(teamNum, 2, defultteamNum);
        TeamNumLabel.text = teamNum.ToString();
        RefreshTeamSet();
    }
    /// <summary>
    /// Same pattern for team size, clamped to 1–5. The label is built from localized text 4149 with
    /// the number.
    /// </summary>
    private void TeamberNumPluse()
    {
        teamberNum++;
        teamberNum = Mathf.Clamp(teamberNum, 1, defultteamberNum);
        TeamberNumLabel.text = LanguageManager.GetLanguage(4149, teamberNum);
        RefreshTeamSet();
    }
    private void TeamberNumMinus()
    {
        teamberNum--;
        teamberNum = Mathf.Clamp(teamberNum, 1, defultteamberNum);
        TeamberNumLabel.text = LanguageManager.GetLanguage(4149, teamberNum);
        RefreshTeamSet();
    }
    /// <summary>
    /// Only changes alpha. Buttons at a limit still respond to clicks, but the clamps stop them
    /// from moving the value.
    /// </summary>
    private void RefreshTeamSet()
    {
        TeamNumPluseSprite.alpha = teamNum < defultteamNum ? 1f : 0.7f;
        TeamNumMinusSprite.alpha = teamNum > 2 ? 1f : 0.7f;
        TeamberNumPluseSprite.alpha = teamberNum < defultteamberNum ? 1f : 0.7f;
        TeamberNumMinusSprite.alpha = teamberNum > 1 ? 1f : 0.7f;
    }

    /// <summary>
    /// For join type 2, an empty or invalid password stops the save and leaves the page open.
    /// Otherwise the password is remembered, the settings are sent, a message is shown and the page
    /// is closed.
    /// </summary>
    private void SettingSave()
    {
        if (uint.Parse(JoinTypePop.data.ToString()) == 2)
        {
            if (string.IsNullOrEmpty(PasswordInput.value))
            {
                PopMessageUIItem.Show(4607);
                return;
            }
            if (!CheckPassword(PasswordInput.value))
            {
                return;
            }
            password = PasswordInput.value;
        }
        ToSetRoomInfo();
        PopMessageUIItem.Show(4087);
        SettingClose();
    }

    private void SettingClose()
    {
        // Hides the page at once, without a closing tween. The unsaved working values are kept
        // until the next SettingRefresh.
        SettingPage.SetActive(false);
    }

    /// <summary>
    /// Accepts 1–14 characters, each with a code from 33 to 126, which is printable ASCII without
    /// space. "abc 1" fails on the space (32), and "é" (233) fails as well. Each failure shows its
    /// own message before returning false.
    /// </summary>
    bool CheckPassword(string pass)
    {
        if (pass.Length < 1 || pass.Length > 14)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(259, 1, 14), PopMessageUIItem.PopType.Success);
            return false;
        }
        else
        {
            int club = 0;
            foreach (char c in pass)
            {
                club = c;
                if (club > 126 || club < 33)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(1940), PopMessageUIItem.PopType.Success);
                    return false;
                }
            }
        }
        return true;
    }

    #endregion
}
