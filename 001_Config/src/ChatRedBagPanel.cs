/*
 * Hosts the red-bag dialog, which switches between three views: opening a received bag, sending a
 * new bag to the current contact, and a list of receivers. The static Show overloads set the
 * shared static fields type, Info, moneytype or talk before calling Open. Open's PanelRefresh then
 * reads them to pick the view, so those fields must be set first. Opening a bag sends a receive
 * request whose reply replaces Info and switches to the receiver list. Sending checks the typed
 * count and amount before sending the request. Receiver rows are pooled through UnUseRoot and
 * tracked in a list and a user-id map.
 */
using System.Collections.Generic;
using UnityEngine;
using usercmd;
using chatspace;

public class ChatRedBagPanel : BaseUIPanel
{
    private static ChatRedBagPanel instance;
    /// <summary>
    /// Builds the panel lazily from the ChatRedBagPanel prefab under the UI root. Close destroys
    /// the object and Unity then reports it as null, so the next access builds a fresh panel.
    /// </summary>
    public static ChatRedBagPanel Instance
    {
        get
        {
            if (instance == null)
            {
                var go = ResManager.GetGameObj("ChatRedBagPanel");
                go.transform.parent = UICenter.instance.Root;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                LanguageManager.FilterUILable(go.transform);
                instance = go.AddComponent<ChatRedBagPanel>();
            }
            return instance;
        }
    }
    public static bool IsExist
    {
        get { return instance != null; }
    }

    private GameObject SelfGo;

    private GameObject OpenObj;
    private GameObject InfoObj;
    private GameObject SendObj;

    private UITexture OpenIcon;
    private UILabel OpenName;
    private UILabel OpenContent;
    private UILabel OpenMember;

    private UITexture InfoIcon;
    private UILabel InfoName;
    private UILabel InfoCount;
    private UILabel ReceiverInfo;
    private UIScrollView ReceiverView;
    private UIGrid ReceiverGrid;
    private GameObject ReceiverItem;
    private Transform UnUseRoot;

    private UIInput SendBagNum;
    private UIInput SendLoveNum;
    private UIInput SendMsg;
    private UILabel SendName;
    private UITexture SendIcon;
    private UILabel SendCost;

    private GameObject OverdueObj;
    private GameObject NullObj;
    private GameObject OpenRootObj;
    private GameObject InfoRootObj;

    private UILabel MoneyType;

    private Animator mAnimator;

    private GameObject IsNull;

