/*
 * Runs the chat window panel: a lazily created singleton that shows the current contact's messages
 * as a vertical list of reusable item views and sends text, expression, invite and voice messages.
 * Rendering goes PanelRefresh → RefreshChatItem → AddNewMessages/AddOldMessages → GetChatItem,
 * which picks a prefab per message and takes it from off-screen items, the UnUseRoot pool or a
 * fresh load. ChatUIItemList holds the views top to bottom, and ChatUIItemDic maps each message
 * key to its view so later updates and retractions can find it. Sending echoes the message locally
 * through OnReqChatTalk before RealSend forwards it to ChatModule. Voice messages follow
 * StartRecord → RecordUpdate (which pre-sends a placeholder) → StopRecord → RecordFinish (upload,
 * then send), tied together by curmsgkey and the recording flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using chatspace;

public class ChatWindowPanel : BaseUIPanel
{
    /// <summary>
    /// The widget references below are filled in Awake by index from the UIReference ObjectList; if
    /// the panel has no UIReference they stay null.
    /// </summary>
    private UIInput ChatInput;
    private UISprite AudioBack;
    private UILabel TitleLabel;
    private UILabel AudioLabel;
    private GameObject ContentRoot;
    private UIScrollView ChatScrollView;
    private GameObject CancelTips;
    private GameObject SendTips;
    private GameObject MicObj;
    private UILabel LeftTime;
    private UIGrid MicGrid;
    private GameObject DistanceObj;
    private UILabel DistanceLabel;
    private Transform UnUseRoot;
    private GameObject SettingObj;
    private GameObject StartBtnObj;
    private GameObject RedBtnObj1;
    private GameObject RedBtnObj2;
    private GameObject ExpressionObj;
    private GameObject ExpressRoot;
    private GameObject IsMianDaRao;
    private UISprite SettingBack;
    private GameObject PanelBtnObj;
    private GameObject ContainerObj;

    /// <summary>
    /// Cached own GameObject; the delayed ZhanDui send compares it to null, which is true in Unity
    /// once the panel is destroyed, so nothing is sent after Close.
    /// </summary>
    private GameObject mSelfGo;
    private ChatData mChatData;
    /// <summary>
    /// Message key of the message most recently pre-sent; the voice flow uses it to find the
    /// placeholder view again for the waiting mark, the refresh or the retraction.
    /// </summary>
    private string curmsgkey;


    /// <summary>
    /// Static, so the text/voice input mode carries over when the panel is destroyed and created
    /// again; true shows the record button instead of the text input.
    /// </summary>
    private static bool isaudio = false;
    private float updatatime = 0;
    /// <summary>
    /// Sets how many recent messages RefreshChatItem loads, through startid = count - limitCount -
    /// 1.
    /// </summary>
    private int limitCount = 7;
    /// <summary>
    /// Minimum recording length in seconds: no placeholder is pre-sent before it is passed, and a
    /// shorter release is rejected in StopRecord.
    /// </summary>
    private float shortlimit = 1;
    /// <summary>
    /// Maximum recording length handed to VoiceUtils.RecordInit; RecordUpdate shows a countdown
    /// once 10 seconds or fewer are left.
    /// </summary>
    private float totalTime = 60;
    private float currTime = 0;
    /// <summary>
    /// Time since StopRecord committed a voice send; Update calls ResetRecord after 2.5 s, so voice
    /// input cannot stay blocked if no finish or upload callback resets it.
    /// </summary>
    private float sendingTime = 0;
    /// <summary>
    /// Vertical gap between stacked item views, used by NextItemY, LastItemY and RetracementMsg.
    /// </summary>
    private int itemgap = 10;
    /// <summary>
    /// isSendAudio is the send-or-discard decision made on release; isAudioSending blocks new
    /// presses and drags until ResetRecord; IsPress lets drag feedback react only while the button
    /// is held.
    /// </summary>
    private bool isSendAudio = false;
    private bool isAudioSending = false;
    private bool IsPress = false;
    private bool CanUseVoiceInChat;
    private bool CanUseRedBagInChat;

    /// <summary>
    /// Lazily created singleton. Close destroys the GameObject, and Unity then treats instance as
    /// null, so the next Instance access builds a new panel from the prefab.
    /// </summary>
    static private ChatWindowPanel instance = null;
    static public ChatWindowPanel Instance
    {
        get
        {
            if (instance == null)
            {
                // Parents the prefab under the UI root with identity position and scale, applies
                // language filtering to its labels, then adds this component so Awake wires
                // everything.
                GameObject item = ResManager.GetGameObj("ChatWindowPanel");
                item.transform.parent = UICenter.instance.Root;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                LanguageManager.FilterUILable(item.transform);
                instance = item.AddComponent<ChatWindowPanel>();
            }
            return instance;
        }
    }
    /// <summary>
    /// Hide only deactivates the panel, so after Hide this is false while instance is still set;
    /// the static Refresh helpers then do nothing.
    /// </summary>
    static public bool IsExist
    {
        get { return instance != null && instance.gameObject.activeInHierarchy; }
    }


    /// <summary>
    /// The contact this panel is actually showing. PanelRefresh compares it with ChatData's current
    /// contact to skip rebuilding when nothing changed.
    /// </summary>
    public ChatContact CurContact { get; private set; }
    /// <summary>
    /// Set by StartClick so that an incoming invite list is routed to SendInvite; ResetData clears
    /// it.
    /// </summary>
    public static System.Action<usercmd.RetTeamInviteList> InviteAction = null;
    /// <summary>
    /// When set before PanelRefresh, a localized text is auto-sent 0.6 s after the contact is
    /// shown; PanelRefresh always clears it.
    /// </summary>
    public static bool ZhanDuiAction = false;

    /// <summary>
    /// Anchor for item views: x 265 for own messages, mirrored to -265 for others', and y 185 is
    /// where the first item is placed.
    /// </summary>
    private Vector3 StartPosi = new Vector3(265f, 185f, 0);
    private List<ChatBaseUIItem> ChatUIItemList;
    private Dictionary<string, ChatBaseUIItem> ChatUIItemDic;
    private List<ExpressionItem> ExpressionItemList;
    private ChatSystemHelper mChatSystemHelper;

    /// <summary>
    /// Reads the voice and red-bag switches from GameConfig. A missing entry leaves the feature
    /// enabled, and an entry enables it only when its Key parses to a value above 0.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        mSelfGo = gameObject;
        mChatData = ChatData.Instance;

        var temp = Config.ConfigObj.GameConfig.Get("CanUseVoiceInChat");
        CanUseVoiceInChat = temp != null ? int.Parse(temp.Key) > 0 : true;

        temp = Config.ConfigObj.GameConfig.Get("CanUseRedBagInChat");
        CanUseRedBagInChat = temp != null ? int.Parse(temp.Key) > 0 : true;

        ChatUIItemList = new List<ChatBaseUIItem>();
        ChatUIItemDic = new Dictionary<string, ChatBaseUIItem>();
        ExpressionItemList = new List<ExpressionItem>();

        UIReference refComp = base.GetComponent<UIReference>();
        if (refComp != null)
        {
            CancelTips = refComp.ObjectList[0];
            SendTips = refComp.ObjectList[1];
            MicObj = refComp.ObjectList[2];
            LeftTime = refComp.Get<UILabel>(3);

            AudioBack = refComp.Get<UISprite>(4);
            // Holding the audio button records; dragging over or out of it switches between send
            // and cancel hints; StopRecord decides on release.
            MyUIButtonListener audioListener = AudioBack.gameObject.AddComponent<MyUIButtonListener>();
            audioListener.onPress = AudioPress;
            audioListener.onDragOver = AudioDragOver;
            audioListener.onDragOut = AudioDragOut;

            AudioLabel = refComp.Get<UILabel>(5);
            DistanceObj = refComp.ObjectList[6];
            DistanceLabel = refComp.Get<UILabel>(7);

            ChatInput = refComp.Get<UIInput>(8);
            ChatInput.defaultText = LanguageManager.GetLanguage(4290);
            // Tapping the text input scrolls the list to the latest message.
            ChatInput.gameObject.AddComponent<MyUIButtonListener>().onClick = (GameObject obj) 
                => 
            {
                GoToBottom();
            };
   
            ContentRoot = refComp.ObjectList[9];
            ChatScrollView = ContentRoot.GetComponent<UIScrollView>();
            // Only OnMomentumMove does work: it loads more history while the list is flung.
            // OnDragStarted records the start position it compares against.
            ChatScrollView.onDragStarted = OnDragStarted;
            ChatScrollView.onMomentumMove = OnMomentumMove;
            ChatScrollView.onDragFinished = OnDragFinished;

            TitleLabel = refComp.Get<UILabel>(10);

            SettingObj = refComp.ObjectList[11];
            refComp.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = SettingClick;

            RedBtnObj1 = refComp.ObjectList[12];
            refComp.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = (GameObject obj) 
                =>
            {
                RedBagClick(1);
            };

            StartBtnObj = refComp.ObjectList[13];
            refComp.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = StartClick;

            refComp.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = SendClick;
            refComp.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = ChatTypeClick;
            refComp.ObjectList[16].AddComponent<MyUIButtonListener>().onClick = ExpressionClick;
            PanelBtnObj = refComp.ObjectList[17];
            ContainerObj = refComp.ObjectList[18];

            mChatSystemHelper = refComp.ObjectList[19].AddComponent<ChatSystemHelper>();

            MicGrid = refComp.ObjectList[20].GetComponent<UIGrid>();
            UnUseRoot = refComp.ObjectList[21].transform;

            RedBtnObj2 = refComp.ObjectList[22];
            refComp.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = (GameObject obj)
                =>
            {
                RedBagClick(2);
            };

            ExpressionObj = refComp.ObjectList[27];
            ExpressRoot = refComp.ObjectList[28];
            // A tap on this object closes the expression picker.
            refComp.ObjectList[30].AddComponent<MyUIButtonListener>().onClick = (GameObject obj)
              =>
            {
                ExpressionObj.SetActive(false);
            };

            IsMianDaRao = refComp.ObjectList[31];

            SettingBack = refComp.Get<UISprite>(32);
        }
        // Recording is set up once per panel instance, with totalTime as the maximum length.
        RecordInit();
    }

    /// <summary>
    /// Forwards the frame to every item view, then runs the voice-send timeout.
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

    /// <summary>
    /// Starts the mic bar animation; Hide stops all coroutines, so each Open starts it again.
    /// </summary>
    public override void Open()
    {
        base.Open();
        PanelRefresh();
        StartCoroutine(PlayMicAni());
    }

    /// <summary>
    /// Clearing CurContact forces the next PanelRefresh to rebuild even for the same contact; the
    /// static invite and ZhanDui flags are cleared so they do not leak into a later session.
    /// </summary>
    private void ResetData()
    {
        VoiceUtils.Instance.ExitVoice();
        InviteAction = null;
        ZhanDuiAction = false;
        CurContact = null;
    }

    public override void Close()
    {
        base.Close();
        ResetData();
        Destroy(gameObject);
    }

    public static void Show()
    {
        Instance.Open();
    }

    /// <summary>
    /// Keeps the panel alive but inactive, unlike CloseUI, which destroys it.
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
        {
            instance.ResetData();
            instance.StopAllCoroutines();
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

    public static void RefreshSetUI()
    {
        if (IsExist)
        {
            instance.RefreshTitle();
        }
    }

    public static void RefreshItem()
    {
        if (IsExist)
        {
            instance.RefreshChatItem();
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
    /// Toggles the static input mode; RefreshInptArea may switch it back when voice is disabled.
    /// </summary>
    private void ChatTypeClick(GameObject obj)
    {
        ChatWindowPanel.isaudio = !ChatWindowPanel.isaudio;
        RefreshInptArea();
    }

    private void SettingClick(GameObject obj)
    {
        if (mChatData.CurChatContact == null)
        {
            return;
        }
        ChatInfoUIPanel.Show();
    }

    /// <summary>
    /// Passes 1 or 2, depending on which of the two red-bag buttons was pressed.
    /// </summary>
    private void RedBagClick(uint type)
    {
        ChatRedBagPanel.Show(type);
    }

    /// <summary>
    /// Does nothing without a contact or for System chats. Otherwise it routes the next invite-list
    /// reply to SendInvite, then requests the list.
    /// </summary>
    private void StartClick(GameObject obj)
    {
        if (mChatData.CurChatContact == null)
        {
            return;
        }
        if (mChatData.CurChatContact.mType == ChatType.System)
        {
            return;
        }
        InviteAction = SendInvite;
        BaseGameNameUIPanel.instance.Invide();
    }

    /// <summary>
    /// Builds the picker on first use, then toggles it; when it opens, the list scrolls to the
    /// bottom.
    /// </summary>
    private void ExpressionClick(GameObject obj)
    {
        InitExpression();
        ExpressionObj.SetActive(!ExpressionObj.activeSelf);
        if (ExpressionObj.activeSelf)
        {
            GoToBottom();
        }
    }

    /// <summary>
    /// Works only in text mode. Empty input, or input equal to the placeholder text, shows a tip
    /// and sends nothing; otherwise the text is filtered and sent as type 0.
    /// </summary>
    private void SendClick(GameObject obj)
    {
        if (!ChatWindowPanel.isaudio)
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
    /// Ignored while voice is disabled or a previous voice send is still pending. Only the listed
    /// chat types can record; press starts recording and release stops it.
    /// </summary>
    private void AudioPress(GameObject obj, bool isPress)
    {
        if (!CanUseVoiceInChat || isAudioSending)
        {
            return;
        }

        switch (mChatData.curChatType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.Fans:
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
            case ChatType.Radar:
                IsPress = isPress;
                if (isPress)
                {
                    GoToBottom();
                    StartRecord();
                }
                else
                {
                    StopRecord();
                }
                break;
        }
    }

    /// <summary>
    /// Shows the send hint while the held finger is back over the button.
    /// </summary>
    private void AudioDragOver(GameObject obj)
    {
        if (!CanUseVoiceInChat || isAudioSending)
        {
            return;
        }

        if (IsPress == false)
        {
            return;
        }
        switch (mChatData.curChatType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.Fans:
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
            case ChatType.Radar:
                AudioLabel.text = LanguageManager.GetLanguage(4286);
                SendTips.SetActive(true);
                CancelTips.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Shows the cancel hint while the held finger is outside the button; releasing there makes
    /// StopRecord discard the recording.
    /// </summary>
    private void AudioDragOut(GameObject obj)
    {
        if (!CanUseVoiceInChat || isAudioSending)
        {
            return;
        }

        if (IsPress == false)
        {
            return;
        }
        switch (mChatData.curChatType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.Fans:
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
            case ChatType.Radar:
                AudioLabel.text = LanguageManager.GetLanguage(4287);
                SendTips.SetActive(false);
                CancelTips.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Sends the expression id as the message text with type 2, which GetChatItem renders as an
    /// expression view. Ids come from InitExpression, 1000 to 1052.
    /// </summary>
    public void ExpressionClick(int id)
    {
        PerSendStringMsg(id.ToString(), 2);
        ExpressionObj.SetActive(false);
    }

    #region PanelUpdate
    /// <summary>
    /// Last invite code sent; SendInvite ignores a reply that carries the same code again.
    /// </summary>
    string QrCode = string.Empty;
    /// <summary>
    /// Rebuilds the panel for ChatData's current contact. It returns early when there is no
    /// contact, or when the same non-System contact is already shown, so repeated calls are cheap.
    /// System chats always rebuild.
    /// </summary>
    private void PanelRefresh()
    {
        ChatContact contact = mChatData.CurChatContact;
        if (contact == null)
        {
            ChatWindowPanel.ZhanDuiAction = false;
            return;
        }

        if (CurContact != null && mChatData.IsCurContact(CurContact.UniqueID) && mChatData.curChatType != ChatType.System)
        {
            ChatWindowPanel.ZhanDuiAction = false;
            return;
        }

        // Stops voice playback from the previous contact before switching.
        VoiceUtils.Instance.StopVoice();

        CurContact = contact;

        updatatime = 0;

        // System chats hide the button bar and open the helper view. Private-like chats never show
        // red bags; other types show the first red bag if the config allows it.
        switch (mChatData.curChatType)
        {
            case ChatType.System:
                PanelBtnObj.SetActive(false);
                mChatSystemHelper.Open();
                break;
            case ChatType.Fans:
            case ChatType.Shortcut:
            case ChatType.Private:
                mChatSystemHelper.Close();
                PanelBtnObj.SetActive(true);
                SettingObj.SetActive(true);
                RedBtnObj1.SetActive(false);
                RedBtnObj2.SetActive(false);
                StartBtnObj.SetActive(true);
                break;
            default:
                mChatSystemHelper.Close();
                PanelBtnObj.SetActive(true);
                SettingObj.SetActive(true);
                RedBtnObj1.SetActive(CanUseRedBagInChat);
                RedBtnObj2.SetActive(false);
                StartBtnObj.SetActive(true);
                break;
        }

        RefreshChatItem();
        RefreshTitle();
        RefreshInptArea();

        // The delayed send goes through only if the panel still exists and the same contact is
        // still shown when it fires.
        if (ChatWindowPanel.ZhanDuiAction)
        {
            ChatWindowPanel.ZhanDuiAction = false;
            string uniqueId = CurContact.UniqueID;
            Loom.QueueOnMainThread(() =>
            {
                if (mSelfGo == null || CurContact == null || uniqueId != CurContact.UniqueID)
                {
                    return;
                }
                PerSendStringMsg(LanguageManager.GetLanguage(7917), 0);
            }, 0.6f);
        }
    }

    /// <summary>
    /// Built once: 53 expression items with ids 1000 through 1052, each calling
    /// ExpressionClick(int) when clicked.
    /// </summary>
    public void InitExpression()
    {
        if (ExpressionItemList.Count > 0)
        {
            return;
        }
        for (int i = 1000; i < 1053; i++)
        {
            ExpressionItem chatItem = ChatUtils.LoadItem<ExpressionItem>(ExpressRoot, "ExpressionItem");
            chatItem.SetInfo(ExpressionClick, i);
            ExpressionItemList.Add(chatItem);
        }
    }
     
    /// <summary>
    /// A short list is pinned to the top and the container is shown; a longer list is pinned to the
    /// bottom. For example, with 2 messages in a non-System chat (limit 4) the pivot is TopLeft;
    /// with 5 it is BottomLeft.
    /// </summary>
    private void JudgePivot(List<ChatItem> list)
    {
        int overMsgCount = 4;
        if (mChatData.curChatType == ChatType.System)
        {
            overMsgCount = 3;
        }
        if (list.Count < overMsgCount)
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
    /// Recycles every view, resets the pivot for an empty list, then loads the newest messages.
    /// With 20 items, startid = 20 - 7 - 1 = 12; with 5 items, 5 - 8 = -3 is clamped to -1.
    /// </summary>
    public void RefreshChatItem()
    {
        List<ChatItem> list = new List<ChatItem>();
        Clean();
        JudgePivot(list);
        ChatScrollView.ResetPosition();
        if (mChatData.CurChatContact == null)
        {
            return;
        }

        int count = mChatData.CurChatContact.ChatItems.Count;
        int startid = Mathf.Clamp(count - limitCount - 1, -1, int.MaxValue);
        list = mChatData.CurChatContact.GetChatList(startid);
        AddNewMessages(list);
        JudgePivot(list);
        ChatScrollView.ResetPosition();

        // System layouts are corrected again shortly afterwards through ProcessSystem.
        if (mChatData.curChatType == ChatType.System)
        { ProcessSystem(list); }
    }

    /// <summary>
    /// If the bottom view is 500 or more units from the view (scrolled far up), the whole list is
    /// rebuilt from the newest messages. Otherwise the pivot is recomputed, and the position is
    /// reset unless the bottom view is already within 180 units.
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
                if (CheckRequestPre(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition) == false)
                {
                    ChatScrollView.ResetPosition();
                }
            }
        }
    }

    /// <summary>
    /// Private-like chats show one settings icon and other chats another; MakePixelPerfect resizes
    /// the sprite to match the chosen image.
    /// </summary>
    public void RefreshTitle()
    {
        if (mChatData.CurChatContact == null)
        {
            TitleLabel.text = string.Empty;
            return;
        }

        switch (mChatData.curChatType)
        {
            case ChatType.Fans:
            case ChatType.Shortcut:
            case ChatType.Private:
                SettingBack.spriteName = "renwu";
                break;
            default:
                SettingBack.spriteName = "Attention_1";
                break;
        }
        SettingBack.MakePixelPerfect();

        IsMianDaRao.SetActive(mChatData.CurChatContact.IsMianDaRao);
        TitleLabel.text = ChatUtils.GetContactName(mChatData.CurChatContact);
    }
    #endregion

    /// <summary>
    /// Shows one new or changed message. TempTeam and TempRoom are ignored. A message whose key
    /// already has a view updates that view in place, for example when a pre-sent placeholder
    /// becomes the real message.
    /// </summary>
    public void OnReqChatTalk(ChatItem Info)
    {
        switch (mChatData.curChatType)
        {
            case ChatType.TempTeam:
            case ChatType.TempRoom:
                break;
            default:
                ChatBaseUIItem refitem = null;
                string msgkey = Info.Text;
                string key = ChatUtils.AnalyticalMsgKey(ref msgkey);
                if (!string.IsNullOrEmpty(key) && ChatUIItemDic.ContainsKey(key))
                {
                    refitem = ChatUIItemDic[key];
                    refitem.SetInfo(Info);
                }
                else if ((ChatUIItemList.Count == 0 || CheckReset(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition)))
                {
                    refitem = GetChatItem(Info);
                    refitem.SetInfo(Info);
                    refitem.SetTimeItem(AddTimeItem(Info));
                    refitem.transform.localPosition = new Vector3(refitem.transform.localPosition.x, NextItemY, 0);
                }
                if (refitem != null && ChatUIItemList.Contains(refitem) == false)
                {
                    ChatUIItemList.Add(refitem);
                    if (!string.IsNullOrEmpty(key))
                    {
                        ChatUIItemDic[key] = refitem;
                    }
                }
                // Re-anchors only when the bottom is near the view, so a user reading history is
                // not jumped to the end.
                if (ChatUIItemList.Count > 0 && CheckReset(ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition))
                {
                    if (mChatData.curChatType == ChatType.System)
                    { ProcessSystem(CurContact.ChatItems); }
                    else
                    {
                        // Content taller than the view is anchored at the bottom so the newest
                        // message stays visible.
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
                }
                break;
        }
    }

    /// <summary>
    /// Re-pivots 0.03 s later, so the pivot uses the final layout; the null check covers a panel
    /// destroyed in the meantime.
    /// </summary>
    private void ProcessSystem(List<ChatItem> list)
    {
        Loom.QueueOnMainThread(() =>
        {
            JudgePivot(list);
            if (ChatScrollView != null)
            {
                ChatScrollView.ResetPosition();
            }
        }, 0.03f);
    }

    /// <summary>
    /// Y position directly below the bottom view. For example, with the last view at y 95 and
    /// height 80: 95 - 80 - 10 = 5. An empty list starts at 185.
    /// </summary>
    private float NextItemY
    {
        get
        {
            float NextPosY = 0;
            if (ChatUIItemList.Count > 0)
            {
                ChatBaseUIItem lastitem = ChatUIItemList[ChatUIItemList.Count - 1];
                NextPosY = lastitem.transform.localPosition.y - lastitem.GetHeight() - itemgap;
            }
            else
            {
                NextPosY = StartPosi.y;
            }
            return NextPosY;
        }
    }

    /// <summary>
    /// Gap above the top view; callers add the new item's height. With the top view at y 185 and a
    /// new item 60 high, the item goes to 185 + 10 + 60 = 255.
    /// </summary>
    private float LastItemY
    {
        get
        {
            float LastPosY = 0;
            if (ChatUIItemList.Count > 0)
            {
                ChatBaseUIItem lastitem = ChatUIItemList[0];
                LastPosY = lastitem.transform.localPosition.y + itemgap;
            }
            else
            {
                LastPosY = StartPosi.y + itemgap;
            }
            return LastPosY;
        }
    }

    /// <summary>
    /// Picks the prefab and side for a message. SystemType 6 is a red bag, placed left or right by
    /// sender; other system types use a centered tips view at x 0. For user messages,
    /// ReadAudioString yields the subtype: 0 and 1 use ChatUIItem, 2 expression, 3 invite, 4
    /// helper.
    /// </summary>
    private ChatBaseUIItem GetChatItem(ChatItem Info)
    {
        ChatBaseUIItem con = null;
        string msgkey = Info.Text;
        string key = ChatUtils.AnalyticalMsgKey(ref msgkey);
        if (Info.SystemType > 0)
        {
            switch (Info.SystemType)
            {
                case 6:
                    if (Info.UserId == LocalDataManager.ID)
                    {
                        con = GetChatItem<ChatRedBagItem>("ChatRedBagItemSelf");
                        con.transform.localPosition = StartPosi;
                    }
                    else
                    {
                        con = GetChatItem<ChatRedBagItem>("ChatRedBagItemOther");
                        con.transform.localPosition = new Vector3(-StartPosi.x, StartPosi.y, StartPosi.z);
                    }
                    break;
                default:
                    con = GetChatItem<ChatTipsItem>("ChatTipsItem");
                    con.transform.localPosition = new Vector3(0, StartPosi.y, 0);
                    break;
            }
        }
        else
        {
            int audio = 0;
            ChatUtils.ReadAudioString(ref msgkey, ref audio);
            if (Info.UserId == LocalDataManager.ID)
            {
                // Each time a view for one of the user's own messages is built, the text input is
                // cleared and its label reset, including during rebuilds.
                ChatInput.value = string.Empty;
                ChatInput.label.text = LanguageManager.GetLanguage(4290);
                switch (audio)
                {
                    case 0:
                    case 1:
                        con = GetChatItem<ChatUIItem>("ChatUIItemSelf");
                        break;
                    case 2:
                        con = GetChatItem<ChatExpressionItem>("ChatExpressionItemSelf");
                        break;
                    case 3:
                        con = GetChatItem<ChatInviteItem>("ChatInviteItemSelf");
                        break;
                    case 4:
                        con = GetChatItem<ChatSysHelperItem>("ChatSysHelperItem");
                        break;
                }
                con.transform.localPosition = StartPosi;
            }
            else
            {
                switch (audio)
                {
                    case 0:
                    case 1:
                        con = GetChatItem<ChatUIItem>("ChatUIItemOther");
                        break;
                    case 2:
                        con = GetChatItem<ChatExpressionItem>("ChatExpressionItemOther");
                        break;
                    case 3:
                        con = GetChatItem<ChatInviteItem>("ChatInviteItemOther");
                        break;
                    case 4:
                        con = GetChatItem<ChatSysHelperItem>("ChatSysHelperItem");
                        break;
                }
                con.transform.localPosition = new Vector3(-StartPosi.x, StartPosi.y, StartPosi.z);
            }
        }
        return con;
    }

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    private T GetChatItem<T>(string name) where T : ChatBaseUIItem
    {
        T con = null;
        if (ChatUIItemList.Count > 0)
        {
            con = GetItemFromUnUse<T>(name);
        }
        if (con == null)
        {
            con = CommonUtil.GetItemFromUnUse<T>(ContentRoot.transform, UnUseRoot, name);
        }
        if (con == null)
        {
            con = ChatUtils.LoadItem<T>(ContentRoot, name);
        }
        con.name = name;
        return con;
    }

    /// <summary>
    /// Looks only at the two ends of the list. If the top view is more than 3000 units above, or
    /// the bottom view more than 3000 units below, it is reused when its type and name match, and
    /// otherwise parked in the pool. A reused view's key is removed so the dictionary no longer
    /// points to it.
    /// </summary>
    private T GetItemFromUnUse<T>(string name) where T : ChatBaseUIItem
    {
        System.Type type = typeof(T);
        T con = null;
        ChatBaseUIItem temp;
        if ((ChatUIItemList[0].transform.localPosition + ChatScrollView.transform.localPosition).y > 3000)
        {
            temp = ChatUIItemList[0];
            int height = temp.GetHeight();
            if (type == temp.GetType() && temp.name == name)
            {
                string msgkey = temp.Info.Text;
                string key = ChatUtils.AnalyticalMsgKey(ref msgkey);
                ChatUIItemList.RemoveAt(0);
                if (!string.IsNullOrEmpty(key) && ChatUIItemDic.ContainsKey(key))
                {
                    ChatUIItemDic.Remove(key);
                }
                return temp as T;
            }
            else
            {
                RemoveToUnUse(temp);
            }
        }

        if (ChatUIItemList.Count > 0 && (ChatUIItemList[ChatUIItemList.Count - 1].transform.localPosition + ChatScrollView.transform.localPosition).y < -3000)
        {
            temp = ChatUIItemList[ChatUIItemList.Count - 1];
            if (type == temp.GetType() && temp.name == name)
            {
                string msgkey = temp.Info.Text;
                string key = ChatUtils.AnalyticalMsgKey(ref msgkey);
                ChatUIItemList.RemoveAt(ChatUIItemList.Count - 1);
                if (!string.IsNullOrEmpty(key) && ChatUIItemDic.ContainsKey(key))
                {
                    ChatUIItemDic.Remove(key);
                }
                return temp as T;
            }
            else
            {
                RemoveToUnUse(temp);
            }
        }
        return con;
    }

    /// <summary>
    /// Appends below the current bottom. AddTimeItem runs before the position is set, so any time
    /// tip is appended first and the message lands directly below it.
    /// </summary>
    private void AddNewMessages(List<ChatItem> list)
    {
        ChatBaseUIItem chatBaseUIItem;
        foreach (ChatItem Info in list)
        {
            chatBaseUIItem = GetChatItem(Info);
            chatBaseUIItem.SetInfo(Info);
            chatBaseUIItem.SetTimeItem(AddTimeItem(Info));
            chatBaseUIItem.transform.localPosition = new Vector3(chatBaseUIItem.transform.localPosition.x, NextItemY, 0);
            ChatUIItemList.Add(chatBaseUIItem);
        }
    }

    /// <summary>
    /// Each item is inserted at index 0, so the last one iterated ends up on top. The time tip is
    /// inserted after the message, which places it above the message.
    /// </summary>
    private void AddOldMessages(List<ChatItem> list)
    {
        ChatBaseUIItem chatBaseUIItem;
        foreach (ChatItem Info in list)
        {
            chatBaseUIItem = GetChatItem(Info);
            chatBaseUIItem.SetInfo(Info);

            chatBaseUIItem.transform.localPosition = new Vector3(chatBaseUIItem.transform.localPosition.x, LastItemY + chatBaseUIItem.GetHeight(), 0);
            ChatUIItemList.Insert(0, chatBaseUIItem);

            chatBaseUIItem.SetTimeItem(AddTimeItem(Info, false));
        }
    }

    /// <summary>
    /// Returns null when the contact says no time stamp is needed. Otherwise a tips view is placed
    /// below the bottom (new) or above the top (old) and added to the list.
    /// </summary>
    private ChatTipsItem AddTimeItem(ChatItem Info, bool isnew = true)
    {
        ChatTipsItem refitem = null;
        if (CurContact.NeedShowTime(Info))
        {
            refitem = GetChatItem<ChatTipsItem>("ChatTipsItem");
            refitem.SetTimeInfo(Info);
            if (isnew)
            {
                refitem.transform.localPosition = new Vector3(0, NextItemY, 0);
                ChatUIItemList.Add(refitem);
            }
            else
            {
                refitem.transform.localPosition = new Vector3(0, LastItemY + refitem.GetHeight(), 0);
                ChatUIItemList.Insert(0, refitem);
            }
        }
        return refitem;
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="Item"></param>
    private void RemoveToUnUse(ChatBaseUIItem Item)
    {
        string msgkey = Item.Info.Text;
        string key = ChatUtils.AnalyticalMsgKey(ref msgkey);
        if (ChatUIItemList.Contains(Item))
        {
            ChatUIItemList.Remove(Item);
        }
        if (!string.IsNullOrEmpty(key) && ChatUIItemDic.ContainsKey(key))
        {
            ChatUIItemDic.Remove(key);
        }
        CommonUtil.RemoveToUnUse(Item, UnUseRoot);
    }

    /// <summary>
    /// Sends an invite link of type 3, which GetChatItem shows as an invite view, once for each new
    /// QR code.
    /// </summary>
    private void SendInvite(usercmd.RetTeamInviteList Info)
    {
        if (QrCode != Info.QrCode)
        {
            QrCode = Info.QrCode;
            string text = ChatUtils.GetTeamInviteUrl(1, LocalDataManager.ID, LocalDataManager.PlayerAccount, string.Empty, Info.QrCode);
            PerSendStringMsg(text, 3);
        }
    }

    /// <summary>
    /// Content position when a drag starts; OnMomentumMove compares against it to tell the scroll
    /// direction.
    /// </summary>
    Vector3 startposi;
    private void OnDragStarted()
    {
        startposi = ContentRoot.transform.localPosition;
    }

    /// <summary>
    /// Content moving down reveals the top, so when the top view is within 1000 units, older
    /// messages are added. Content moving up does the same for newer messages at the bottom.
    /// </summary>
    private void OnMomentumMove()
    {
        if (ChatUIItemList.Count > 0)
        {
            ChatBaseUIItem chatBaseUIItem;
            if ((ContentRoot.transform.localPosition - startposi).y < 0)
            {
                chatBaseUIItem = ChatUIItemList[0];
                if (Mathf.Abs(ContentRoot.transform.localPosition.y + chatBaseUIItem.transform.localPosition.y) < 1000)
                {
                    AddOldMessages(mChatData.CurChatContact.GetChatList(chatBaseUIItem.Info, false));
                }
            }
            if ((ContentRoot.transform.localPosition - startposi).y > 0)
            {
                chatBaseUIItem = ChatUIItemList[ChatUIItemList.Count - 1];
                if (Mathf.Abs(ContentRoot.transform.localPosition.y + chatBaseUIItem.transform.localPosition.y) < 1000)
                {
                    List<ChatItem> list = mChatData.CurChatContact.GetChatList(chatBaseUIItem.Info);

                    AddNewMessages(mChatData.CurChatContact.GetChatList(chatBaseUIItem.Info));
                }
            }
        }
    }

    private void OnDragFinished()
    {

    }

    /// <summary>
    /// Near test for GoToBottom: the item's y plus the scroll view's y must be within 180 units.
    /// </summary>
    private bool CheckRequestPre(Vector3 pos)
    {
        var absy = Mathf.Abs(pos.y + ChatScrollView.transform.localPosition.y);
        return (absy < 180);
    }

    /// <summary>
    /// Looser near test, 500 units, that decides whether the list follows new messages or is
    /// rebuilt.
    /// </summary>
    private bool CheckReset(Vector3 pos)
    {
        var absy = Mathf.Abs(pos.y + ChatScrollView.transform.localPosition.y);
        return (absy < 500);
    }

    /// <summary>
    /// With voice disabled, voice mode is forced back to text and a tip is shown. Entering voice
    /// mode resets any leftover recording state. Exactly one of the input box and the record button
    /// is visible.
    /// </summary>
    private void RefreshInptArea()
    {
        if (!CanUseVoiceInChat && isaudio)
        {
            isaudio = false;
            PopMessageUIItem.Show(705);
        }
        
        if (isaudio)
        {
            ResetRecord();
        }
        ChatInput.gameObject.SetActive(!isaudio);
        AudioBack.gameObject.SetActive(isaudio);
    }

    #region Send
    /// <summary>
    /// Adds a local placeholder for a voice message once recording passes shortlimit. It requires
    /// the local user to be a member of the contact and a chat type that can send. havePerSend
    /// makes it happen once per recording.
    /// </summary>
    private void PerSendAudioMsg()
    {
        if (mChatData.CurChatContact == null || mChatData.CurChatContact.UserList.Contains(LocalDataManager.ID) == false)
        {
            return;
        }

        ChatItem Info = new ChatItem();

        switch (mChatData.curChatType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.Fans:
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
            case ChatType.Radar:
                Info.UserId = LocalDataManager.ID;
                break;
            default:
                return;
        }

        string msgkey = "          ";
        // The generated key is kept in curmsgkey so the later upload result, the waiting mark or
        // the retraction all target this same view.
        curmsgkey = ChatUtils.AddMsgKey(ref msgkey, LocalDataManager.ID, mChatData.CurChatContact.MsgID);
        Info.Text = ChatUtils.WriteAudioString(msgkey, 0, 0);
        Info.Time = ChatUtils.GetTimeStamp();
        CurContact.UpdateChatItem(Info);
        OnReqChatTalk(Info);
        MsgTween(curmsgkey, true);

        havePerSend = true;
    }

    /// <summary>
    /// Local echo, then network send. The key is added to msg by ref, so RealSend sends the keyed
    /// text, and the server copy carries the same key as the waiting view.
    /// </summary>
    private void PerSendStringMsg(string msg, int type)
    {
        if (mChatData.CurChatContact == null || mChatData.CurChatContact.UserList.Contains(LocalDataManager.ID) == false)
        {
            return;
        }

        ChatItem Info = new ChatItem();

        switch (mChatData.curChatType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.Fans:
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
            case ChatType.Radar:
                Info.UserId = LocalDataManager.ID;
                break;
            default:
                return;
        }

        curmsgkey = ChatUtils.AddMsgKey(ref msg, LocalDataManager.ID, mChatData.CurChatContact.MsgID);
        Info.Text = ChatUtils.WriteAudioString(msg, type);
        Info.Time = ChatUtils.GetTimeStamp();
        OnReqChatTalk(Info);
        MsgWating(curmsgkey, true);
        RealSend(msg, type);
    }
    #endregion

    #region operator
    /// <summary>
    /// These helpers do nothing when the key is empty or its view has been recycled.
    /// </summary>
    private void MsgWating(string msgkey, bool show)
    {
        if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic[msgkey].ShowHideWating(show);
        }
    }

    private void MsgTween(string msgkey, bool show)
    {
        if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic[msgkey].PlayBackTween(show);
        }
    }

    private void MsgRefresh(string msgkey)
    {
        if (!string.IsNullOrEmpty(msgkey) && ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatUIItemDic[msgkey].RefreshInfo();
        }
    }

    /// <summary>
    /// Removes a pre-sent message together with its time tip. Views below the removed block move up
    /// by the removed height plus a gap. For example, a 60-high message with a 30-high tip: 60 + 30
    /// + 10 = 100, plus 10 makes 110. The message is then deleted from the contact.
    /// </summary>
    private void RetracementMsg(string msgkey)
    {
        if (ChatUIItemDic.ContainsKey(msgkey))
        {
            ChatBaseUIItem con = ChatUIItemDic[msgkey];
            ChatUIItemDic.Remove(msgkey);
            if (ChatUIItemList.Contains(con))
            {
                ChatUIItemList.Remove(con);
            }
            int ChatBaseUIItemHeight = con.GetHeight();
            float conPosY = con.transform.localPosition.y;
            if (con.TimeItem != null)
            {
                ChatBaseUIItemHeight += con.TimeItem.GetHeight() + itemgap;
                conPosY = con.TimeItem.transform.localPosition.y;
                RemoveToUnUse(con.TimeItem);
            }
            RemoveToUnUse(con);
            int count = ChatUIItemList.Count;
            ChatBaseUIItem temp;
            for (int i = 0; i < count; i++)
            {
                temp = ChatUIItemList[i];
                if (temp.transform.localPosition.y < conPosY)
                {
                    temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y + ChatBaseUIItemHeight + itemgap, 0);
                }
            }
            CurContact.DeleteChatItem(msgkey);
        }
    }
    #endregion

    /// <summary>
    /// Every 0.5 s it hides the first r bars, with r random in [0, count), so at least one bar
    /// always shows. With 5 bars and r = 3, only bars 3 and 4 are visible.
    /// </summary>
    private IEnumerator PlayMicAni()
    {
        int count = MicGrid.transform.childCount;
        while (true)
        {
            int random = Random.Range(0, count);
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

    /// <summary>
    /// Routes by chat type: Private, Shortcut and Fans send to a user with systemType 0, 1 and 4;
    /// room types send to the current room. The keyed text is also stored on the contact before the
    /// request goes out.
    /// </summary>
    private void RealSend(string text, int type, float time = 0)
    {
        if (mChatData.CurChatContact == null)
        {
            return;
        }

        string roomid = string.Empty;
        ulong userid = 0;
        uint systemType = 0;

        switch (mChatData.curChatType)
        {
            case ChatType.Private:
                userid = mChatData.curUserID;
                break;
            case ChatType.Shortcut:
                systemType = 1;
                userid = mChatData.curUserID;
                break;
            case ChatType.Fans:
                systemType = 4;
                userid = mChatData.curUserID;
                break;
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
            case ChatType.Radar:
                roomid = mChatData.curRoomID;
                break;
            default:
                return;
        }

        text = ChatUtils.WriteAudioString(text, type, time);

        ChatItem info = new ChatItem();
        info.UserId = LocalDataManager.ID;
        info.Time = ChatUtils.GetTimeStamp();
        info.Text = text;
        CurContact.UpdateChatItem(info);
        SoundManager.instance.PlayEvent("Ui_PushText");
        // A non-empty room id selects the room request; otherwise the private request is used.
        if (roomid != string.Empty)
        {
            ChatModule.Instance.ToReqChatTalk(roomid, text);
        }
        else
        {
            ChatModule.Instance.ToReqChatPrivate(userid, text, systemType);
        }
    }

    /// <summary>
    /// Parks every view and clears both lookups, leaving the list empty for a rebuild.
    /// </summary>
    private void Clean()
    {
        for (int i = 0; i < ChatUIItemList.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChatUIItemList[i], UnUseRoot);
        }
        ChatUIItemList.Clear();
        ChatUIItemDic.Clear();
    }

    #region Record
    public void RecordInit()
    {
        VoiceUtils.Instance.RecordInit(totalTime);
    }

    /// <summary>
    /// Called during recording with the elapsed seconds. At 52.4 s, 7.6 s are left, so the mic
    /// hides and "7" is shown. Once past shortlimit, the placeholder is pre-sent once.
    /// </summary>
    private void RecordUpdate(float _currTime)
    {
        currTime = _currTime;
        var leftcurrTime = totalTime - currTime;
        if (leftcurrTime <= 10)
        {
            //剩余十秒
            MicObj.SetActive(false);
            LeftTime.enabled = true;
            LeftTime.text = ((int)leftcurrTime).ToString();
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

    /// <summary>
    /// Returns all recording state to idle and clears isAudioSending, which lets AudioPress accept
    /// input again.
    /// </summary>
    private void ResetRecord()
    {
        AudioLabel.text = LanguageManager.GetLanguage(4286);
        currTime = 0;
        sendingTime = 0;
        isAudioSending = false;
        havePerSend = false;
        SendTips.SetActive(false);
        CancelTips.SetActive(false);
        MicObj.SetActive(true);
        LeftTime.enabled = false;
    }
    bool havePerSend = false;
    /// <summary>
    /// Runs after recording ends. Unless the send was committed and a file exists, it just resets;
    /// an empty path also shows a tip. On success, the upload result gets the same message key and
    /// is sent as type 1 with its duration. Meanwhile the local copy is updated with the audio name
    /// and its view is refreshed.
    /// </summary>
    public void RecordFinish(string audioPath, string audioName, float time)
    {
        if (isSendAudio)
        {
            if (!string.IsNullOrEmpty(audioPath))
            {
                currTime = time;
                VoiceUtils.Instance.UploadRecord(2, (bool succ, string str) =>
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
                    // Resets whether or not the upload succeeded, ending the pending state set in
                    // StopRecord.
                    ResetRecord();
                });
                string text = audioName;
                ChatUtils.AddMsgKey(ref text, curmsgkey);
                text = ChatUtils.WriteAudioString(text, 1, time);
                    
                var Info = new ChatItem();
                Info.UserId = LocalDataManager.ID;
                Info.Time = ChatUtils.GetTimeStamp();
                Info.Text = text;
                CurContact.UpdateChatItem(Info);
                MsgRefresh(curmsgkey);
            }
            else
            {
                ResetRecord();
                PopMessageUIItem.Show(4237);
            }
        }
        else
        {
            ResetRecord();
        }
    }

    private void StartRecord()
    {
        // The first callback fires when recording starts: it resets the state, tentatively marks
        // the recording for sending and shows the send hint. Progress and finish go to
        // RecordUpdate and RecordFinish.
        VoiceUtils.Instance.StartRecord(() => 
        {
            ResetRecord();
            isSendAudio = true;
            SendTips.SetActive(true);
        }, RecordUpdate, RecordFinish);
    }

    private void StopRecord()
    {
        AudioLabel.text = LanguageManager.GetLanguage(4286);
        // The recording is sent only if the finger was released over the audio button and it
        // lasted at least shortlimit. Otherwise a placeholder that was already shown is retracted.
        isSendAudio = UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject.Equals(AudioBack.gameObject);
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
        else
        {
            if (havePerSend)
            {
                RetracementMsg(curmsgkey);
            }
        }
        VoiceUtils.Instance.StopRecord();
        // Blocks new presses until ResetRecord runs, from RecordFinish, the upload callback or the
        // 2.5 s timeout in Update.
        isAudioSending = isSendAudio;
    }
    
    #endregion
}
