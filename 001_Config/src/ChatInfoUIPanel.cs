/*
 * Builds and drives the info panel for the contact currently selected in chat data, and defines
 * two list cells, one for members and one for invite messages. The panel is created lazily through
 * Instance, and Awake wires its widgets by fixed UIReference indexes. Every Open runs
 * PanelRefresh, which reads ChatData.CurChatContact, sets controls by chat type and rebuilds the
 * pooled member grid. A coroutine then places the settings block under the grid. Toggle clicks
 * only send ChatModule requests; the sliders change when RefreshSetUI re-reads the contact's
 * flags. ChatInviteItem shows a team invite message that expires 60 seconds after its timestamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using chatspace;

public class ChatInfoUIPanel : BaseUIPanel
{
    /// <summary>
    /// Set on the first Instance access. Close destroys the GameObject without clearing this field,
    /// but Unity's overloaded null check then reports it as null, so the next access builds a fresh
    /// panel.
    /// </summary>
    private static ChatInfoUIPanel instance = null;

    private GameObject ContentRoot;
    private UIScrollView mScrollView;
    private GameObject MemberItem;
    private GameObject AddMemberObj;
    private UIGrid ChatGrid;
    private Transform UnUseRoot;

    private Transform SettingRoot;
    private GameObject GroupSetObj;
    private Transform BaseSetTrans;

    private GameObject ExitBtn;

    //Base
    private GameObject DelMemberObj;
    private UILabel Name;
    private UISprite ReNameObj;
    private UISprite ZhiDingObj;
    private UISprite MianDaRaoObj;
    private UISprite QRCodeObj;


    private ChatData mChatData;
    private ChatContact CurContact;
    /// <summary>
    /// Holds the cells currently shown so Clean can return each one to the pool. The dictionary
    /// keys them by user Id, and a repeated Id overwrites the earlier entry.
    /// </summary>
    private List<ChatMemberItem> ChatMemberItems;
    private Dictionary<UInt64, ChatMemberItem> ChatMemberItemDic;

    private UISlider ZhiDing;
    private UISlider MianDaRao;

    /// <summary>
    /// Grid bounds measured in the grid's own space, used only to place SettingRoot below the last
    /// row.
    /// </summary>
    private Bounds mBounds;

    /// <summary>
    /// Loads the prefab, puts it under the UI root, resets position and scale, and runs the
    /// language filter before adding the component. On an active object, adding the component runs
    /// Awake, so the widgets are wired before the caller gets the panel.
    /// </summary>
    public static ChatInfoUIPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject panelObj = ResManager.GetGameObj("ChatInfoUIPanel");
                panelObj.transform.parent = UICenter.instance.Root;
                panelObj.transform.localPosition = Vector3.zero;
                panelObj.transform.localScale = Vector3.one;
                LanguageManager.FilterUILable(panelObj.transform);
                instance = panelObj.AddComponent<ChatInfoUIPanel>();
            }
            return instance;
        }
    }

    /// <summary>
    /// False once Hide has deactivated the panel, so Refresh and RefreshSetUI skip a hidden panel.
    /// </summary>
    public static bool IsExist
    {
        get { return (instance != null && instance.gameObject.activeInHierarchy); }
    }

    /// <summary>
    /// Each ObjectList index must match the prefab's slot order. Slots 8, 11, 12, 18 and 19 are
    /// read both as objects and as components on those objects.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        mChatData = Singleton<ChatData>.Instance;
        ChatMemberItems = new List<ChatMemberItem>();
        ChatMemberItemDic = new Dictionary<UInt64, ChatMemberItem>();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            ExitBtn = r.ObjectList[0];
            ExitBtn.AddComponent<MyUIButtonListener>().onClick = ExitClick;

            AddMemberObj = r.ObjectList[1];
            AddMemberObj.AddComponent<MyUIButtonListener>().onClick = AddMemberClick;

            ZhiDing = r.Get<UISlider>(2);
            MianDaRao = r.Get<UISlider>(3);

            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = SearchRecordClick;
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = CleanRecordClick;
            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = BackClick;

            MemberItem = r.ObjectList[7];
            // Puts the component on the template so every clone made by AddOneMember carries it.
            MemberItem.AddComponent<ChatMemberItem>();
            ContentRoot = r.ObjectList[8];
            mScrollView = r.Get<UIScrollView>(8);
            ChatGrid = r.Get<UIGrid>(9);
            UnUseRoot = r.ObjectList[10].transform;


            r.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = ZhiDingClick;
            ZhiDingObj = r.Get<UISprite>(11);
            r.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = MianDaRaoClick;
            MianDaRaoObj = r.Get<UISprite>(12);
            SettingRoot = r.ObjectList[13].transform;
            GroupSetObj = r.ObjectList[14];
            BaseSetTrans = r.ObjectList[15].transform;


            DelMemberObj = r.ObjectList[16];
            DelMemberObj.AddComponent<MyUIButtonListener>().onClick = DelMemberClick;

            Name = r.Get<UILabel>(17);
            r.ObjectList[18].AddComponent<MyUIButtonListener>().onClick = ReNameClick;
            ReNameObj = r.Get<UISprite>(18);
            r.ObjectList[19].AddComponent<MyUIButtonListener>().onClick = QRCodeClick;
            QRCodeObj = r.Get<UISprite>(19);
        }
    }

    public override void Open()
    {
        base.Open();
        PanelRefresh();
    }

    /// <summary>
    /// Destroys the panel. Hide, by contrast, only deactivates it, and the same instance is reused
    /// on the next Show.
    /// </summary>
    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
    }

    public static void Show()
    {
        Instance.Open();
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void Refresh()
    {
        if (IsExist)
        {
            instance.PanelRefresh();
        }
    }

    /// <summary>
    /// Shows a pop message, then copies the contact's pin and mute flags onto the two sliders.
    /// </summary>
    public static void RefreshSetUI()
    {
        if (IsExist)
        {
            PopMessageUIItem.Show(4916);
            instance.RefreshSet();
        }
    }

    public static void CloseUI()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }


    /// <summary>
    /// Asks for confirmation first. In the callback, System contacts return without leaving or
    /// closing. One-to-one types close the chat by a numeric id, which UInt64.Parse requires
    /// ContactID to hold, and every other type leaves by its string id. The callback then drops the
    /// local content, clears the current contact, refreshes both chat panels and closes this one.
    /// </summary>
    private void ExitClick(GameObject obj)
    {
        if (CurContact == null)
            return;

        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4681), () =>
        {
            ChatModule module = Singleton<ChatModule>.Instance;
            switch (CurContact.mType)
            {
                case ChatType.System:
                    return;
                case ChatType.Fans:
                case ChatType.Shortcut:
                case ChatType.Private:
                    module.ToReqChatFansClose(UInt64.Parse(CurContact.ContactID));
                    break;
                default:
                    module.ToReqChatLeave(CurContact.ContactID);
                    break;
            }

            Singleton<ChatData>.Instance.RemoveContent(CurContact.UniqueID);
            Singleton<ChatData>.Instance.SetNullContact();
            Singleton<ChatData>.Instance.ResetCurContact();
            ChatContactPanel.Refresh();
            ChatWindowPanel.Refresh();

            Close();
            return;
        }, null, false, LanguageManager.GetLanguage(4660));
        MessageBoxUIPanel.instance.SetOKButtonColor(false);
    }


    /// <summary>
    /// Passes true for the add button; DelMemberClick passes false for the delete button.
    /// </summary>
    private void AddMemberClick(GameObject obj)
    {
        ChatContactPanel.Instance.SetMember(true);
    }

    private void DelMemberClick(GameObject obj)
    {
        ChatContactPanel.Instance.SetMember(false);
    }


    /// <summary>
    /// Sends setting 1 with the inverse of the current pin flag. One-to-one types are addressed by
    /// a numeric id and an empty string, and the others by their string id and 0. No local state
    /// changes here.
    /// </summary>
    private void ZhiDingClick(GameObject obj)
    {
        if (CurContact == null)
            return;
        var module = Singleton<ChatModule>.Instance;
        switch (CurContact.mType)
        {
            case ChatType.Fans:
            case ChatType.Shortcut:
            case ChatType.Private:
                module.ToReqChatSet(1, string.Empty, UInt64.Parse(CurContact.ContactID), !CurContact.IsZhiDing);
                break;
            default:
                module.ToReqChatSet(1, CurContact.ContactID, 0, !CurContact.IsZhiDing);
                break;
        }
    }

    /// <summary>
    /// Same request shape as ZhiDingClick, but for setting 2 and the mute flag.
    /// </summary>
    private void MianDaRaoClick(GameObject obj)
    {
        if (CurContact == null)
            return;
        var module = Singleton<ChatModule>.Instance;
        switch (CurContact.mType)
        {
            case ChatType.Fans:
            case ChatType.Shortcut:
            case ChatType.Private:
                module.ToReqChatSet(2, string.Empty, UInt64.Parse(CurContact.ContactID), !CurContact.IsMianDaRao);
                break;
            default:
                module.ToReqChatSet(2, CurContact.ContactID, 0, !CurContact.IsMianDaRao);
                break;
        }
    }







    private void SearchRecordClick(GameObject obj)
    {

    }

    /// <summary>
    /// Only Group contacts open the QR popup; the click does nothing for any other type.
    /// </summary>
    private void QRCodeClick(GameObject obj)
    {
        if (CurContact == null)
            return;
        switch (CurContact.mType)
        {
            case ChatType.Group:
                QRCodePopPanel.Show(4, UInt64.Parse(CurContact.ContactID), CurContact.Owner.ToString());
                break;
        }
    }

    /// <summary>
    /// After confirmation the callback closes the panel, then clears the stored messages and
    /// refreshes the chat window and contact list.
    /// </summary>
    private void CleanRecordClick(GameObject obj)
    {
        if (CurContact == null)
            return;
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4682), () =>
        {
            Close();
            mChatData.ClearContactChat(CurContact.UniqueID);
            ChatWindowPanel.RefreshItem();
            ChatContactPanel.Refresh();
            return;
        }, null, false, LanguageManager.GetLanguage(7094));
        MessageBoxUIPanel.instance.SetOKButtonColor(false);
    }

    private void ReNameClick(GameObject obj)
    {
        // Runs after the rename request: it refreshes this panel and the chat window, then hides
        // the input box.
        Action finish = () =>
        {
            Refresh();
            ChatWindowPanel.RefreshSetUI();
            InputBoxPopPanel.Hide();
        };


        InputBoxPopPanel.Show(2,
            (string str) =>
            {
                // Rejects empty input and input equal to the placeholder text, shows a message and
                // keeps the input box open.
                if (string.IsNullOrEmpty(str) || str.Equals(LanguageManager.GetLanguage(4669)))
                {
                    PopMessageUIItem.Show(182);
                    return;
                }
                str = unsafeconfig.ReplaceUnSafeText(str);
                Singleton<ChatModule>.Instance.ToReqChatChangeName(CurContact.ContactID, str, finish);
            }
            );
    }

    private void BackClick(GameObject obj)
    {
        Hide();
    }


    /// <summary>
    /// Re-enables every toggle at full alpha before the switch. A hidden instance can be shown
    /// again for another contact, so dimming left over from a ZhanDui contact would otherwise stay.
    /// </summary>
    private void PanelRefresh()
    {
        CurContact = mChatData.CurChatContact;
        if (CurContact == null) return;

        MianDaRaoObj.alpha = 1;
        MianDaRaoObj.collider.enabled = true;
        ZhiDingObj.alpha = 1;
        ZhiDingObj.collider.enabled = true;
        ReNameObj.alpha = 1;
        ReNameObj.collider.enabled = true;
        ExitBtn.SetActive(true);
        switch (CurContact.mType)
        {
            case ChatType.Fans:
            case ChatType.Shortcut:
            case ChatType.System:
            case ChatType.MatchTeam:
                DelMemberObj.SetActive(false);
                AddMemberObj.SetActive(false);
                break;
            case ChatType.ZhanDui:
                ExitBtn.SetActive(false);
                DelMemberObj.SetActive(false);
                AddMemberObj.SetActive(false);
                ZhiDingObj.collider.enabled = false;
                ReNameObj.collider.enabled = false;
                ZhiDingObj.alpha = 0.8f;
                ReNameObj.alpha = 0.8f;
                break;
            default:
                // Only the contact's owner sees the delete-member button.
                DelMemberObj.SetActive(CurContact.Owner == LocalDataManager.ID);
                AddMemberObj.SetActive(true);
                break;
        }
        RefreshMemberItem();

        // Checks activeSelf because Unity cannot start a coroutine on an inactive object.
        if (gameObject.activeSelf)
            StartCoroutine(RefreshSetting());
    }

    /// <summary>
    /// Group-style types show the group block and push the base settings down 140 units to make
    /// room for it. The settings root goes 55 units below the grid's bottom edge. For example, grid
    /// y 0, bounds center -100 and height 200 give a bottom of -200, so the root sits at -255.
    /// </summary>
    private IEnumerator RefreshSetting()
    {
        Name.text = CurContact.Name;
        RefreshSet();
        switch (CurContact.mType)
        {
            case ChatType.Fans:
            case ChatType.Shortcut:
            case ChatType.System:
            case ChatType.Private:
            case ChatType.MatchTeam:
                GroupSetObj.SetActive(false);
                BaseSetTrans.localPosition = Vector3.zero;
                break;
            default:
                GroupSetObj.SetActive(true);
                BaseSetTrans.localPosition = new Vector3(0, -140f, 0);
                break;
        }

        mBounds = NGUIMath.CalculateRelativeWidgetBounds(ChatGrid.transform, ChatGrid.transform);

        Vector3 posi = ChatGrid.transform.localPosition;
        SettingRoot.localPosition = new Vector3(0, posi.y + mBounds.center.y - (mBounds.size.y * 0.5f) - 55f, 0);

        // Keeps the settings root off until the end of the frame, then turns it back on and resets
        // the scroll view so it measures the moved content.
        SettingRoot.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        SettingRoot.gameObject.SetActive(true);

        mScrollView.ResetPosition();
    }


    /// <summary>
    /// Sliders act as on/off switches: 1 when the flag is set, 0 otherwise.
    /// </summary>
    private void RefreshSet()
    {
        ZhiDing.value = CurContact.IsZhiDing ? 1 : 0;
        MianDaRao.value = CurContact.IsMianDaRao ? 1 : 0;
    }


    /// <summary>
    /// One-to-one chats skip the local user, so only the other party is listed. Every other type
    /// lists all members.
    /// </summary>
    private void RefreshMemberItem()
    {
        Clean();

        int ct = CurContact.UserList.Count;
        for (int i = 0; i < ct; i++)
        {
            ChatUser user = Singleton<ChatUserData>.Instance.GetUser(CurContact.UserList[i], true);
            switch (CurContact.mType)
            {
                case ChatType.Fans:
                case ChatType.Shortcut:
                case ChatType.Private:
                    if (user.Id == LocalDataManager.ID)
                        continue;
                    break;
            }
            AddOneMember(user);
        }
    }

    private void AddOneMember(ChatUser Info)
    {
        // Reuses a pooled cell when one exists, and clones the template under the grid otherwise.
        ChatMemberItem g = CommonUtil.GetItemFromUnUse<ChatMemberItem>(ChatGrid.transform, UnUseRoot);
        if (g == null)
        {
            g = NGUITools.AddChild(ChatGrid.gameObject, MemberItem).GetComponent<ChatMemberItem>();
        }

        g.SetInfo(Info);

        if (g != null && !ChatMemberItems.Contains(g))
        {
            ChatMemberItems.Add(g);
            ChatMemberItemDic[Info.Id] = g;
        }

        // Parenting each button to ContentRoot and back moves it to the end of the grid's
        // children, so it stays after the members when the grid lays them out. Setting the same
        // parent directly would not reorder it.
        AddMemberObj.transform.parent = ContentRoot.transform;
        AddMemberObj.transform.parent = ChatGrid.transform;

        DelMemberObj.transform.parent = ContentRoot.transform;
        DelMemberObj.transform.parent = ChatGrid.transform;

        ChatGrid.Reposition();
    }

    /// <summary>
    /// Returns every tracked cell to UnUseRoot for reuse, then forgets them.
    /// </summary>
    private void Clean()
    {
        for (int i = 0; i < ChatMemberItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChatMemberItems[i], UnUseRoot);
        }
        ChatMemberItems.Clear();
        ChatMemberItemDic.Clear();
    }
}

/// <summary>
/// Chat cell for a team invite message, showing the sender's icon, name and VIP badge and an
/// expired state.
/// </summary>
public class ChatInviteItem : ChatBaseUIItem
{
    private GameObject IsFocus;
    private UISprite IconBack;
    private UITexture Icon;
    private UILabel Name;
    private Transform Root;
    private PlayerNameItem NameItem;

    private GameObject IsOverdueObj;
    private UISprite BtnBack;

    private UIReference r;
    private ChatUser User;
    private string text;

    private bool isOverdue;

    public override void OnAwake()
    {
        base.OnAwake();
        // The r check makes the wiring run once, even if OnAwake is called again.
        if (r == null)
        {
            r = GetComponent<UIReference>();
            IsFocus = r.ObjectList[0];
            IconBack = r.ObjectList[1].GetComponent<UISprite>();
            IconBack.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = OnClickIcon;
            Icon = r.ObjectList[2].GetComponent<UITexture>();
            r.ObjectList[3].AddMissingComponent<MyUIButtonListener>().onClick = OnClickItem;
            Root = r.ObjectList[4].transform;
            Name = r.ObjectList[5].GetComponent<UILabel>();
            NameItem = r.ObjectList[6].AddMissingComponent<PlayerNameItem>();

            IsOverdueObj = r.ObjectList[7];
            BtnBack = r.Get<UISprite>(8);
        }
    }

    /// <summary>
    /// Rechecks expiry each frame only until the invite expires, after which the flag stays set
    /// until SetInfo runs again. With Info.Time 1000, a timestamp of 1060 is still valid and 1061
    /// is expired (61 &gt; 60).
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!isOverdue)
        {
            isOverdue = (int)(ChatUtils.GetTimeStamp() - Info.Time) > 60;
            IsOverdueObj.SetActive(isOverdue);
            BtnBack.spriteName = isOverdue ? "bg_yuanlvg" : "bg_yuanlv";
        }
    }

    /// <summary>
    /// Null input leaves the cell unchanged. The message text is rewritten in place by the key and
    /// audio parsers, and the result is kept for OnClickItem. Expiry is computed here as well, so
    /// the cell shows the right state before the first update.
    /// </summary>
    public override void SetInfo(ChatItem Info)
    {
        if (Info == null) return;
        base.SetInfo(Info);

        User = Singleton<ChatUserData>.Instance.GetUser(Info.UserId, true);

        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (Texture2D tex) =>
        {
            Icon.mainTexture = tex;
        });
        Name.text = ChatUtils.GetChatName(User);
        NameItem.SetVip(User.VIPCard, User.VIPLevel);

        text = Info.Text;
        ChatUtils.AnalyticalMsgKey(ref text);
        int voicetime = 0;
        ChatUtils.ReadAudioString(ref text, ref voicetime);
        isOverdue = (int)(ChatUtils.GetTimeStamp() - Info.Time) > 60;
        IsOverdueObj.SetActive(isOverdue);
        BtnBack.spriteName = isOverdue ? "bg_yuanlvg" : "bg_yuanlv";
    }

    /// <summary>
    /// 120 units for the body, plus 17 while the name label is shown.
    /// </summary>
    public override int GetHeight()
    {
        return 120 + (Name.gameObject.activeSelf ? 17 : 0);
    }

    /// <summary>
    /// For other users' messages, hiding the name raises the body by 17 units to fill its space.
    /// The layout of the user's own messages is not changed.
    /// </summary>
    public override void ShowHideName(bool isshow, bool isself)
    {
        base.ShowHideName(isshow, isself);
        Name.gameObject.SetActive(isshow);
        if (isself)
            return;
        if (!isshow)
            Root.transform.localPosition = new Vector3(34, 17, 0);
        else
            Root.transform.localPosition = new Vector3(34, 0, 0);
    }

    /// <summary>
    /// Ignores clicks when there is no user or the Id is 0.
    /// </summary>
    public void OnClickIcon(GameObject go)
    {
        if (User == null)
            return;
        if (User.Id == 0)
            return;

        PlayerMiniInfoUIPanel.Show(User.Id);
    }

    /// <summary>
    /// Does nothing on empty text. An expired invite shows a message instead of being opened.
    /// </summary>
    public void OnClickItem(GameObject go)
    {
        if (string.IsNullOrEmpty(text))
            return;
        if (isOverdue)
        {
            PopMessageUIItem.Show(8062);
            return;
        }
        ChatUtils.ParseTeamInviteUrl(text);
    }
}


/// <summary>
/// Grid cell for one chat member, showing icon, name and VIP badge; tapping the icon opens that
/// user's mini info panel.
/// </summary>
public class ChatMemberItem : MonoBehaviour
{
    private UILabel Name;
    private UISprite IconBack;
    private UITexture Icon;
    private PlayerNameItem NameItem;

    public ChatUser User { get; private set; }

    private Transform SelfTrans;
    private GameObject SelfObj;
    private Transform Parent;

    private UIReference r;

    /// <summary>
    /// Caches its transform, GameObject and parent, and wires the widgets once.
    /// </summary>
    public void Awake()
    {
        SelfTrans = transform;
        SelfObj = gameObject;
        Parent = transform.parent;
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Icon = r.Get<UITexture>(0);
            Name = r.Get<UILabel>(1);
            IconBack = r.Get<UISprite>(2);
            IconBack.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = OnClickIcon;
            NameItem = r.ObjectList[3].AddMissingComponent<PlayerNameItem>();
        }
    }

    /// <summary>
    /// Does nothing until Awake has wired the widgets, and ignores null input. The icon texture
    /// arrives later through the download callback.
    /// </summary>
    public void SetInfo(ChatUser Info)
    {
        if (r != null)
        {
            if (Info == null) return;
            User = Info;

            DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (Texture2D tex) =>
            {
                Icon.mainTexture = tex;
            });
            Name.text = ChatUtils.GetChatName(User);
            NameItem.SetVip(User.VIPCard, User.VIPLevel);
        }
    }

    public void OnClickIcon(GameObject go)
    {
        if (User == null)
            return;
        if (User.Id == 0)
            return;

        PlayerMiniInfoUIPanel.Show(User.Id);
    }
}