    /// <summary>
    /// Caches widgets from fixed UIReference slots, so the prefab's slot order must match these
    /// indices. AddComponent runs Awake at once on an active object, so these references exist
    /// before Instance returns and Open uses them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        mChatData = Singleton<chatspace.ChatData>.Instance;
        ChatRedBagRecItems = new List<ChatRedBagRecItem>();
        ChatRedBagRecItemDic = new Dictionary<ulong, ChatRedBagRecItem>();
        SelfGo = this.gameObject;
        var r = GetComponent<UIReference>();
        if (r != null)
        {
            mAnimator = GetComponent<Animator>();
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = OpenClick;
            OpenIcon = r.Get<UITexture>(1);
            OpenName = r.Get<UILabel>(2);
            OpenContent = r.Get<UILabel>(3);
            InfoIcon = r.Get<UITexture>(4);
            InfoName = r.Get<UILabel>(5);
            InfoCount = r.Get<UILabel>(6);
            ReceiverInfo = r.Get<UILabel>(7);
            ReceiverView = r.Get<UIScrollView>(8);
            ReceiverGrid = r.Get<UIGrid>(9);
            ReceiverItem = r.ObjectList[10];
            // ReceiverItem is the template that RefreshInfo clones when the pool has no spare row.
            ReceiverItem.AddComponent<ChatRedBagRecItem>();
            OpenObj = r.ObjectList[11];
            InfoObj = r.ObjectList[12];
            SendObj = r.ObjectList[13];
            UnUseRoot = r.ObjectList[14].transform;
            SendBagNum = r.Get<UIInput>(15);
            SendBagNum.defaultText = LanguageManager.GetLanguage(4975);
            // The count and amount fields re-parse on every edit, which keeps sendnum and
            // sendtotal current for SendClick.
            SendBagNum.onChange = new List<EventDelegate>() { new EventDelegate(RefreshSendNum) };
            SendLoveNum = r.Get<UIInput>(16);
            SendLoveNum.defaultText = LanguageManager.GetLanguage(4976);
            SendLoveNum.onChange = new List<EventDelegate>() { new EventDelegate(RefreshSendPrice) };
            SendMsg = r.Get<UIInput>(17);
            SendMsg.defaultText = LanguageManager.GetLanguage(4803);
            SendName = r.Get<UILabel>(18);
            r.ObjectList[19].AddComponent<MyUIButtonListener>().onClick = BackClick;
            r.ObjectList[20].AddComponent<MyUIButtonListener>().onClick = BackClick;
            SendCost = r.Get<UILabel>(21);
            SendIcon = r.Get<UITexture>(22);
            r.ObjectList[23].AddComponent<MyUIButtonListener>().onClick = SendClick;
            OverdueObj = r.ObjectList[24];
            OpenRootObj = r.ObjectList[25];
            NullObj = r.ObjectList[26];
            r.ObjectList[27].AddComponent<MyUIButtonListener>().onClick = ViewClick;
            OpenMember = r.Get<UILabel>(28);
            IsNull = r.ObjectList[29];
            InfoRootObj = r.ObjectList[30];
            MoneyType = r.Get<UILabel>(31);
        }
    }

    static RetChatRedSee Info;

    static int type;            // 0 打开（过期聊聊消息） 1 发红包 2 打开红包 3 红包详情 4 打开红包（红包被抢光）
    static uint moneytype;
    static ChatItem talk;

    private ChatData mChatData;
    private ChatContact CurContact;

    /// <summary>
    /// sendnum is the bag count, sendtotal is the amount entered, and sendcost is the displayed
    /// cost, which RefreshSendPrice sets equal to sendtotal.
    /// </summary>
    private uint sendcost;
    private uint sendnum;
    private uint sendtotal;

    private List<ChatRedBagRecItem> ChatRedBagRecItems;
    private Dictionary<ulong, ChatRedBagRecItem> ChatRedBagRecItemDic;

    /// <summary>
    /// isplay blocks a second receive request while one is pending or its two-second reveal is
    /// still running.
    /// </summary>
    bool isplay;

    public override void Open()
    {
        base.Open();
        isplay = false;
        // Every open restarts the first animation and clears isplay before rebuilding the view for
        // the current type.
        mAnimator.Play("ChatRedBagPanel_1");
        PanelRefresh();
    }

    public override void Close()
    {
        base.Close();
        Destroy(base.gameObject);
    }

    /// <summary>
    /// Picks the view from a server reply. It is 3 (details) when the local user sent the bag or
    /// has already received from it. Otherwise it is 4 when the number of receives equals the bag
    /// count, and 2 if not. Example: count 5 with 5 receives, where the local user is neither the
    /// sender nor a receiver, gives 4.
    /// </summary>
    public static void Show(usercmd.RetChatRedSee RedInfo)
    {
        if (RedInfo == null)
            return;

        if (Singleton<chatspace.ChatData>.Instance.CurChatContact == null)
            return;

        ChatItem cInfo = Singleton<chatspace.ChatData>.Instance.CurChatContact.GetChatItem(RedInfo.TalkId);
        
        // The bag count is the field after the first ';' in the chat item's text.
        int num = int.Parse(cInfo.Text.Split(';')[1]);

        type = 2;

        if (cInfo.UserId == LocalDataManager.ID)
        {
            type = 3;
        }
        else
        {
            foreach (var ch in RedInfo.Receives)
            {
                if (ch.UserId == LocalDataManager.ID)
                {
                    type = 3;
                    break;
                }
            }
        }

        if (type != 3)
        {
            if (num == RedInfo.Receives.Count)
            {
                type = 4;
            }
        }

        Info = RedInfo;
        Instance.Open();
    }

    /// <summary>
    /// Opens the send view. moneyType then selects the currency label and icon in PanelRefresh.
    /// </summary>
    public static void Show(uint moneyType)
    {
        type = 1;
        moneytype = moneyType;
        Instance.Open();
    }

    /// <summary>
    /// Opens the expired-bag view for a chat item without asking the server.
    /// </summary>
    public static void Show(ChatItem chat)
    {
        type = 0;
        talk = chat;
        Instance.Open();
    }

    /// <summary>
    /// Hiding only deactivates the panel. The instance, its static state and its pooled rows are
    /// kept for the next Show.
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void Refresh()
    {
        if (instance != null)
        {
            instance.PanelRefresh();
        }
    }

    public static void CloseUI()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }

    private void OpenClick(GameObject obj)
    {
        if (Info == null)
        {
            return;
        }
        if (isplay)
        {
            return;
        }
        isplay = true;

        // The reply handler queues its work on the main thread. It plays the reveal animation,
        // stores the returned details and shows the receiver list. A second action two seconds
        // later hides the open view and clears isplay, and it is skipped if the panel has been
        // destroyed in the meantime.
        Singleton<chatspace.ChatModule>.Instance.ToReqChatRedReceive(Info.RoomId, Info.TalkId, (info) =>
        {
            isplay = true;

            Loom.QueueOnMainThread(() =>
            {
                mAnimator.Play("ChatRedBagPanel_2");

                Info = info;

                InfoObj.SetActive(true);

                RefreshInfo();
            });

            Loom.QueueOnMainThread(() =>
            {
                if (SelfGo != null)
                {
                    OpenObj.SetActive(false);
                    isplay = false;
                }
            }, 2f);
        });
    }

    private void SendClick(GameObject obj)
    {
        if (CurContact == null)
        {
            return;
        }
        // A nonzero count and a nonzero amount are both required. Each missing value shows its own
        // message and stops the send.
        if (sendnum == 0)
        {
            PopMessageUIItem.Show(4829);
            return;
        }
        if (sendtotal == 0)
        {
            PopMessageUIItem.Show(4830);
            return;
        }

        string message = string.Empty;
        // A blank message falls back to the default text. Typed text goes through
        // ReplaceUnSafeText before sending.
        if (string.IsNullOrEmpty(SendMsg.value))
        {
            message = LanguageManager.GetLanguage(4803);
        }
        else
        {
            message = unsafeconfig.ReplaceUnSafeText(SendMsg.value);
        }

        // The panel hides only when the send request calls back.
        Singleton<chatspace.ChatModule>.Instance.ToReqChatRedSend(moneytype, CurContact.ContactID, sendnum, sendtotal, message, () => {
            Hide();
        });
    }

    private void ViewClick(GameObject obj)
    {
        // Switches straight to the receiver list, using the Info already held.
        type = 3;
        PanelRefresh();
    }

    private void BackClick(GameObject obj)
    {
        Hide();
    }

    private void PanelRefresh()
    {
        // Every view depends on the current contact, so nothing is refreshed when there is none.
        CurContact = mChatData.CurChatContact;
        if (CurContact == null)
        {
            return;
        }

        switch(type)
        {
            case 0:
            case 2:
            case 4:
                SendObj.SetActive(false);
                OpenObj.SetActive(true);
                InfoObj.SetActive(false);
                RefreshOpen(type);
                break;
            case 1:
                SendObj.SetActive(true);
                OpenObj.SetActive(false);
                InfoObj.SetActive(false);
                RefreshSend();
                break;
            case 3:
                SendObj.SetActive(false);
                OpenObj.SetActive(false);
                InfoObj.SetActive(true);
                RefreshInfo();
                break;
        }

        // Only money types 1 and 2 set the currency label and icon. Any other value leaves the
        // previous ones in place.
        switch(moneytype)
        {
            case 1:
                MoneyType.text = LanguageManager.GetLanguage(184);
                SendIcon.mainTexture = ResManager.GetResouse<Texture2D>("hb_2");
                break;
            case 2:
                MoneyType.text = LanguageManager.GetLanguage(4750);
                SendIcon.mainTexture = ResManager.GetResouse<Texture2D>("hb_3");
                break;
        }
        // The cost display restarts at 0 on each refresh. RefreshSendPrice updates it as the
        // amount is typed.
        sendcost = 0;
        SendCost.text = sendcost.ToString();
    }

    private void RefreshSend()
    {
        // Clears the inputs and restores their placeholder labels, so each send starts empty. The
        // member count shown comes from the current contact.
        SendBagNum.value = string.Empty;
        SendBagNum.label.text = LanguageManager.GetLanguage(4975);
        SendLoveNum.value = string.Empty;
        SendLoveNum.label.text = LanguageManager.GetLanguage(4976);
        SendMsg.value = string.Empty;
        SendMsg.label.text = LanguageManager.GetLanguage(4803);
        OpenMember.text = LanguageManager.GetLanguage(4821, CurContact.UserList.Count);
    }

    private void RefreshSendNum()
    {
        sendnum = 0;

        // TryParse sets sendnum to 0 when the text is empty or not a number.
        uint.TryParse(SendBagNum.value, out sendnum);

        // The count is capped at the contact's member count minus one. For example, 5 members and
        // an input of 9 give 4.
        sendnum = (uint)Mathf.Clamp(sendnum, 0, CurContact.UserList.Count - 1);

        // The field is rewritten only when its text differs from the clamped value, for example 9
        // becomes 4 or 007 becomes 7. Empty text stays empty so the placeholder remains.
        if (!string.IsNullOrEmpty(SendBagNum.value) && !SendBagNum.value.Equals(sendnum.ToString()))
        {
            SendBagNum.value = sendnum.ToString();
        }
    }

    private void RefreshSendPrice()
    {
        sendtotal = 0;

        // Text that is not a number becomes 0, so abc is rewritten to 0. The amount has no upper
        // cap here.
        uint.TryParse(SendLoveNum.value, out sendtotal);

        sendcost = sendtotal;
        if (!string.IsNullOrEmpty(SendLoveNum.value) && !SendLoveNum.value.Equals(sendtotal.ToString()))
        {
            SendLoveNum.value = sendtotal.ToString();
        }

        SendCost.text = sendcost.ToString();
    }

    /// <summary>
    /// The type parameter hides the static field of the same name, and PanelRefresh passes the
    /// current value. Cases 2 and 4 need Info and return without changes if it is null.
    /// </summary>
    private void RefreshOpen(int type)
    {
        if (CurContact == null)
            return;

        ChatUser User = null;
        ChatItem cInfo = null;

        switch (type)
        {
            // Expired bag: the sender comes from talk, and only the overdue view is shown.
            case 0:
                User = Singleton<chatspace.ChatUserData>.Instance.GetUser(talk.UserId);
                OverdueObj.SetActive(true);
                NullObj.SetActive(false);
                OpenRootObj.SetActive(false);
                break;
            // Openable bag: shows the bag's text and the open-button area.
            case 2:
                if (Info == null)
                    return;
                cInfo = CurContact.GetChatItem(Info.TalkId);
                User = Singleton<chatspace.ChatUserData>.Instance.GetUser(cInfo.UserId);
                OpenContent.text = chatspace.ChatUtils.GetRedBagText(cInfo.Text);
                OverdueObj.SetActive(false);
                NullObj.SetActive(false);
                OpenRootObj.SetActive(true);
                break;
            // All bags taken: shows the empty view instead of the open-button area.
            case 4:
                if (Info == null)
                    return;
                cInfo = CurContact.GetChatItem(Info.TalkId);
                User = Singleton<chatspace.ChatUserData>.Instance.GetUser(cInfo.UserId);
                OverdueObj.SetActive(false);
                NullObj.SetActive(true);
                OpenRootObj.SetActive(false);
                break;
        }

        if (User != null)
        {
            // The avatar loads asynchronously through the callback, while the name is set at once.
            DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (tex) => { OpenIcon.mainTexture = tex; });
            OpenName.text = User.Account;
        }
    }

    /// <summary>
    /// Rebuilds the receiver list from Info. It recycles old rows, shows the sender, and fills one
    /// row per receive. It shows the local user's amount if they received, and marks the largest
    /// amount once every bag is taken.
    /// </summary>
    private void RefreshInfo()
    {
        if (Info == null)
        {
            return;
        }

        Clean();

        ChatItem cInfo = CurContact.GetChatItem(Info.TalkId);

        ChatUser User = Singleton<chatspace.ChatUserData>.Instance.GetUser(cInfo.UserId);
        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (tex) => { InfoIcon.mainTexture = tex; });
        InfoName.text = User.Account;

        int ncount = Info.Receives.Count;
        MsgRedDetail detail;
        uint bestloves = 0;
        int bestindex = 0;

        int num = int.Parse(cInfo.Text.Split(';')[1]);

        // IsNull shows when no one has received yet. Text 4805 shows the receive count against the
        // bag count.
        IsNull.SetActive(ncount == 0);
        ReceiverInfo.text = LanguageManager.GetLanguage(4805, ncount, num);
        // The local user's amount stays hidden unless the loop finds them among the receivers.
        InfoRootObj.SetActive(false);
        for (int i = 0; i < ncount; i++)
        {
            detail = Info.Receives[i];
            // The strict > keeps the first of equal amounts. For example, amounts 3, 7, 7 give
            // bestindex 1.
            if (detail.Loves > bestloves)
            {
                bestloves = detail.Loves;
                bestindex = i;
            }

            if (detail.UserId == LocalDataManager.ID)
            {
                InfoRootObj.SetActive(true);
                InfoCount.text = detail.Loves.ToString();
            }

            // Reuses a pooled row when one is available, and otherwise clones the template under
            // the grid.
            var item = CommonUtil.GetItemFromUnUse<ChatRedBagRecItem>(ReceiverGrid.transform, UnUseRoot);
            if (item == null)
            {
                item = NGUITools.AddChild(ReceiverGrid.gameObject, ReceiverItem).GetComponent<ChatRedBagRecItem>();
            }
            item.SetInfo(detail);
            // Clean emptied the list first, so rows are appended in receive order and bestindex
            // later points at the matching row.
            if (item != null && !ChatRedBagRecItems.Contains(item))
            {
                ChatRedBagRecItems.Add(item);
                ChatRedBagRecItemDic[detail.UserId] = item;
            }
            ReceiverGrid.Reposition();
            ReceiverView.ResetPosition();
        }
        // The best mark appears only when the receive count equals the bag count.
        if (ncount == num)
        {
            ChatRedBagRecItems[bestindex].ShowHideBest(true);
        }
    }

    /// <summary>
    /// Returns every tracked row to the unused pool and forgets them, so the next fill starts from
    /// an empty list.
    /// </summary>
    private void Clean()
    {
        for (int i = 0; i < ChatRedBagRecItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChatRedBagRecItems[i], UnUseRoot);
        }
        ChatRedBagRecItems.Clear();
        ChatRedBagRecItemDic.Clear();
    }
}

