/*
 * Runs a pop-up chat panel for the current temp room or temp team contact: it lists messages in a
 * scroll view, takes text, expression and voice input, and mirrors the newest message in a small
 * preview outside the panel. Show creates at most one instance, and only while CanOpenChatPanel is
 * true. Sent and received messages both pass through OnReqChatTalk, which places items from
 * StartPosi downward and matches them to message keys in ChatUIItemDic, so an item already shown
 * is updated rather than duplicated. Items far outside the view are moved to a pool under
 * UnUseRoot and reused, and scrolling loads older or newer messages one at a time. Voice input
 * goes through StartRecord, RecordUpdate (which posts a placeholder), StopRecord (which decides
 * between sending and retracting) and RecordFinish (which uploads and sends).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using chatspace;

public class ChatPopUIPanel : BaseUIPopPanel
{
    /// <summary>
    /// Assigned by Show when it creates the panel; IsExist only tests it for null.
    /// </summary>
    public static ChatPopUIPanel Instance { get; private set; }
    public static bool IsExist { get { return Instance != null; } }

    #region 控件
    UIInput ChatInput;                //输入框
    UISprite AudioBack;               //录音后面的组件

    UILabel TitleLabel;               //聊天标题
    UILabel AudioLabel;               //录音说明
    UISprite ChatString;              //聊天标题
    UISprite ChatAudio;               //语音聊天标题
    GameObject ContentRoot;           //内容主体
    UIScrollView ChatScrollView;      //滚动组件
    GameObject ExpressionObj;         //表情界面
    GameObject ExpressRoot;           //表情内容
    GameObject CancelTips;            //取消提示
    GameObject SendTips;              //发送提示
    GameObject MicObj;                //语音按钮
    UILabel LeftTime;                 //剩余时间

    UISprite LittleChatSex;           //聊天框外的性别标签
    UILabel LittleChatName;           //聊天框外的名字
    UILabel LittleChatText;           //聊天框外的内容
    TweenAlpha LittleChatTween;       //聊天框外的动画组件
    UISprite LittleChatRed;           //小红点

    GameObject LittleAudioObj;        //语音小聊天
    UILabel LittleAudioTime;          //语音时间

    UIGrid MicGrid;                   //语音音量
    GameObject MaskObj;               //遮罩组件
    TweenPosition RootTween;          //显示隐藏的动画组件
    #endregion

    #region 列表物件
    List<ExpressionItem> ExpressionItemList;     //表情列表
    List<ChatBaseUIItem> ChatUIItemList;         //消息列表
    Dictionary<string, ChatBaseUIItem> ChatUIItemDic;  //消息字典   

    Transform UnUseRoot;
    GameObject ContainerObj;
    GameObject OutAudioInput;
    GameObject OutAudioMask;
    #endregion

    #region 聊天数据
    ChatData mChatData;
    #endregion

    /// <summary>
    /// Static, so it outlives a panel instance: Show keeps a pending contact here while the panel
    /// may not open, the CanOpenChatPanel setter reads it back, and PanelRefresh overwrites it with
    /// ChatData's current contact.
    /// </summary>
    static ChatContact CurContact = null;
    /// <summary>
    /// Key of the latest message this panel sent; the voice flow reuses it across PerSendAudioMsg,
    /// StopRecord and RecordFinish so the placeholder, the waiting marker and the final text all
    /// refer to one item.
    /// </summary>
    string curmsgkey = null;   //当前消息key
    /// <summary>
    /// RefreshChatItem starts loading history at count - limitCount, and JudgePivot compares
    /// message counts against limitCount - 1.
    /// </summary>
    int limitCount = 7;        //聊新消息个数限制
    bool isaudio = false;      //输入状态
    float updatatime;          //界面刷新时间
    #region 语音数据
    /// <summary>
    /// Recordings shorter than this many seconds are rejected in StopRecord, and no placeholder is
    /// posted before this point in RecordUpdate.
    /// </summary>
    float shortlimit = 1f;     //时间太短
    /// <summary>
    /// Passed to VoiceUtils.RecordInit; RecordUpdate switches to a countdown once 10 seconds or
    /// less of it remain.
    /// </summary>
    float totalTime = 60f;     //语音默认总时间
    float currTime = 0f;       //当前录音时间
    /// <summary>
    /// Counted up in Update while isAudioSending is true; after 2.5 seconds ResetRecord clears the
    /// voice state.
    /// </summary>
    float sendingTime = 0f;    //发送中的时间
    /// <summary>
    /// Vertical gap in pixels between stacked items, used by NextItemY, LastItemY and
    /// RetracementMsg.
    /// </summary>
    int itemgap = 10;          //间隔
    /// <summary>
    /// Decided when the button is released; RecordFinish uploads only while this is true.
    /// </summary>
    bool isSendAudio = false;  //发送录音
    /// <summary>
    /// While true, AudioPress and the drag handlers ignore input; ResetRecord clears it.
    /// </summary>
    bool isAudioSending = false;  //是否在发送中
    #endregion
    /// <summary>
    /// Own messages sit at x 227, others' at the mirrored x -227, and tips at x 0; y is the first
    /// item's y when the list is empty.
    /// </summary>
    Vector3 StartPosi = new Vector3(227, 229, 0);  //开始坐标
    #region 属性
    static bool mCanOpenChantPanel;
    /// <summary>
    /// Setting true re-shows a stored contact through Show, and setting false drops it. For
    /// example, a contact kept by Show while the flag was false opens as soon as the flag becomes
    /// true.
    /// </summary>
    public static bool CanOpenChatPanel
    {
        get { return mCanOpenChantPanel; }
        set
        {
            mCanOpenChantPanel = value;
            if (value)
            {
                if (CurContact != null)
                {
                    Show(CurContact);
                }
            }
            else
            {
                CurContact = null;
            }
        }
    }
    #endregion
    /// <summary>
    /// Read from config in Awake; RefreshInptArea and the audio handlers refuse voice mode when it
    /// is false.
    /// </summary>
    bool CanUseVoiceInChat;               //是否可以发送语音
    /// <summary>
    /// True while the outer audio button is held, and false after a press on the main audio button.
    /// </summary>
    bool IsOutAudioInput = false;
    /// <summary>
    /// Lets the drag-over and drag-out handlers react only while an audio button is held down.
    /// </summary>
    bool IsPress = false;
    #region 准备工作
    public override void Awake()
    {
        base.Awake();
        mChatData = Singleton<ChatData>.Instance;
        // When the config has no "CanUseVoiceInChat" entry, voice is allowed; otherwise its Key is
        // parsed as an int and voice is allowed when it is above 0. int.Parse throws on a
        // non-numeric Key.
        CanUseVoiceInChat = Config.ConfigObj.GameConfig.Get("CanUseVoiceInChat") != null ? int.Parse(Config.ConfigObj.GameConfig.Get("CanUseVoiceInChat").Key) > 0 : true;
        ChatUIItemList = new List<ChatBaseUIItem>();
        ChatUIItemDic = new Dictionary<string, ChatBaseUIItem>();
        ExpressionItemList = new List<ExpressionItem>();

        // The ObjectList indices used below must match the order of the prefab's reference list.
        UIReference reference = this.GetComponent<UIReference>();

        if (reference != null)
        {
            // 输入框
            ChatInput = reference.ObjectList[0].GetComponent<UIInput>();
            ChatInput.defaultText = LanguageManager.GetLanguage(4290);
            // Tapping the text input scrolls the list to its newest message.
            ChatInput.gameObject.AddComponent<MyUIButtonListener>().onClick = (GameObject obj) => { GoToBottom(); };
            // 语音背景
            AudioBack = reference.ObjectList[1].GetComponent<UISprite>();
            MyUIButtonListener audioListener = AudioBack.gameObject.AddComponent<MyUIButtonListener>();
            // The main audio button puts the tips back at the origin, undoing the offset the outer
            // button applies, before it hands the press to AudioPress.
            audioListener.onPress = (GameObject obj, bool ispress) =>
            {
                SendTips.transform.localPosition = Vector3.zero;
                CancelTips.transform.localPosition = Vector3.zero;
                IsOutAudioInput = false;
                AudioPress(obj, ispress);
            };
            audioListener.onDragOver = AudioDragOver;
            audioListener.onDragOut = AudioDragOut;
            // 聊天标签
            TitleLabel = reference.ObjectList[8].GetComponent<UILabel>();
            AudioLabel = reference.ObjectList[9].GetComponent<UILabel>();
            // 切换按钮
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = ChatTypeClick;
            // 聊天背景
            ChatString = reference.ObjectList[3].GetComponent<UISprite>();
            ChatAudio = reference.ObjectList[4].GetComponent<UISprite>();
            // 表情按钮
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = ExpressionClick;
            // 发送按钮
            reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = SendClick;
            //滚动面板
            ContentRoot = reference.ObjectList[7];
            ChatScrollView = ContentRoot.GetComponent<UIScrollView>();
            ChatScrollView.onDragStarted = OnDragStarted;
            ChatScrollView.onMomentumMove = OnMomentumMove;
            ChatScrollView.onDragFinished = OnDragFinished;
            ContainerObj = reference.ObjectList[10];

            SendTips = reference.ObjectList[12];
            CancelTips = reference.ObjectList[13];
            OutAudioMask = reference.ObjectList[30];
            OutAudioInput = reference.ObjectList[11];
            // The outer audio input is shown only when the config check on OutAudioInputOpen
            // passes.
            OutAudioInput.SetActive(Config.ConfigObj.GameConfig.Check("OutAudioInputOpen", 1));

            MyUIButtonListener outInput = reference.ObjectList[11].AddComponent<MyUIButtonListener>();
            // While the outer button is held, its mask is shown and the send and cancel tips are
            // moved 1000 units aside, out of view; on release they return to the origin.
            outInput.onPress = (obj, ispress) =>
            {
                OutAudioMask.SetActive(ispress);
                if (ispress)
                {
                    SendTips.transform.localPosition = new Vector3(1000, 0, 0);
                    CancelTips.transform.localPosition = new Vector3(1000, 0, 0);
                }
                else
                {
                    SendTips.transform.localPosition = Vector3.zero;
                    CancelTips.transform.localPosition = Vector3.zero;
                }
                IsOutAudioInput = ispress;
                AudioPress(obj, ispress);
            };
            outInput.onDragOver = AudioDragOver;
            outInput.onDragOut = AudioDragOut;

            reference.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = ChatInputSelect;
            LeftTime = reference.ObjectList[15].GetComponent<UILabel>();
            MicObj = reference.ObjectList[16];

            //小聊天
            LittleChatSex = reference.ObjectList[17].GetComponent<UISprite>();
            LittleChatName = reference.ObjectList[18].GetComponent<UILabel>();
            LittleChatText = reference.ObjectList[19].GetComponent<UILabel>();
            LittleAudioObj = reference.ObjectList[20];
            LittleAudioTime = reference.ObjectList[21].GetComponent<UILabel>();
            // 跳转
            reference.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = AudioInputSelect;
            MicGrid = reference.ObjectList[23].GetComponent<UIGrid>();
            //遮罩
            MaskObj = reference.ObjectList[25];
            // Clicking the mask toggles its own active state.
            MaskObj.AddComponent<MyUIButtonListener>().onClick = (obj) =>
            {
                MaskObj.SetActive(!MaskObj.activeSelf);
            };
            LittleChatTween = reference.ObjectList[27].GetComponent<TweenAlpha>();
            LittleChatRed = reference.ObjectList[28].GetComponent<UISprite>();
            //动画
            RootTween = reference.ObjectList[26].GetComponent<TweenPosition>();
            // When the slide tween ends, the mask is active only if the panel's x is greater than
            // -300 (slid into view). While it is active the red dot is hidden, and a running
            // preview fade is stopped with its alpha restored to 1.
            RootTween.onFinished = new List<EventDelegate>()
            {
                new EventDelegate(()=>
                {
                    MaskObj.SetActive(RootTween.transform.localPosition.x>-300);
                    if (MaskObj.activeSelf)
                    {
                        LittleChatRed.enabled = false;
                    }
                    if (LittleChatTween.enabled)
                    {
                        LittleChatTween.enabled = false;
                        LittleChatTween.value = 1;
                    }
                })
            };

            UnUseRoot = reference.ObjectList[38].transform;
            ExpressionObj = reference.ObjectList[39];
            ExpressRoot = reference.ObjectList[40];
            reference.ObjectList[41].AddComponent<MyUIButtonListener>().onClick = (obj) =>
            {
                ExpressionObj.SetActive(false);
            };
        }

        //初始化语音
        RecordInit();
        StartCoroutine(PlayMicAni());
    }
    #endregion

    #region 刷新
    /// <summary>
    /// Items are ticked every frame. The sending timeout makes ResetRecord run even if RecordFinish
    /// or its upload callback never arrives.
    /// </summary>
    public override void Update()
    {
        base.Update();

        for (int i = 0; i < ChatUIItemList.Count; i++)
        {
            ChatUIItemList[i].OnUpdate();
        }

        if (isAudioSending)
        {
            sendingTime += Time.deltaTime;
            if (sendingTime > 2.5f)
            {
                ResetRecord();
            }
        }
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// PanelRefresh loads the current contact, its messages, the title and the preview.
    /// </summary>
    public override void Open()
    {
        base.Open();
        PanelRefresh();
    }
    /// <summary>
    /// Setting CanOpenChatPanel to false also clears the stored contact. After the panel is
    /// destroyed, any contact open in ChatWindowPanel becomes ChatData's current contact again:
    /// Fans, Shortcut, System and Private contacts pass ContactID as a ulong (ulong.Parse throws on
    /// a non-numeric ID), and other types pass it as a string.
    /// </summary>
    public override void Close()
    {
        base.Close();
        CanOpenChatPanel = false;
        VoiceUtils.Instance.ExitVoice();
        Singleton<ChatData>.Instance.SetNullContact();
        GameObject.Destroy(gameObject);

        if (ChatWindowPanel.IsExist && ChatWindowPanel.Instance.CurContact != null)
        {
            ChatContact contact = ChatWindowPanel.Instance.CurContact;
            switch (contact.mType)
            {
                case ChatType.Fans:
                case ChatType.Shortcut:
                case ChatType.System:
                case ChatType.Private:
                    Singleton<ChatData>.Instance.SetCurContact(contact.mType, string.Empty, ulong.Parse(contact.ContactID), null);
                    break;
                default:
                    Singleton<ChatData>.Instance.SetCurContact(contact.mType, contact.ContactID, 0ul, null);
                    break;
            }
            ChatWindowPanel.Refresh();
            ChatContactPanel.Refresh();
        }
    }
    #endregion

    #region 事件
    /// <summary>
    /// Switches between text and voice input; RefreshInptArea may switch back if voice is disabled.
    /// </summary>
    void ChatTypeClick(GameObject obj)
    {
        isaudio = !isaudio;
        RefreshInptArea();
    }
    /// <summary>
    /// Forces text mode and focuses the input box.
    /// </summary>
    void ChatInputSelect(GameObject obj)
    {
        isaudio = false;
        ChatInput.isSelected = true;
        RefreshInptArea();
    }
    void AudioInputSelect(GameObject obj)
    {
        isaudio = true;
        RefreshInptArea();
    }
    /// <summary>
    /// 表情点击
    /// </summary>
    /// <param name="obj"></param>
    void ExpressionClick(GameObject obj)
    {
        InitExpression();
        ExpressionObj.SetActive(!ExpressionObj.activeSelf);
        if (ExpressionObj.activeSelf)
        {
            GoToBottom();
        }
    }
    /// <summary>
    /// Acts only in text mode. Empty text, or text equal to the placeholder, shows a popup and
    /// stops. Otherwise the text is filtered and sent as type 0.
    /// </summary>
    void SendClick(GameObject obj)
    {
        if (!isaudio)
        {
            string msg = ChatInput.value;
            GoToBottom();
            if (string.IsNullOrEmpty(msg) || msg.Equals(LanguageManager.GetLanguage(4290)))
            {
                PopMessageUIItem.Show(4290);
                return;
            }
            msg = unsafeconfig.ReplaceUnSafeText(msg);
            PerSendStringMsg(msg, 0);
        }
    }

    /// <summary>
    /// Voice works only in TempRoom and TempTeam chats, and is ignored while disabled or while a
    /// recording is still being sent. Pressing starts recording and releasing stops it.
    /// </summary>
    private void AudioPress(GameObject obj, bool isPress)
    {
        if (!CanUseVoiceInChat || isAudioSending) return;
        switch (mChatData.curChatType)
        {
            case ChatType.TempRoom:
            case ChatType.TempTeam:
                break;
            default:
                return;
        }
        IsPress = isPress;
        if (isPress)
        {
            GoToBottom();
            StartRecord();
        }
        else
            StopRecord();
    }

    /// <summary>
    /// The pointer is back over the button while held: the label and the send tip show that
    /// releasing will send.
    /// </summary>
    private void AudioDragOver(GameObject obj)
    {
        if (!CanUseVoiceInChat || isAudioSending || !IsPress) return;
        switch (mChatData.curChatType)
        {
            case ChatType.TempRoom:
            case ChatType.TempTeam:
                break;
            default:
                return;
        }
        AudioLabel.text = LanguageManager.GetLanguage(4286);
        SendTips.SetActive(true);
        CancelTips.SetActive(false);
    }

    /// <summary>
    /// The pointer has left the button while held: the cancel tip shows. Whether the recording is
    /// actually dropped is decided in StopRecord from the release raycast.
    /// </summary>
    private void AudioDragOut(GameObject obj)
    {
        if (!CanUseVoiceInChat || isAudioSending || !IsPress) return;
        switch (mChatData.curChatType)
        {
            case ChatType.TempRoom:
            case ChatType.TempTeam:
                break;
            default:
                return;
        }
        AudioLabel.text = LanguageManager.GetLanguage(4287);
        SendTips.SetActive(false);
        CancelTips.SetActive(true);
    }
    #endregion
    /// <summary>
    /// 发送表情
    /// </summary>
    /// <param name="id"></param>
    public void ExpressionClick(int id)
    {
        PerSendStringMsg(id.ToString(), 2);
        ExpressionObj.SetActive(false);
    }

    #region /////////////////////////////////////////////////////////  功能
    #region 打开
    /// <summary>
    /// While opening is not allowed, the contact is kept only when UICenter.CheckInGame returns
    /// false, and nothing is shown. When allowed and no instance exists, the prefab is loaded under
    /// the UI root with its transform reset, its labels are filtered, and the component is added
    /// and opened. If an instance already exists, the call does nothing.
    /// </summary>
    public static void Show(ChatContact contact)
    {
        if (!CanOpenChatPanel)
        {
            if (!UICenter.instance.CheckInGame())
                CurContact = contact;
            return;
        }
        if (Instance == null)
        {
            GameObject uiobj = ResManager.GetGameObj("ChatPopUIPanel");
            uiobj.transform.parent = UICenter.instance.Root;
            uiobj.transform.localPosition = Vector3.zero;
            uiobj.transform.localScale = Vector3.one;
            LanguageManager.FilterUILable(uiobj.transform);
            Instance = uiobj.AddComponent<ChatPopUIPanel>();
            Instance.Open();
        }
    }
    #endregion
    #region 关闭
    /// <summary>
    /// With no instance, only the flag is cleared, which also drops a pending contact.
    /// </summary>
    public static void CloesUI()
    {
        if (Instance != null)
        {
            Instance.Close();
        }
        else
        {
            CanOpenChatPanel = false;
        }
    }
    #endregion

    #region 表情处理
    /// <summary>
    /// Creates 53 items with ids 1000 to 1052 on the first call; later calls return at once because
    /// the list is no longer empty.
    /// </summary>
    public void InitExpression()
    {
        if (ExpressionItemList.Count > 0) return;
        ExpressionItem item;
        for (int i = 1000; i < 1053; i++)
        {
            item = ChatUtils.LoadItem<ExpressionItem>(ExpressRoot, "ExpressionItem");
            item.SetInfo(ExpressionClick, i);
            ExpressionItemList.Add(item);
        }
    }
    #endregion
    #region 刷新界面

    /// <summary>
    /// 当聊天关闭消息到来的时候关闭界面
    /// </summary>
    /// <param name="Info"></param>
    public static void CloseRoom(usercmd.RetChatClose Info)
    {
        if (ChatPopUIPanel.Instance != null && ChatPopUIPanel.CurContact != null)
        {
            if (Info.RoomId == ChatPopUIPanel.CurContact.ContactID)
            {
                ChatPopUIPanel.Instance.Close();
            }
        }
    }

    public void RefreshTitle()
    {
        if (CurContact == null)
        {
            TitleLabel.text = string.Empty;
            return;
        }
        int count = CurContact.UserList.Count;
        TitleLabel.text = ChatUtils.GetContactName(CurContact, false);
    }

    /// <summary>
    /// 收到聊天信息
    /// </summary>
    /// <param name="Info"></param>
    public void OnReqChatTalk(ChatItem Info)
    {
        switch (mChatData.curChatType)
        {
            case ChatType.TempRoom:
            case ChatType.TempTeam:
                break;
            default:
                return;
        }
        ChatBaseUIItem item = null;
        string msg = Info.Text;
        // Reads the key out of the text; msg is passed by reference and may be changed by the
        // call.
        string msgkey = ChatUtils.AnalyticalMsgKey(ref msg);
        // A known key means the item is already shown, for example a local send now echoed back,
        // so its data is replaced in place.
        if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
        {
            item = ChatUIItemDic[msgkey];
            item.SetInfo(Info);
        }
        else if (ChatUIItemList.Count == 0 || CheckReset(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition))
        {
            item = GetChatItem(Info);
            item.SetInfo(Info);
            // The time tip, when one is needed, is appended first, so the message's NextItemY is
            // taken below it.
            item.SetTimeItem(AddTimeItem(Info));
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, NextItemY);
        }
        // The Contains check skips items updated in place, which are already listed.
        if (item != null && !ChatUIItemList.Contains(item))
        {
            ChatUIItemList.Add(item);
            if (!string.IsNullOrEmpty(msgkey))
            {
                ChatUIItemDic[msgkey] = item;
            }
        }
        // Content taller than the view is anchored bottom-left so the newest message stays
        // visible; shorter content is anchored top-left.
        if (ChatUIItemList.Count > 0 && CheckReset(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition))
        {
            if (ChatScrollView.shouldMoveVertically)
            {
                ChatScrollView.contentPivot = UIWidget.Pivot.BottomLeft;
            }
            else
            {
                ChatScrollView.contentPivot = UIWidget.Pivot.TopLeft;
            }
            ChatScrollView.ResetPosition();
        }

        // Only messages marked isSuccess update the preview outside the panel.
        if (Info.isSuccess)
        {
            RefreshLittleChat(Info);
        }
    }
    /// <summary>
    /// 下一个child的y坐标
    /// </summary>
    private float NextItemY
    {
        get
        {
            float outval = 0;
            if (ChatUIItemList.Count > 0)
            {
                ChatBaseUIItem item = ChatUIItemList[ChatUIItemList.Count - 1];
                outval = item.transform.localPosition.y - item.GetHeight() - itemgap;
            }
            else
            {
                outval = StartPosi.y;
            }
            return outval;
        }
    }
    /// <summary>
    /// 最上面一个child的y坐标
    /// </summary>
    private float LastItemY
    {
        get
        {
            float outval = 0;
            if (ChatUIItemList.Count > 0)
            {
                ChatBaseUIItem item = ChatUIItemList[0];
                outval = item.transform.localPosition.y + itemgap;
            }
            else
            {
                outval = StartPosi.y + itemgap;
            }
            return outval;
        }
    }
    /// <summary>
    /// 创建ChatItem
    /// </summary>
    /// <param name="Info"></param>
    /// <returns></returns>
    ChatBaseUIItem GetChatItem(ChatItem Info)
    {
        ChatBaseUIItem item = null;
        string msg = Info.Text;
        string msgkey = ChatUtils.AnalyticalMsgKey(ref msg);
        if (Info.SystemType > 0)
        {
            switch (Info.SystemType)
            {
                case 6:
                    if (Info.UserId == LocalDataManager.ID)
                    {
                        item = GetChatItem<ChatRedBagItem>("ChatRedBagItemSelf");
                        item.transform.localPosition = StartPosi;
                    }
                    else
                    {
                        item = GetChatItem<ChatRedBagItem>("ChatRedBagItemOther");
                        item.transform.localPosition = new Vector3(-StartPosi.x, StartPosi.y, StartPosi.z);
                    }
                    break;
                default:
                    item = GetChatItem<ChatTipsItem>("ChatTipsItem");
                    item.transform.localPosition = new Vector3(0, StartPosi.y, 0);
                    break;
            }
        }
        else
        {
            int type = 0;
            ChatUtils.ReadAudioString(ref msg, ref type);
            if (Info.UserId == LocalDataManager.ID)
            {
                // Every own user message built here clears the input box, including ones rebuilt
                // from history by AddNewMessages.
                ChatInput.value = string.Empty;
                ChatInput.label.text = LanguageManager.GetLanguage(4290);
                switch (type)
                {
                    case 0:
                    case 1:
                        item = GetChatItem<ChatUIItem>("ChatUIItemSelf");
                        break;
                    case 2:
                        item = GetChatItem<ChatExpressionItem>("ChatExpressionItemSelf");
                        break;
                    case 3:
                        item = GetChatItem<ChatInviteItem>("ChatInviteItemSelf");
                        break;
                }
                item.transform.localPosition = StartPosi;
            }
            else
            {
                switch (type)
                {
                    case 0:
                    case 1:
                        item = GetChatItem<ChatUIItem>("ChatUIItemOther");
                        break;
                    case 2:
                        item = GetChatItem<ChatExpressionItem>("ChatExpressionItemOther");
                        break;
                    case 3:
                        item = GetChatItem<ChatInviteItem>("ChatInviteItemOther");
                        break;
                }
                item.transform.localPosition = new Vector3(-StartPosi.x, StartPosi.y, StartPosi.z);
            }
        }
        return item;
    }
    /// <summary>
    /// 获取ChatItem
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <returns></returns>
    private T GetChatItem<T>(string name) where T : ChatBaseUIItem
    {
        T item = null;
        if (ChatUIItemList.Count > 0)
        {
            item = GetItemFromUnUse<T>(name);
        }
        if (item == null)
        {
            item = CommonUtil.GetItemFromUnUse<T>(ContentRoot.transform, UnUseRoot, name);
        }
        if (item == null)
        {
            item = ChatUtils.LoadItem<T>(ContentRoot, name);
        }
        item.name = name;
        return item;
    }

    /// <summary>
    /// Checks the first item (more than 3000 above the view) and the last item (more than 3000
    /// below it). A far item with the same type and name is removed from the list and dictionary
    /// and returned for reuse; any other far item is moved to the pool. Both ends can be pooled in
    /// one call, but at most one item is returned.
    /// </summary>
    T GetItemFromUnUse<T>(string name) where T : ChatBaseUIItem
    {
        Type itemtype = typeof(T);
        T needitem = null;
        ChatBaseUIItem item;
        if ((ChatUIItemList[0].transform.localPosition + ChatScrollView.transform.localPosition).y > 3000)
        {
            item = ChatUIItemList[0];
            int removeheight = item.GetHeight();
            if (itemtype == item.GetType() && item.name == name)
            {
                string msg = item.Info.Text;
                string msgkey = ChatUtils.AnalyticalMsgKey(ref msg);
                ChatUIItemList.RemoveAt(0);
                if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
                {
                    ChatUIItemDic.Remove(msgkey);
                }
                return item as T;
            }
            else
            {
                RemoveToUnUse(item);
            }
        }
        if (ChatUIItemList.Count > 0 && (ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition + ChatScrollView.transform.localPosition).y < -3000)
        {
            item = ChatUIItemList[ChatUIItemList.Count - 1];
            if (itemtype == item.GetType() && item.name == name)
            {
                string msg = item.Info.Text;
                string msgkey = ChatUtils.AnalyticalMsgKey(ref msg);
                ChatUIItemList.RemoveAt(ChatUIItemList.Count - 1);
                if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
                {
                    ChatUIItemDic.Remove(msgkey);
                }
                return item as T;
            }
            else
            {
                RemoveToUnUse(item);
            }
        }
        return needitem;
    }
    /// <summary>
    /// 添加时间文本
    /// </summary>
    /// <param name="Info"></param>
    /// <param name="isnew"></param>
    /// <returns></returns>
    private ChatTipsItem AddTimeItem(ChatItem Info, bool isnew = true)
    {
        ChatTipsItem tipsitem = null;
        if (CurContact.NeedShowTime(Info))
        {
            tipsitem = GetChatItem<ChatTipsItem>("ChatTipsItem");
            tipsitem.SetTimeInfo(Info);
            if (isnew)
            {
                tipsitem.transform.localPosition = new Vector3(0, NextItemY, 0);
                ChatUIItemList.Add(tipsitem);
            }
            else
            {
                tipsitem.transform.localPosition = new Vector3(0, tipsitem.GetHeight() + LastItemY, 0);
                ChatUIItemList.Insert(0, tipsitem);
            }
        }
        return tipsitem;
    }
    /// <summary>
    /// 移除到UnUse
    /// </summary>
    /// <param name="Item"></param>
    private void RemoveToUnUse(ChatBaseUIItem Item)
    {
        string msg = Item.Info.Text;
        string msgkey = ChatUtils.AnalyticalMsgKey(ref msg);
        if (ChatUIItemList.Contains(Item))
        {
            ChatUIItemList.Remove(Item);
        }
        if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic.Remove(msgkey);
        }
        CommonUtil.RemoveToUnUse(Item, UnUseRoot);
    }
    /// <summary>
    /// 判断样式
    /// </summary>
    /// <param name="list"></param>
    void JudgePivot(List<ChatItem> list)
    {
        if (list.Count < limitCount - 1)
        {
            ChatScrollView.contentPivot = UIWidget.Pivot.TopLeft;
            ContainerObj.SetActive(true);
        }
        else
        {
            ChatScrollView.contentPivot = UIWidget.Pivot.BottomLeft;
            ContainerObj.SetActive(false);
        }
    }
    /// <summary>
    /// Content position when a drag starts; OnMomentumMove compares against it to tell the scroll
    /// direction.
    /// </summary>
    Vector3 startposi;
    void OnDragStarted()
    {
        startposi = ContentRoot.transform.localPosition;
    }
    /// <summary>
    /// When the content moves down and the first item is within 1000 of the view, one older message
    /// is requested from the contact's GetChatList, using that item's Info as the anchor. When the
    /// content moves up and the last item is within 1000, newer messages after the last item are
    /// requested and appended.
    /// </summary>
    void OnMomentumMove()
    {
        if (ChatUIItemList.Count > 0)
        {
            ChatBaseUIItem item;
            if ((ContentRoot.transform.localPosition - startposi).y < 0)
            {
                item = ChatUIItemList[0];
                if (Mathf.Abs(ContentRoot.transform.localPosition.y + item.transform.localPosition.y) < 1000)
                {
                    AddOldMessages(mChatData.CurChatContact.GetChatList(item.Info, false, 1));
                }
            }
            if ((ContentRoot.transform.localPosition - startposi).y > 0)
            {
                item = ChatUIItemList[ChatUIItemList.Count - 1];
                if (Mathf.Abs(ContentRoot.transform.localPosition.y + item.transform.localPosition.y) < 1000)
                {
                    List<chatspace.ChatItem> list = mChatData.CurChatContact.GetChatList(item.Info, true, 1);
                    AddNewMessages(mChatData.CurChatContact.GetChatList(item.Info, true, 1));
                }
            }
        }
    }
    void OnDragFinished()
    {
    }
    /// <summary>
    /// True when the item is within 180 of the scroll view origin. Both checks add the scroll
    /// view's y: for example, item y -300 with view y 100 gives 200, so CheckReset is true and
    /// CheckRequestPre is false.
    /// </summary>
    bool CheckRequestPre(Vector3 pos)
    {
        float chazhi = Mathf.Abs(pos.y + ChatScrollView.transform.localPosition.y);
        return chazhi < 180;
    }
    /// <summary>
    /// Looser 500 threshold, used to decide whether the bottom of the list is near enough to append
    /// to.
    /// </summary>
    bool CheckReset(Vector3 pos)
    {
        float chazhi = Mathf.Abs(pos.y + ChatScrollView.transform.localPosition.y);
        return chazhi < 500;
    }
    /// <summary>
    /// 添加新消息
    /// </summary>
    /// <param name="list"></param>
    private void AddNewMessages(List<ChatItem> list)
    {
        ChatBaseUIItem item;
        foreach (ChatItem i in list)
        {
            item = GetChatItem(i);
            item.SetInfo(i);
            item.SetTimeItem(AddTimeItem(i));
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, NextItemY);
            ChatUIItemList.Add(item);
        }
    }
    /// <summary>
    /// 添加旧消息
    /// </summary>
    /// <param name="list"></param>
    private void AddOldMessages(List<ChatItem> list)
    {
        ChatBaseUIItem item;
        foreach (ChatItem i in list)
        {
            item = GetChatItem(i);
            item.SetInfo(i);
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.GetHeight() + LastItemY);
            ChatUIItemList.Insert(0, item);
            item.SetTimeItem(AddTimeItem(i, false));
        }
    }
    #endregion

    /// <summary>
    /// 刷新面板
    /// </summary>
    void PanelRefresh()
    {
        CurContact = mChatData.CurChatContact;
        RefreshChatItem();
        RefreshTitle();
        if (CurContact != null && CurContact.ChatItems.Count > 0)
        {
            RefreshLittleChat(CurContact.ChatItems[CurContact.ChatItems.Count - 1]);
        }
    }
    /// <summary>
    /// 创建聊天记录
    /// </summary>
    public void RefreshChatItem()
    {
        List<ChatItem> list = new List<ChatItem>();
        //清除原有列表
        Clean();
        JudgePivot(list);
        ChatScrollView.ResetPosition();

        if (mChatData.CurChatContact == null) return;
        int count = mChatData.CurChatContact.ChatItems.Count;
        int tempcount = Mathf.Clamp(count - limitCount, -1, int.MaxValue);
        list = mChatData.CurChatContact.GetChatList(tempcount, true, 10);
        AddNewMessages(list);
        JudgePivot(list);
        ChatScrollView.ResetPosition();
    }
    /// <summary>
    /// If the last item is more than 500 from the view, the whole list is rebuilt from recent
    /// history. Otherwise the anchor is set from the contact's full message count, and the position
    /// is reset only if the last item is not already within 180.
    /// </summary>
    public void GoToBottom()
    {
        if (ChatUIItemList.Count > 0)
        {
            if (!CheckReset(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition))
            {
                RefreshChatItem();
            }
            else
            {
                JudgePivot(CurContact.ChatItems);
                if (!CheckRequestPre(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition))
                {
                    ChatScrollView.ResetPosition();
                }
            }
        }
    }

    /// <summary>
    /// 小聊天
    /// </summary>
    /// <param name="Talk"></param>
    void RefreshLittleChat(chatspace.ChatItem Talk)
    {
        if (Talk == null) return;
        LittleChatRed.enabled = !MaskObj.activeSelf;
        ChatUser User = Singleton<ChatUserData>.Instance.GetUser(Talk.UserId, true);
        LittleChatSex.enabled = true;
        LittleChatSex.spriteName = ResNameTool.GetSex(User.Sex);

        LittleChatName.text = (Talk.SystemType > 0) ? string.Empty : User.Account + ":";

        string msg;
        if (Talk.UserId == 0)
        {
            msg = LanguageManager.GetLanguage(Talk.Text);
        }
        else
        {
            if (Talk.isSystem)
            {
                msg = Talk.Text;
            }
            else
            {
                switch (Talk.SystemType)
                {
                    case 6:
                        msg = LanguageManager.GetLanguage(4804);
                        break;
                    default:
                        msg = Talk.Text;
                        break;
                }
            }
        }

        string temp = ChatUtils.AnalyticalMsgKey(ref msg);
        int type = 0;
        uint num = (uint)ChatUtils.ReadAudioString(ref msg, ref type);
        LittleAudioObj.SetActive(false);
        switch (type)
        {
            case 0:
                LittleChatText.text = unsafeconfig.ReplaceUnSafeText(msg);
                break;
            case 1:
                LittleChatText.text = LanguageManager.GetLanguage(4781);
                break;
            case 2:
                LittleChatText.text = LanguageManager.GetLanguage(4868);
                break;
            case 3:
                LittleChatText.text = LanguageManager.GetLanguage(4474);
                break;

        }
    }
    /// <summary>
    /// 刷新输入区域
    /// </summary>
    void RefreshInptArea()
    {
        if (!CanUseVoiceInChat && isaudio)
        {
            isaudio = false;
            PopMessageUIItem.Show(705);
        }
        if (isaudio)
            ResetRecord();
        ChatInput.gameObject.SetActive(!isaudio);
        AudioBack.gameObject.SetActive(isaudio);
    }
    #region 录音消息处理
    /// <summary>
    /// Posts a placeholder of blank text with a new key as type 0 and stores it in the contact,
    /// then plays its tween. It is not sent to the server here. havePerSend stops RecordUpdate from
    /// posting a second one during the same recording.
    /// </summary>
    void PerSendAudioMsg()
    {
        if (CurContact == null) return;
        ChatItem item = new ChatItem();
        item.UserId = LocalDataManager.ID;
        string msg = "          ";
        curmsgkey = ChatUtils.AddMsgKey(ref msg, LocalDataManager.ID, mChatData.CurChatContact.MsgID);
        item.Text = ChatUtils.WriteAudioString(msg, 0);
        item.Time = ChatUtils.GetTimeStamp();
        CurContact.UpdateChatItem(item);
        OnReqChatTalk(item);
        MsgTween(curmsgkey, true);
        havePerSend = true;
    }
    /// <summary>
    /// 发送字符串消息
    /// </summary>
    /// <param name="msg"></param>
    void PerSendStringMsg(string msg, int type)
    {
        if (mChatData.CurChatContact == null) return;
        ChatItem item = new ChatItem();
        item.UserId = LocalDataManager.ID;
        curmsgkey = ChatUtils.AddMsgKey(ref msg, LocalDataManager.ID, mChatData.CurChatContact.MsgID);
        item.Text = ChatUtils.WriteAudioString(msg, type);
        item.Time = ChatUtils.GetTimeStamp();
        OnReqChatTalk(item);
        MsgWating(curmsgkey, true);
        RealSend(msg, type);
    }
    /// <summary>
    /// 等待
    /// </summary>
    /// <param name="msgkey"></param>
    /// <param name="show"></param>
    void MsgWating(string msgkey, bool show)
    {
        if (ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic[msgkey].ShowHideWating(show);
        }
    }
    /// <summary>
    /// 动画
    /// </summary>
    /// <param name="msgkey"></param>
    void MsgTween(string msgkey, bool show)
    {
        if (ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic[msgkey].PlayBackTween(show);
        }
    }
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="msgkey"></param>
    void MsgRefresh(string msgkey)
    {
        if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic[msgkey].RefreshInfo();
        }
    }
    /// <summary>
    /// 撤销消息
    /// </summary>
    /// <param name="msgkey"></param>
    void RetracementMsg(string msgkey)
    {
        if (ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatBaseUIItem item = ChatUIItemDic[msgkey];
            ChatUIItemDic.Remove(msgkey);
            if (ChatUIItemList.Contains(item))
            {
                ChatUIItemList.Remove(item);
            }
            int removeheight = item.GetHeight();
            float removey = item.transform.localPosition.y;
            if (item.TimeItem != null)
            {
                removeheight += item.TimeItem.GetHeight() + itemgap;
                removey = item.TimeItem.transform.localPosition.y;
                RemoveToUnUse(item.TimeItem);
            }
            RemoveToUnUse(item);
            int count = ChatUIItemList.Count;
            ChatBaseUIItem temp;
            for (int i = 0; i < count; i++)
            {
                temp = ChatUIItemList[i];
                if (temp.transform.localPosition.y < removey)
                {
                    temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y + removeheight + itemgap);
                }
            }
            CurContact.DeleteChatItem(msgkey, true);
        }
    }
    #endregion

    /// <summary>
    /// 清除
    /// </summary>
    void Clean()
    {
        for (int i = 0; i < ChatUIItemList.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChatUIItemList[i], UnUseRoot);
        }
        ChatUIItemList.Clear();
        ChatUIItemDic.Clear();
    }
    /// <summary>
    /// 专属
    /// </summary>
    void RealSend(string text, int type, float time = 0)
    {
        if (mChatData.CurChatContact == null) return;
        switch (mChatData.curChatType)
        {
            case ChatType.TempRoom:
            case ChatType.TempTeam:
                break;
            default:
                return;
        }

        text = ChatUtils.WriteAudioString(text, type, time);
        ChatItem sendinfo = new ChatItem();
        sendinfo.UserId = LocalDataManager.ID;
        sendinfo.Text = text;
        CurContact.UpdateChatItem(sendinfo);

        Singleton<ChatModule>.Instance.ToReqChatTalk(mChatData.curRoomID, text);
    }

    /// <summary>
    /// 播放Mic动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayMicAni()
    {
        int count = MicGrid.transform.childCount;

        while (true)
        {
            int random = UnityEngine.Random.Range(0, count);
            for (int i = 0; i < count; i++)
            {
                GameObject obj = MicGrid.transform.GetChild(i).gameObject;
                if (i < random)
                {
                    obj.SetActive(false);
                }
                else
                {
                    obj.SetActive(true);
                }
            }
            MicGrid.Reposition();
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion

    #region 录音功能
    public void RecordInit()
    {
        VoiceUtils.Instance.RecordInit(totalTime);
    }
    /// <summary>
    /// Called with the elapsed time during recording. With 60 seconds in total, 52 elapsed leaves
    /// 8, so the mic icon hides and "8" shows. Once the time passes shortlimit, the placeholder is
    /// posted once.
    /// </summary>
    private void RecordUpdate(float _currTime)
    {
        currTime = _currTime;
        float lefttime = totalTime - this.currTime;
        if (lefttime <= 10)
        {
            MicObj.SetActive(false);
            LeftTime.enabled = true;
            LeftTime.text = ((int)lefttime).ToString();
        }
        else
        {
            MicObj.SetActive(true);
            LeftTime.enabled = false;
        }

        if (currTime > shortlimit && !havePerSend)
        {
            PerSendAudioMsg();
        }
    }
    bool havePerSend = false;
    /// <summary>
    /// Returns the label, tips, countdown and all voice flags to their idle state, which lets
    /// AudioPress accept input again.
    /// </summary>
    private void ResetRecord()
    {
        AudioLabel.text = LanguageManager.GetLanguage(4286);
        currTime = 0f;
        sendingTime = 0f;
        isAudioSending = false;
        havePerSend = false;
        SendTips.SetActive(false);
        CancelTips.SetActive(false);
        MicObj.SetActive(true);
        LeftTime.enabled = false;
    }
    /// <summary>
    /// 录音完成后调用
    /// </summary>
    /// <param name="audioPath">音频文件的本地路径</param>
    /// <param name="audioName">音频文件的文件名</param>
    /// <param name="time">音频文件的长度(单位：秒)</param>
    public void RecordFinish(string audioPath, string audioName, float time)
    {
        if (isSendAudio)
        {
            if (!string.IsNullOrEmpty(audioPath))
            {
                currTime = time;
                SoundManager.instance.PlayEvent("UI_Sound_5", true, 1);
                VoiceUtils.Instance.UploadRecord(2, (succ, str) =>
                    {
                        if (succ)
                        {
                            ChatUtils.AddMsgKey(ref str, curmsgkey);
                            RealSend(str, 1, time);
                        }
                        else
                        {
                            Debuger.LogWarning(str);
                        }
                        ResetRecord();
                    });

                string msg = audioName;
                ChatUtils.AddMsgKey(ref msg, curmsgkey);
                msg = ChatUtils.WriteAudioString(msg, 1, time);
                ChatItem item = new ChatItem();
                item.UserId = LocalDataManager.ID;
                item.Time = ChatUtils.GetTimeStamp();
                item.Text = msg;
                CurContact.UpdateChatItem(item);
                MsgRefresh(curmsgkey);
            }
            else
            {
                //录音文件保存失败
                ResetRecord();
                PopMessageUIItem.Show(4237);
            }
        }
        else
        {
            ResetRecord();
        }
    }
    /// <summary>
    /// Once VoiceUtils reports a successful start, the state is reset, sending is assumed by
    /// default, and the send tip shows. RecordUpdate and RecordFinish are passed as the progress
    /// and finish callbacks.
    /// </summary>
    void StartRecord()
    {
        VoiceUtils.Instance.StartRecord(
            () =>
            {
                // 录音初始化成功
                ResetRecord();
                isSendAudio = true;
                SendTips.SetActive(true);
            },
            RecordUpdate, RecordFinish);
    }
    /// <summary>
    /// 按钮抬起
    /// </summary>
    void StopRecord()
    {
        AudioLabel.text = LanguageManager.GetLanguage(4286);
        isSendAudio = UICamera.lastHit.collider != null && (UICamera.lastHit.collider.gameObject.Equals(AudioBack.gameObject) ||
            UICamera.lastHit.collider.gameObject.Equals(OutAudioInput));
        SendTips.SetActive(false);
        CancelTips.SetActive(false);
        if (currTime < shortlimit)
        {
            isSendAudio = false;
            PopMessageUIItem.Show(4341);
        }
        if (isSendAudio)
        {
            MsgWating(curmsgkey, true);
        }
        else if (havePerSend)
        {
            RetracementMsg(curmsgkey);
        }
        VoiceUtils.Instance.StopRecord();
        isAudioSending = isSendAudio;
    }
    #endregion
}
