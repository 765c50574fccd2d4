/*
 * Provides the chat help feature. ChatSystemHelper shows category buttons that expand a tweened
 * list of preset questions read from SystemHelperConfig. ChatSysHelperItem draws a chat row
 * holding one question and its answer. A config check picks between two button layouts and their
 * arrow positions. Clicking a category fills the list with pooled SystemHelperItem rows, and
 * clicking it again or the close button collapses it.
 */
using usercmd;
using chatspace;
using System.Collections.Generic;
using UnityEngine;
using System;
using Config.ConfigObj;

public class ChatSysHelperItem : ChatBaseUIItem
{
    private UILabel Question;
    private UILabel Answer;
    private UISprite IconBack;
    private UITexture Icon;
    private UILabel Name;
    private UISprite UpBack;
    private UISprite Back;

    private UIWidget Wideget;
    private UIWidget Container;

    private UIReference r;

    private chatspace.ChatUser User;
    private string text;

    public override void OnAwake()
    {
        base.OnAwake();
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Question = r.ObjectList[0].GetComponent<UILabel>();
            IconBack = r.ObjectList[1].GetComponent<UISprite>();
            Icon = r.ObjectList[2].GetComponent<UITexture>();
            Answer = r.ObjectList[3].GetComponent<UILabel>();
            Answer.gameObject.AddMissingComponent<ChatURLOnClick>();
            Back = r.ObjectList[4].GetComponent<UISprite>();
            Name = r.ObjectList[5].GetComponent<UILabel>();
            UpBack = r.ObjectList[6].GetComponent<UISprite>();
            Wideget = r.ObjectList[7].GetComponent<UIWidget>();
            Container = r.ObjectList[8].GetComponent<UIWidget>();
        }
    }

    /// <summary>
    /// After key and audio markers are processed, the text is split into question and answer.
    /// Anchors are updated after each label change, so the backgrounds fit the new text before
    /// GetHeight reads them.
    /// </summary>
    public override void SetInfo(chatspace.ChatItem Info)
    {
        if (Info == null)
        {
            return;
        }
        base.SetInfo(Info);
        User = Singleton<ChatUserData>.Instance.GetUser(Info.UserId);
        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (tex) => { Icon.mainTexture = tex; });
        text = Info.Text;
        ChatUtils.AnalyticalMsgKey(ref text);
        int length = 0;
        ChatUtils.ReadAudioString(ref text, ref length);
        // Turning [&&] into | makes it the split point, so Q[&&]A gives question Q and answer A.
        text = text.Replace("[&&]", "|");
        string[] strs = text.Split('|');
        this.Question.text = LanguageManager.GetLanguage(7930, strs[0]);
        UpBack.UpdateAnchors();
        Wideget.UpdateAnchors();
        this.Answer.text = LanguageManager.GetLanguage(7931, strs[1]);
        Back.UpdateAnchors();
        Container.UpdateAnchors();
    }

    /// <summary>
    /// The height is the two background heights plus 20. For example, 40 and 60 give 120.
    /// </summary>
    public override int GetHeight()
    {
        UpBack.UpdateAnchors();
        Back.UpdateAnchors();
        return 20 + UpBack.height + Back.height;
    }
}

public class ChatSystemHelper : BaseUIPanel
{
    public static ChatSystemHelper Instance { get; private set; }
    
    private GameObject SelfGo;

    private GameObject RootObj;
    private Transform ArrowTrans;
    private UISprite Back;
    private UIGrid mGrid;
    private UIScrollView mScrollView;
    private Transform UnUseRoot;

    private GameObject TypeObj1;
    private GameObject TypeObj2;

    private UIPlayTween mPlayTween;

    private List<SystemHelperItem> SystemHelperItems;

    private ChatData mChatData;

    public override void Awake()
    {
        base.Awake();
        Instance = this;

        // SystemHelperOpen picks the layout shown in Open and the arrow positions used in
        // QuestionClick.
        SystemHelperOpen = GameConfig.Check("ChatSystemHelper", 1);

        mChatData = Singleton<ChatData>.Instance;
        SystemHelperItems = new List<SystemHelperItem>();
        SelfGo = this.gameObject;
        var r = GetComponent<UIReference>();
        if (r != null)
        {
            // Buttons 0 to 2 belong to one layout and buttons 12 and 13 to the other. Each passes
            // its category number to QuestionClick.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (obj) => { QuestionClick(1); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (obj) => { QuestionClick(2); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (obj) => { QuestionClick(3); };

            RootObj = r.ObjectList[3];
            mPlayTween = r.Get<UIPlayTween>(3);
            ArrowTrans = r.ObjectList[4].transform;
            Back = r.Get<UISprite>(5);
            mGrid = r.Get<UIGrid>(6);
            mScrollView = r.Get<UIScrollView>(7);
            UnUseRoot = r.ObjectList[8].transform;

            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = (obj) => { HideQuestion(); };

            TypeObj1 = r.ObjectList[10];
            TypeObj2 = r.ObjectList[11];

            r.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = (obj) => { QuestionClick(1); };
            r.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = (obj) => { QuestionClick(2); };
        }
    }