/// <summary>
/// One receiver row showing the avatar, name, receive time as HH:mm and amount. It has a best
/// badge, and tapping the avatar opens the mini profile.
/// </summary>
public class ChatRedBagRecItem : BaseUIItem
{
    private UITexture Icon;
    private UILabel Name;
    private UILabel TimeLabel;
    private UILabel Count;
    private GameObject BestObj;
    private UIReference r;

    private ChatUser User;
    private MsgRedDetail Info;

    public override void Awake()
    {
        base.Awake();
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Icon = r.Get<UITexture>(0);
            Name = r.Get<UILabel>(1);
            TimeLabel = r.Get<UILabel>(2);
            Count = r.Get<UILabel>(3);
            BestObj = r.ObjectList[4];
            Icon.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = OnClickIcon;
        }
    }

    public void SetInfo(MsgRedDetail Info)
    {
        if (Info == null)
            return;
        this.Info = Info;
        User = Singleton<chatspace.ChatUserData>.Instance.GetUser(Info.UserId);
        Name.text = User.Account;
        TimeLabel.text = QQMath.ConvertTime(Info.Time).ToString("HH:mm");
        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (tex) => { Icon.mainTexture = tex; });
        Count.text = Info.Loves.ToString();
        // Rows are reused from a pool, so the best badge is cleared on every fill and set again
        // only by RefreshInfo.
        ShowHideBest(false);
    }

    public void ShowHideBest(bool isbest)
    {
        BestObj.SetActive(isbest);
    }

    public void OnClickIcon(GameObject go)
    {
        if (User == null)
            return;
        // A user Id of 0 opens no profile.
        if (User.Id == 0)
            return;
        PlayerMiniInfoUIPanel.Show(User.Id);
    }
}
