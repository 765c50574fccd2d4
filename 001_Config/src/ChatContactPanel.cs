/*
 * Drives the chat contact screen, which has three views on one panel: the contact list, a name
 * search, and a member picker used to start a private or group chat, turn a private chat into a
 * group, or add or kick members. The singleton panel mirrors
 * Singleton<ChatData>.Instance.ChatContacList into rows matched by index. Rows for all three views
 * are taken from and returned to the shared UnUseRoot pool. AddMemberModel chooses what the picker
 * does: SetMember sets it before the picker opens, SureClick sends the request for that mode, and
 * OnSetMember or CancelClick set it back to 0. ChatContactSearchItem draws one search result with
 * the matched text highlighted, up to nine member icons, and a click that opens that chat.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using usercmd;
using chatspace;

/// <summary>
/// The handlers switch between three views with SetActive: ContentRoot for the contact list,
/// SelectRoot for the picker and SearchRootObj for search results. Most handlers turn on one of
/// these and turn off the other two.
/// </summary>
public class ChatContactPanel : BaseUIPanel
{
    /// <summary>
    /// Set only by the Instance getter. Close destroys the GameObject, and Unity's overloaded ==
    /// makes a destroyed component compare equal to null, so the next Instance access builds a new
    /// panel.
    /// </summary>
    private static ChatContactPanel instance;
#region NGUI


    private GameObject SlefObj;
    private GameObject ContentRoot;
    private UIScrollView ChatScrollView;
    private UIGrid ContactGride;
    private Transform UnUseRoot;

    private GameObject BottomBtnObj;

    private GameObject SelectRoot;
    private UIScrollView SelectScrollView;
    private UIGrid SelectGride;
    private GameObject NullSelectObj;

    private Transform SearchRoot;
    private GameObject SearchRootObj;
    private UIScrollView SearchScrollView;
    private UIGrid SearchGride;
    private UIInput SearchInput;
    private GameObject CancelSearchObj;

    private UILabel SureLabel;
#endregion

    /// <summary>
    /// Loads the prefab, parents it under the UI root with a reset local position and scale, and
    /// localises its labels before adding the component, so Awake runs on an object that is already
    /// set up.
    /// </summary>
    public static ChatContactPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = ResManager.GetGameObj("ChatContactPanel");
                go.transform.parent = UICenter.instance.Root;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                LanguageManager.FilterUILable(go.transform);
                instance = go.AddComponent<ChatContactPanel>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Refresh and RefreshItem use this, so while the panel is hidden (SetActive(false) in Hide)
    /// they do nothing.
    /// </summary>
    public static bool IsExist
    {
        get
        {
            return instance != null && instance.gameObject.activeInHierarchy;
        }
    }

    ChatData mChatData;
    List<ChatContactItem> ChatContactItems;

    List<ChatContactSearchItem> ChatContactSearchItems;
    /// <summary>
    /// Maps a contact's UniqueID to the row that shows it, so RefreshItem can update one row.
    /// RefreshContactItem rebuilds it every time rows are rebound.
    /// </summary>
    Dictionary<string, ChatContactItem> ChatContactItemDic;

    List<ChatContactSelectItem> ContactSelectItems;
    /// <summary>
    /// Keyed by user Id and filled when picker rows are created. CleanSelect empties it.
    /// </summary>
    Dictionary<ulong, ChatContactSelectItem> ContactSelectItemDic;

    /// <summary>
    /// The item and ID lists are created before the UIReference lookup, so Update and the Clean
    /// methods can loop over them from the first frame.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        mChatData = Singleton<ChatData>.Instance;
        ChatContactItems = new List<ChatContactItem>();
        ChatContactItemDic = new Dictionary<string, ChatContactItem>();
        ContactSelectItems = new List<ChatContactSelectItem>();
        ContactSelectItemDic = new Dictionary<ulong, ChatContactSelectItem>();
        ChatContactSearchItems = new List<ChatContactSearchItem>();
        selectIDs = new List<ulong>();
        perSelectIDs = new List<ulong>();

        //======================================
        SlefObj = gameObject;
        // The UIReference slot indexes are a fixed map to the prefab's objects. Changing the order
        // of the prefab's ObjectList moves every field here to a different object.
        UIReference uiReference = GetComponent<UIReference>();
        if (uiReference != null)
        {
            SearchInput = uiReference.Get<UIInput>(0);
            SearchInput.defaultText = LanguageManager.GetLanguage(4685);
            // Submitting the search input (for example pressing enter) runs SearchContact.
            SearchInput.onSubmit = new List<EventDelegate> { new EventDelegate(SearchContact) };
            //==============================
            uiReference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = AddGroupClick;
            //搜索
            SearchRootObj = uiReference.ObjectList[2];
            SearchScrollView = SearchRootObj.GetComponent<UIScrollView>();

            ContentRoot = uiReference.ObjectList[3];
            ChatScrollView = ContentRoot.GetComponent<UIScrollView>();
            UnUseRoot = uiReference.ObjectList[4].transform;

            SearchGride = uiReference.Get<UIGrid>(5);

            BottomBtnObj = uiReference.ObjectList[6];
            uiReference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = CancelClick;
            uiReference.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = SureClick;

            //选择成员

            SelectRoot = uiReference.ObjectList[9];
            SelectScrollView = SelectRoot.GetComponent<UIScrollView>();
            ContactGride = uiReference.Get<UIGrid>(10);
            SelectGride = uiReference.Get<UIGrid>(11);
            NullSelectObj = uiReference.ObjectList[12];

            SearchRoot = uiReference.ObjectList[13].transform;
            CancelSearchObj = uiReference.ObjectList[14];
            CancelSearchObj.AddComponent<MyUIButtonListener>().onClick = CancelSearchClick;
            SureLabel = uiReference.Get<UILabel>(15);
        }
        //======================================

    }



    /// <summary>
    /// updatatime stops counting once it passes 1.5 s and is set back to 0 only by PanelRefresh. So
    /// for about 1.5 s after each refresh the rows are not culled, and after that every row's
    /// UpdateActive runs on every frame.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (updatatime > 1.5f)
        {
            for (int i = 0; i < ChatContactItems.Count; i++)
            {
                ChatContactItems[i].UpdateActive();
            }
            for (int i = 0; i < ContactSelectItems.Count; i++)
            {
                ContactSelectItems[i].UpdateActive();
            }
            for (int i = 0; i < ChatContactSearchItems.Count; i++)
            {
                ChatContactSearchItems[i].UpdateActive();
            }
        }
        else
        {
            updatatime += Time.deltaTime;
        }

        //搜索面板
        if (SearchInput.isSelected)
        {
            SearchRoot.localPosition = new Vector3(-85, 0, 0);
            CancelSearchObj.SetActive(true);
        }
        else if (!isSearched)
        {
            SearchRoot.localPosition = Vector3.zero;
            CancelSearchObj.SetActive(false);
            SearchInput.value = string.Empty;
            SearchInput.label.text = LanguageManager.GetLanguage(4685);
        }

    }


    /// <summary>
    /// Search state is cleared before the rows are built, so PanelRefresh calls made while the rows
    /// load take the contact-list branch.
    /// </summary>
    public override void Open()
    {
        base.Open();
        isSearched = false;
        InitContactItem();
    }
    /// <summary>
    /// Close destroys the panel. isinitok is cleared so any refresh that runs before the panel is
    /// rebuilt is skipped.
    /// </summary>
    public override void Close()
    {
        base.Close();
        UnityEngine.Object.Destroy(this.gameObject);
        isinitok = false;
    }

    /// <summary>
    /// The first call creates and opens the panel. Later calls reactivate the existing panel,
    /// resync its rows and scroll the list back to the top.
    /// </summary>
    static public void Show()
    {
        if (instance == null)
        {
            Instance.Open();
        }
        else
        {
            if (!instance.gameObject.activeInHierarchy)
            {
                instance.gameObject.SetActive(true);
            }
            instance.PanelRefresh();
            instance.ChatScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Hide only deactivates the panel. It sets isinitok so later rebinding is not blocked, then
    /// CancelClick and CancelSearchClick bring the panel back to the plain contact view, which
    /// resyncs its rows.
    /// </summary>
    static public void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
            instance.isinitok = true;
            instance.CancelClick(null);
            instance.CancelSearchClick(null);
        }
    }

    static public void Refresh()
    {
        if (IsExist)
        {
            instance.PanelRefresh();
        }
    }

    /// <summary>
    /// Updates the one row for uniqueID through ChatContactItemDic. The call does nothing if the
    /// panel is hidden or the id has no row.
    /// </summary>
    static public void RefreshItem(string uniqueID)
    {
        if (IsExist)
        {
            instance.RefreshContactItem(uniqueID);
        }
    }
    static public void CloseUI()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }

    //取消搜索
    void CancelSearchClick(GameObject obj)
    {
        // Clears the search state, returns the search rows to the pool, shows the contact list
        // again and rebinds it, because contacts may have changed while search results were
        // showing.
        isSearched = false;
        SearchInput.isSelected = false;
        SearchInput.value = string.Empty;
        SearchInput.label.text = LanguageManager.GetLanguage(4685);
        CleanSearch();
        ContentRoot.SetActive(true);
        SelectRoot.SetActive(false);
        SearchRootObj.SetActive(false);

        RefreshContactItem();

    }

    /// <summary>
    /// Matches case-insensitively on part of the display name. For example, the input "Ab" becomes
    /// "ab" and matches a contact named "LAB". An empty query returns without a message. If nothing
    /// matches, popup 4690 is shown and the current view stays as it is.
    /// </summary>
    void SearchContact()
    {
        if (!mChatData.isInit)
        {
            return;
        }
        string str = SearchInput.value.ToLower(); if (string.IsNullOrEmpty(str))
        {
            return;
        }
        int len = mChatData.ChatContacList.Count;
        ChatContact contact;
        List<ChatContact> listContacts = new List<ChatContact>();
        for (int i = 0; i < len; i++)
        {
            contact = mChatData.ChatContacList[i];
            if (chatspace.ChatUtils.GetContactName(contact, false).ToLower().Contains(str))
            {
                if (!listContacts.Contains(contact))
                {
                    listContacts.Add(contact);
                }
            }
        }
        if (listContacts.Count <= 0)
        {
            PopMessageUIItem.Show(4690);
        }
        else
        {
            isSearched = true;
            SearchRootObj.SetActive(true);
            ContentRoot.SetActive(false);
            SelectRoot.SetActive(false);
            RefreshSearchItem(listContacts);
        }
    }

    /// <summary>
    /// Opens the picker view with its bottom buttons. SetMember also calls this after it sets
    /// AddMemberModel, and RefreshSelectItem reads that mode.
    /// </summary>
    void AddGroupClick(GameObject obj)
    {
        ContentRoot.SetActive(false);
        SelectRoot.SetActive(true);
        SearchRootObj.SetActive(false);

        BottomBtnObj.SetActive(true);
        RefreshSelectItem();

    }

    void SureClick(GameObject obj)
    {
        ToReqChatCreate();
    }

    /// <summary>
    /// Clears the current selection and the starting member IDs, sets the mode back to 0 (create),
    /// and returns to the contact list. OnSetMember and Hide also call this to reset the panel.
    /// </summary>
    void CancelClick(GameObject obj)
    {
        selectIDs.Clear();
        perSelectIDs.Clear();
        AddMemberModel = 0;

        CleanSelect();
        ContentRoot.SetActive(true);
        SelectRoot.SetActive(false);
        SearchRootObj.SetActive(false);

        BottomBtnObj.SetActive(false);

        NullSelectObj.SetActive(false);
    }

    /// <summary>
    /// Passed to every picker row as its callback. Each call adds the ID if it is missing and
    /// removes it if it is there, so a row clicked twice is deselected.
    /// </summary>
    void SelectContact(ulong ID)
    {
        if (selectIDs.Contains(ID))
        {
            selectIDs.Remove(ID);
        }
        else
        {
            selectIDs.Add(ID);
        }
    }

    float updatatime;
    /// <summary>
    /// Starts the 1.5 s culling delay again. If search results are showing, the search runs again,
    /// so the results match the new data and the panel does not jump back to the full list.
    /// </summary>
    private void PanelRefresh()
    {
        updatatime = 0.0f;

        if (!isSearched)
        {
            RefreshContactItem();
        }
        else
        {
            SearchContact();
        }
    }

    #region 实例化所有
    /// <summary>
    /// Each contact row is built in its own queued Loom action, not in one loop. Each action copies
    /// index and total so it uses its own values. The SlefObj check skips actions that run after
    /// the panel is destroyed. isinitok becomes true only when the action for the last index runs,
    /// so RefreshContactItem does nothing until every row exists. With an empty contact list
    /// nothing sets it, and it stays false until Hide sets it.
    /// </summary>
    private void InitContactItem()
    {
        if (!mChatData.isInit)
        {
            return;
        }

        isinitok = false;
        int totalLen = mChatData.ChatContacList.Count;
        for (int i = 0; i < totalLen; i++)
        {
            int index = i;
            int total = totalLen;
            Loom.QueueOnOneAction(() =>
            {
                if (SlefObj != null)
                {
                    isinitok = index == (total - 1);
                    AddOneContact(mChatData.ChatContacList[index]);
                }
            });
        }

        // Queued after all the row actions, so follow state is fetched once every row is there.
        Loom.QueueOnOneAction(() =>
        {
            if (SlefObj != null)
            {
                RefreshContactFollow();
            }
        });
    }
    bool isinitok = false;
    /// <summary>
    /// The first rows track ChatContacList by position, so row i always shows contact i.
    /// </summary>
    public void RefreshContactItem()
    {

        if (!mChatData.isInit)
        {
            return;
        }
        if (!isinitok)
        {
            return;
        }
        int totalLen = mChatData.ChatContacList.Count;
        int curLen = ChatContactItems.Count;
        // Adds rows only for contacts past the current row count. Existing rows are rebound below,
        // not built again.
        for (int i = curLen; i < totalLen; i++)
        {
            AddOneContact(mChatData.ChatContacList[i]);
        }

        ChatContactItem item;
        int len = ChatContactItems.Count;
        ChatContactItemDic.Clear();
        // Runs from the end, so RemoveOneContact can take rows out of the list without moving
        // indexes still to be visited. For example, with 5 rows and 3 contacts, rows 4 and 3 go
        // back to the pool and rows 2 to 0 are rebound and added to the dictionary again.
        while (len-- > 0)
        {
            item = ChatContactItems[len];
            if (len < mChatData.ChatContacList.Count)
            {
                item.SetInfo(mChatData.ChatContacList[len]);
                ChatContactItemDic[mChatData.ChatContacList[len].UniqueID] = item;
            }
            else
            {
                RemoveOneContact(item);
            }
        }
    }

    public void RefreshContactItem(string uniqueID)
    {
        if (ChatContactItemDic.ContainsKey(uniqueID))
        {
            ChatContactItemDic[uniqueID].Refresh();
        }

    }

    /// <summary>
    /// PrepareFollow gets the whole contact list. Its callback ignores the success flag and tells
    /// every row to redraw its follow state, but only if the panel still exists.
    /// </summary>
    public void RefreshContactFollow()
    {
        if (!mChatData.isInit)
        {
            return;
        }
        ChatUtils.PrepareFollow(Singleton<ChatData>.Instance.ChatContacList, (bool succ) =>
        {
            if (SlefObj == null) { return; }
            for (int i = 0; i < ChatContactItems.Count; i++)
            {
                ChatContactItems[i].RefreshFollow();
            }
        });
    }

    /// <summary>
    /// The chat argument is not read. The list is rebound only when search results are not showing,
    /// so a new message does not replace an open search.
    /// </summary>
    public void OnReqChatTalk(ChatItem chat)
    {
        if (!isSearched)
        {
            RefreshContactItem();
        }
    }

    //实例化Item
    private void AddOneContact(ChatContact Info)
    {
        //1_从回收队列中获取
        ChatContactItem item = CommonUtil.GetItemFromUnUse<ChatContactItem>(ContactGride.transform, UnUseRoot);
        //2_有可能 回收队列中没有  创建新的
        if (item == null)
        {
            // Used when the pool under UnUseRoot has no spare row for this grid.
            item = chatspace.ChatUtils.LoadItem<ChatContactItem>(ContactGride.gameObject, "ChatContactItem");
        }
        item.SetInfo(Info);
        // A recycled row may already be in the list. The Contains check stops it being counted
        // twice, but the row is still bound to Info and indexed by UniqueID.
        if (item != null && !ChatContactItems.Contains(item))
        {
            ChatContactItems.Add(item);
            ChatContactItemDic[Info.UniqueID] = item;
        }
        // The grid is laid out again after each added row. During the queued build this happens
        // once per action.
        ContactGride.Reposition();

    }




    /// <summary>
    /// The row goes back to the pool even if it is not in ChatContactItems. The dictionary is not
    /// changed here because RefreshContactItem rebuilds it.
    /// </summary>
    private void RemoveOneContact(ChatContactItem Item)
    {
        if (Item != null && ChatContactItems.Contains(Item))
        {
            ChatContactItems.Remove(Item);
        }
        CommonUtil.RemoveToUnUse(Item, UnUseRoot);
    }
    /// <summary>
    /// Returns every contact row to the pool and empties both the list and the dictionary.
    /// </summary>
    private void CleanContact()
    {
        for (int i = 0; i < ChatContactItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChatContactItems[i], UnUseRoot);
        }
        ChatContactItems.Clear();
        ChatContactItemDic.Clear();
    }
    #endregion
    //选择联系人界面
    #region
    //刷新选择FriendList
    public void RefreshSelectItem()
    {
        // In kick mode (3) the picker lists the current chat's members, read directly from the
        // chat data. In every other mode it fetches the friend list over HTTP. If that request
        // fails or returns nothing, the picker stays empty and no message is shown.
        CleanSelect();
        if (AddMemberModel == 3)
        {
            RefreshSelectItem(mChatData.CurChatContact.UserList);
        }
        else
        {

            NetworkUpdater.instance.HttpReqFirendList((RetFriendList msg, RetErrorMsg err) =>
            {
                if (err == null && msg != null)
                {
                    RefreshSelectItem(msg.Players);
                }
            }, 0, 100);

        }
    }

    /// <summary>
    /// In modes 1 and 2 (turning a private chat into a group, and adding members), users already in
    /// perSelectIDs are skipped so current members cannot be picked again. If no row is left, the
    /// "empty" placeholder is shown.
    /// </summary>
    private void RefreshSelectItem(List<RelationUser> list)
    {
        int total = list.Count;
        for (int i = 0; i < total; i++)
        {
            RelationUser user = list[i];
            switch (AddMemberModel)
            {
                case 0:
                    break;
                case 1:
                case 2:
                    if (perSelectIDs.Contains(user.Id))
                    {
                        continue;
                    }
                    break;
                default:
                    break;
            }
            //1_从回收队列中获取
            ChatContactSelectItem item = CommonUtil.GetItemFromUnUse<ChatContactSelectItem>(SelectGride.transform, UnUseRoot);
            //2_有可能 回收队列中没有  创建新的
            if (item == null)
            {
                item = chatspace.ChatUtils.LoadItem<ChatContactSelectItem>(SelectGride.gameObject, "ChatContactSelectItem");
            }
            item.SetInfo(user, SelectContact);
            if (item != null && !ContactSelectItems.Contains(item))
            {
                ContactSelectItems.Add(item);
                ContactSelectItemDic[user.Id] = item;
            }
            // The layout and scroll position are reset on each added row, so the list stays laid
            // out and scrolled to the top while it fills.
            SelectGride.Reposition();
            SelectScrollView.ResetPosition();
        }
        if (ContactSelectItems.Count == 0)
        {
            NullSelectObj.SetActive(true);
        }
        else
        {
            NullSelectObj.SetActive(false);
        }
    }

    /// <summary>
    /// This overload is used for kicking. It fills in the member's details from ChatUserData by ID,
    /// and it does not change the empty placeholder.
    /// </summary>
    private void RefreshSelectItem(List<ulong> list)
    {
        int total = list.Count;
        for (int i = 0; i < total; i++)
        {
            //List<ulong> -》是private／group的创建者
            if (list[i] == LocalDataManager.ID) { continue; }
            ChatUser user = Singleton<ChatUserData>.Instance.GetUser(list[i]);
            //1_从回收队列中获取
            ChatContactSelectItem item = CommonUtil.GetItemFromUnUse<ChatContactSelectItem>(SelectGride.transform, UnUseRoot);
            //2_有可能 回收队列中没有  创建新的
            if (item == null)
            {
                item = chatspace.ChatUtils.LoadItem<ChatContactSelectItem>(SelectGride.gameObject, "ChatContactSelectItem");
            }
            item.SetInfo(user, SelectContact);
            if (item != null && !ContactSelectItems.Contains(item))
            {
                ContactSelectItems.Add(item);
                ContactSelectItemDic[user.Id] = item;
            }
            SelectGride.Reposition();
            SelectScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// IDs selected with SelectContact since the last reset. ToReqChatCreate reads them.
    /// </summary>
    List<ulong> selectIDs;//已选
    /// <summary>
    /// The chat's members when SetMember ran. Rows for them are hidden in add modes, and in mode 1
    /// they are added to the new group's members.
    /// </summary>
    List<ulong> perSelectIDs;//群组初始成员
    private void CleanSelect()
    {

        for (int i = 0; i < ContactSelectItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ContactSelectItems[i], UnUseRoot);
        }
        ContactSelectItems.Clear();
        ContactSelectItemDic.Clear();
    }

    #endregion
    //搜索联系人界面
    #region
    bool isSearched;
    /// <summary>
    /// Each result row gets the raw query text so it can highlight the match. Old results are
    /// returned to the pool first, so a new search replaces the previous one.
    /// </summary>
    private void RefreshSearchItem(List<ChatContact> list)
    {
        CleanSearch();
        int total = list.Count;
        for (int i = 0; i < total; i++)
        {
            ChatContact Info = list[i];
            //1_从回收队列中获取
            ChatContactSearchItem item = CommonUtil.GetItemFromUnUse<ChatContactSearchItem>(SearchGride.transform, UnUseRoot);
            //2_有可能 回收队列中没有  创建新的
            if (item == null)
            {
                item = chatspace.ChatUtils.LoadItem<ChatContactSearchItem>(SearchGride.gameObject, "ChatContactSearchItem");
            }
            item.SetInfo(Info, SearchInput.value);
            if (item != null && !ChatContactSearchItems.Contains(item))
            {
                ChatContactSearchItems.Add(item);
            }

            SearchGride.Reposition();
            SearchScrollView.ResetPosition();
        }
    }
    private void CleanSearch()
    {

        for (int i = 0; i < ChatContactSearchItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChatContactSearchItems[i], UnUseRoot);
        }
        ChatContactSearchItems.Clear();

    }
    #endregion


    //创建／改变成员
    #region
    private void ToReqChatCreate()
    {
        // With nothing selected, Sure sends nothing and the picker stays open.
        if (selectIDs.Count == 0) { return; }

        switch (AddMemberModel)
        {
            case 0://创建private／group

                // Choosing one contact in create mode opens a private chat with them. Choosing
                // more creates a group of those contacts plus the local player. The private-chat
                // callback refreshes the chat windows and resets this panel itself, because it
                // does not go through OnSetMember.
                if (selectIDs.Count == 1)
                {
                    Singleton<ChatData>.Instance.SetCurContact(ChatType.Private, string.Empty, selectIDs[0], () =>
                    {
                        ChatWindowPanel.Refresh();
                        ChatInfoUIPanel.Refresh();
                        CancelClick(null);
                        Refresh();
                    });
                }
                else
                {
                    List<ulong> totalIDs = new List<ulong>(selectIDs);
                    totalIDs.Add(LocalDataManager.ID);
                    Singleton<ChatModule>.Instance.ToReqChatCreate(3, string.Empty, 0, totalIDs, OnSetMember);
                }

                break;
            case 1://private->group
                // The new group is the picked users plus the private chat's existing members. For
                // example, picked [A, B] and existing [me, C] give [A, B, me, C].
                List<ulong> gpIDs = new List<ulong>(selectIDs);
                gpIDs.AddRange(perSelectIDs);
                Singleton<ChatModule>.Instance.ToReqChatCreate(3, string.Empty, 0, gpIDs, OnSetMember);
                break;
            case 2://add member
                List<ulong> IDs = new List<ulong>(selectIDs);
                // Adding members and kicking members both act on the open chat's ContactID, and
                // send only the IDs picked in this session.
                Singleton<ChatModule>.Instance.ToReqChatJoin(mChatData.CurChatContact.ContactID, IDs, OnSetMember);
                break;
            case 3://kick member
                IDs = new List<ulong>(selectIDs);
                Singleton<ChatModule>.Instance.ToReqChatKick(mChatData.CurChatContact.ContactID, IDs, OnSetMember);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ChatModule calls this when a create, join or kick request finishes. It shows the message for
    /// the mode. After creating or adding, the info panel is hidden; after kicking it is refreshed,
    /// because the chat stays the same. CancelClick then sets the mode back to 0.
    /// </summary>
    public void OnSetMember()
    {
        switch (AddMemberModel)
        {
            case 0:
                PopMessageUIItem.Show(4665);
                ChatInfoUIPanel.Hide();
                break;
            case 1:
            case 2:
                PopMessageUIItem.Show(4666);
                ChatInfoUIPanel.Hide();
                break;
            case 3:
                PopMessageUIItem.Show(4667);
                ChatInfoUIPanel.Refresh();
                break;
            default:
                break;
        }
        CancelClick(null);
    }

    /// <summary>
    /// The mode comes from SetMember and stays until CancelClick sets it back to 0.
    /// ToReqChatCreate, OnSetMember and the picker filters all read it.
    /// </summary>
    int AddMemberModel = 0;//0:创建private／创建group 1：private->group 2:add member 3:kick member
    /// <summary>
    /// For adding, the mode depends on the open chat's type. A type not listed here leaves the mode
    /// unchanged. Current members are copied into perSelectIDs without duplicates, and the Sure
    /// label text is changed. The mode must be set before AddGroupClick, because the picker rows
    /// are built from it.
    /// </summary>
    public void SetMember(bool isAdd)
    {
        if (isAdd)
        {

            switch (mChatData.curChatType)
            {
                case ChatType.Private:
                    AddMemberModel = 1;
                    break;
                case ChatType.Group:
                case ChatType.MatchTeam:
                case ChatType.ZhanDui:
                    AddMemberModel = 2;
                    break;
                default:
                    break;
            }
            foreach (ulong item in mChatData.CurChatContact.UserList)
            {
                if (!perSelectIDs.Contains(item))
                {
                    perSelectIDs.Add(item);
                }
            }
            SureLabel.text = LanguageManager.GetLanguage(156);

        }
        else
        {
            AddMemberModel = 3;
            SureLabel.text = LanguageManager.GetLanguage(1794);
        }
        AddGroupClick(null);
    }

    #endregion
}

/// <summary>
/// One row in the search results. It shows the contact's name with the query highlighted, a layout
/// of member icons, and a background that marks the current, pinned or ZhanDui state. Clicking the
/// row opens that chat.
/// </summary>
public class ChatContactSearchItem : MonoBehaviour
{
    /// <summary>
    /// NGUI colour markup. string.Format puts the highlighted name inside it.
    /// </summary>
    string DefultColor = "[859C72]{0}[-]";
    private UILabel Name;
    private UISprite IconBack;
    private Transform IconRoot;
    private UISprite Back;
    private GameObject IsZhanDui;
    public ChatContact Info { get; private set; }
    /// <summary>
    /// Shared by every search row. Each row's Awake subscribes, and every click is sent to all
    /// rows. The clicked row finds its own Back and opens the chat, while the others set their
    /// background back to normal. That is how the highlight moves from one row to another.
    /// OnDestroy unsubscribes.
    /// </summary>
    public static Action<GameObject> ItemClickAction;
    //==================
    Transform SelfTrans;
    GameObject SelfObj;
    Transform Parent;
    PlayerNameItem NameItem;
    UIReference uiReference;
    ChatUser User;
    /// <summary>
    /// The uiReference check makes the field binding and the event subscription run only once, even
    /// if Awake runs again.
    /// </summary>
    public void Awake()
    {
        SelfTrans = transform;
        SelfObj = gameObject;
        Parent = transform.parent;
        if (uiReference == null)
        {
            uiReference = GetComponent<UIReference>();
            Name = uiReference.ObjectList[0].GetComponent<UILabel>();
            IconRoot = uiReference.ObjectList[1].transform;
            IconBack = uiReference.ObjectList[2].GetComponent<UISprite>();
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(uiReference.ObjectList[3]);
            IsZhanDui = uiReference.ObjectList[6];
            //==========
            Back = uiReference.ObjectList[9].GetComponent<UISprite>();
            ItemClickAction += OnItemClick;
            NGUITools.AddMissingComponent<MyUIButtonListener>(Back.gameObject).onClick = (GameObject obj) =>
            {
                ItemClickAction(obj);
            };
        }
        LanguageManager.FilterUILable(transform);
    }

    /// <summary>
    /// Parent is moved to the nearest scroll view, so UpdateActive works out the item's position
    /// from the scrolled offset.
    /// </summary>
    void OnEnable()
    {
        var view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (view != null)
        {
            Parent = view.transform;
        }
    }
    void OnDestroy()
    {
        ItemClickAction -= OnItemClick;
    }
    /// <summary>
    /// The item is hidden when its position in the scroll view, the parent's y plus its own y, is
    /// more than 1000 units from the centre. For example, a parent at 300 and an item at -1400 give
    /// -1100, so the item is hidden. At 900 it is shown again.
    /// </summary>
    public void UpdateActive()
    {

        if (Parent == null)
        {
            OnEnable();
        }
        if (Parent == null)
        {
            return;
        }
        if (Parent.localPosition.y + SelfTrans.localPosition.y > 1000f
              || Parent.localPosition.y + SelfTrans.localPosition.y < -1000f)
        {
            if (SelfObj.activeSelf)
            {
                SelfObj.SetActive(false);
            }
        }
        else
        {
            if (!SelfObj.activeSelf)
            {
                SelfObj.SetActive(true);
            }
        }

    }
    /// <summary>
    /// A null contact is ignored. For one-person chat types, ContactID is parsed as a ulong to look
    /// up the user. For other types, User is not read by RefreshIcon. The VIP name tag is reset and
    /// hidden, and RefreshIcon shows it again only for a single user.
    /// </summary>
    public void SetInfo(ChatContact Info, string search)
    {
        if (Info == null)
        {
            return;
        }
        if (!SelfObj.activeSelf)
        {
            SelfObj.SetActive(true);
        }
        this.Info = Info;
        IsZhanDui.SetActive(false);
        switch (Info.mType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.System:
            case ChatType.Fans:
                User = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(Info.ContactID));
                break;
            case ChatType.ZhanDui:
                IsZhanDui.SetActive(true);
                break;
        }

        NameItem.Reset();
        NameItem.gameObject.SetActive(false);
        RefreshIcon();
        // The current chat gets the highlighted background. Other chats with IsZhiDing set get
        // their own background, and every other row, including ZhanDui rows, gets the default one.
        if (Singleton<ChatData>.Instance.IsCurContact(Info.UniqueID))
        {
            Back.spriteName = "bg_shenglvan";
        }
        else
        {
            if (Info.mType == ChatType.ZhanDui)
            {
                Back.spriteName = "ltkd_1";
            }
            else if (Info.IsZhiDing)
            {
                Back.spriteName = "shouye";
            }
            else
            {
                Back.spriteName = "ltkd_1";
            }
        }
        Name.text = string.Format(DefultColor, ResNameTool.SearchWordLight(search, ChatUtils.GetContactName(Info, false)));


        // The GameObject is renamed to the contact's UniqueID.
        name = Info.UniqueID;
    }

    /// <summary>
    /// Runs for every search row on each click. Only the row that owns go changes the current chat.
    /// One-person types pass the numeric ID, and other types pass ContactID as a string. Every
    /// other row sets its background back to normal.
    /// </summary>
    public void OnItemClick(GameObject go)
    {
        if (Info == null || Back == null)
        {
            return;
        }
        if (go == Back.gameObject)
        {
            switch (Info.mType)
            {
                case ChatType.Private:
                case ChatType.Shortcut:
                case ChatType.System:
                case ChatType.Fans:
                    Singleton<ChatData>.Instance.SetCurContact(Info.mType, string.Empty, ulong.Parse(Info.ContactID));
                    break;
                default:
                    Singleton<ChatData>.Instance.SetCurContact(Info.mType, Info.ContactID, 0);
                    break;
            }
            ChatWindowPanel.Refresh();
            ChatInfoUIPanel.Hide();
            Back.spriteName = "bg_shenglvan";
        }
        else
        {
            if (Info.mType == ChatType.ZhanDui)
            {
                Back.spriteName = "ltkd_1";
            }
            else if (Info.IsZhiDing)
            {
                Back.spriteName = "shouye";
            }
            else
            {
                Back.spriteName = "ltkd_1";
            }
        }
    }
    /// <summary>
    /// The icon count, clamped to between 1 and 9, picks which child of IconRoot is shown: child
    /// count-1. For example, 4 members turn on child 3, and its slots get users 0 to 3. An empty
    /// list shows layout 0 with blank slots, and members past nine fill only as many slots as that
    /// layout has.
    /// </summary>
    void RefreshIcon()
    {
        List<ChatUser> listIcon = new List<ChatUser>();
        switch (Info.mType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.System:
            case ChatType.Fans:
                listIcon.Add(User);
                break;
            default:
                foreach (var item in Info.UserList)
                {
                    ChatUser user = Singleton<ChatUserData>.Instance.GetUser(item);
                    if (user != null)
                    {
                        listIcon.Add(user);
                    }
                }
                break;
        }
        Transform tf;
        int value = Mathf.Clamp(listIcon.Count, 1, 9);
        if (value == 1 && listIcon.Count > 0 && listIcon[0] != null)
        {
            NameItem.gameObject.SetActive(true);
            NameItem.SetVip(listIcon[0].VIPCard, listIcon[0].VIPLevel);
        }
        for (int i = 0; i < IconRoot.childCount; i++)
        {
            tf = IconRoot.GetChild(i);
            if (i == value - 1)
            {
                tf.gameObject.SetActive(true);
                for (int j = 0; j < tf.childCount; j++)
                {
                    SetIcon(tf.GetChild(j), j < listIcon.Count ? listIcon[j] : null);
                }
            }
            else
            {
                tf.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A null user leaves the slot unchanged. The texture is downloaded and applied when it
    /// arrives, while the 52 by 52 size is set at once.
    /// </summary>
    void SetIcon(Transform tr, ChatUser user)
    {
        if (user == null)
        {
            return;
        }

        UITexture Icon = tr.FindChild("player").GetComponent<UITexture>();
        DXLoad.instance.DownLoadIcon((int)user.Icon, user.PassIcon, (Texture2D tex) =>
        {
            Icon.mainTexture = tex;
        });

        Icon.width = 52;
        Icon.height = 52;



    }


}