    private bool SystemHelperOpen;

    public override void Open()
    {
        base.Open();
        TypeObj1.SetActive(SystemHelperOpen);
        TypeObj2.SetActive(!SystemHelperOpen);

        HideQuestion();
    }

    public override void Close()
    {
        base.Close();

        HideQuestion();
    }

    /// <summary>
    /// Resetting curtype to 0 lets the next click on any category open the list. Colliders in the
    /// list are disabled so hidden rows take no taps.
    /// </summary>
    public void HideQuestion()
    {
        curtype = 0;
        mPlayTween.Play(false);
        var list = mGrid.GetComponentsInChildren<BoxCollider>();
        foreach (var item in list)
        {
            item.enabled = false;
        }
    }

    int curtype = 0;

    private void QuestionClick(int type)
    {
        // Clicking the category that is already open collapses the list. Any other category opens
        // the list, refills it, moves the arrow under its button and scrolls the chat to the
        // bottom.
        if (curtype != type)
        {
            RootObj.SetActive(true);
            mPlayTween.Play(true);
            curtype = type;
            RefreshItem();
            switch (curtype)
            {
                case 1:
                    ArrowTrans.localPosition = SystemHelperOpen ? new Vector3(-205, -177, 0) : new Vector3(-170, -177, 0);
                    break;
                case 2:
                    ArrowTrans.localPosition = SystemHelperOpen ? new Vector3(0, -177, 0) : new Vector3(170, -177, 0);
                    break;
                case 3:
                    ArrowTrans.localPosition = new Vector3(205, -177, 0);
                    break;
            }
            ChatWindowPanel.Instance.GoToBottom();
        }
        else
        {
            HideQuestion();
        }
    }

    public void RefreshItem()
    {
        // Copies the category's questions and moves the first one to the end, so A, B, C are shown
        // as B, C, A.
        var config = SystemHelperConfig.Get(curtype);
        var questions = new List<SystemHelperConfig.SysQuestionItem>(config.QusetionDictionary.Values);
        var first = questions[0];
        questions.RemoveAt(0);
        questions.Add(first);

        var count = questions.Count;
        var itemcount = SystemHelperItems.Count;

        // Adds only the rows still missing beyond those already held.
        for (int i = itemcount; i < count; i++)
        {
            AddOneItem(questions[i]);
        }

        int index = SystemHelperItems.Count;
        // Walks backward so that removing surplus rows does not shift the indices still to be
        // visited.
        while (index-- > 0)
        {
            var item = SystemHelperItems[index];
            if (index < questions.Count)
            {
                item.SetInfo(curtype, questions[index]);
            }
            else
            {
                RemoveOneItem(item);
            }
        }

        mGrid.Reposition();
        // The scroll position resets only when the content overflows vertically.
        if (mScrollView.shouldMoveVertically)
        {
            mScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Takes a pooled row or loads a new SystemHelperItem prefab under the grid. Its content is
    /// filled later by the SetInfo loop in RefreshItem.
    /// </summary>
    private void AddOneItem(SystemHelperConfig.SysQuestionItem info)
    {
        var o = CommonUtil.GetItemFromUnUse<SystemHelperItem>(mGrid.transform, UnUseRoot);
        if (o == null)
        {
            o = ChatUtils.LoadItem<SystemHelperItem>(mGrid.gameObject, "SystemHelperItem");
        }
        if (o != null && !SystemHelperItems.Contains(o))
        {
            SystemHelperItems.Add(o);
        }
    }

    private void RemoveOneItem(SystemHelperItem Item)
    {
        if (Item != null && SystemHelperItems.Contains(Item))
        {
            SystemHelperItems.Remove(Item);
        }
        CommonUtil.RemoveToUnUse(Item, UnUseRoot);
    }

    private void Clean()
    {
        for (int i = 0; i < SystemHelperItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(SystemHelperItems[i], UnUseRoot);
        }
        SystemHelperItems.Clear();
    }
}
