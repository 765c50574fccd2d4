/*
 * Runs the red-envelope pop-up. Show stores the envelope list in a static field and asks UICenter
 * to open the panel, and Open redraws the current page from that list. Awake turns a hidden
 * template into three RedBagItem rows, so a page holds three envelopes, and wires the page, close
 * and tips buttons. RefreshRedBagList sorts a copy of the list by State, rewrites nodes from the
 * NPC sender and binds each visible row to ClickItemButton, which opens RedBagOpenPage for that
 * row's node. The properties read and write the same static list, so Show must run before the
 * panel opens.
 */
using Config;
using ConfigObj = Config.ConfigObj;
using System;
using UnityEngine;
using System.Collections.Generic;
using chatspace;

public class RedBagMainPopUIPanel : BaseUIPopPanel
{
    /// <summary>
    /// Nodes whose FromId equals this value are rewritten by ProcessNpcInfo before display.
    /// </summary>
    private const int NpcID = 0;

    public static RedBagMainPopUIPanel instance { get; private set; }

    private static usercmd.RetRedEnvelopeList Info;

    private RedBagOpenPage mRedBagOpenPage;
    private RedBagSendPage mRedBagSendPage;
    private RedBagItem mRedBagItem;

    private List<RedBagItem> RedBagItems;

    private UIGrid mUIGrid;

    private UILabel MaxOpenLabel;
    private UILabel PageLabel;

    /// <summary>
    /// 总页数
    /// </summary>
    private int totalpage;
    /// <summary>
    /// One-based and not reset in Open, so a reopened panel starts on the page it last showed.
    /// </summary>
    private int page = 1;
    /// <summary>
    /// 是否能发红包
    /// </summary>
    public bool CanSendBag
    {
        get
        {
            return Info.CanSendEnv;
        }
        set
        {
            Info.CanSendEnv = value;
        }
    }

    /// <summary>
    /// 已领取次数
    /// </summary>
    public uint OpenNum
    {
        get { return Info.OpenNum; }
        // Clamped to 0..MaxOPenCount; for example, with 3 allowed, setting 5 stores 3.
        set { Info.OpenNum = (uint)Mathf.Clamp(value, 0, MaxOPenCount); }
    }
    /// <summary>
    /// Read from game config when the key exists, otherwise 3. A value that int.Parse cannot read
    /// throws while the component is being created.
    /// </summary>
    private int MaxOPenCount = ConfigObj.GameConfig.Get("MaxOpenRedBagCountByDay") != null ? int.Parse(ConfigObj.GameConfig.Get("MaxOpenRedBagCountByDay").Key) : 3;
    /// <summary>
    /// 是否能领取
    /// </summary>
    public bool CanOpen
    {
        get
        {
            return MaxOPenCount > Info.OpenNum;
        }
    }

    string FinishTime= ConfigObj.GameConfig.Get("RedBagFinishTime") != null ? ConfigObj.GameConfig.Get("RedBagFinishTime").Key : string.Empty;

    public static void Show(usercmd.RetRedEnvelopeList mInfo)
    {
        Info = mInfo;
        UICenter.instance.OpenPopPanel(UIPopPanelType.RedBagMainPopUIPanel);
    }

    public override void Awake()
    {
        curPanel = UIPopPanelType.RedBagMainPopUIPanel;
        base.Awake();

        instance = GetComponent<RedBagMainPopUIPanel>();

        RedBagItems = new List<RedBagItem>();

        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            mUIGrid = r.ObjectList[0].GetComponent<UIGrid>();
            mRedBagItem = r.ObjectList[1].AddComponent<RedBagItem>();
            mRedBagItem.gameObject.SetActive(false);

            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = LastButton;
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = NextButton;
            MaxOpenLabel = r.ObjectList[4].GetComponent<UILabel>();
            PageLabel = r.ObjectList[5].GetComponent<UILabel>();

            mRedBagOpenPage = r.ObjectList[6].AddComponent<RedBagOpenPage>();
            mRedBagSendPage = r.ObjectList[7].AddComponent<RedBagSendPage>();

            r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            // Objects 8 and 10 both close the panel.
            r.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = TipsButton;
            UICenter.ResetShader(gameObject);
            for (int i = 0; i < 3; i++)
            {
                var tItem = NGUITools.AddChild(mUIGrid.gameObject, mRedBagItem.gameObject).GetComponent<RedBagItem>();
                tItem.gameObject.SetActive(true);
                RedBagItems.Add(tItem);
            }
        }
    }

    public override void Open()
    {
        base.Open();
        RefreshRedBagList();
    }

    public override void Close()
    {
        mRedBagSendPage.Close();
        base.Close();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void ClosePanel()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void RefreshRedBagList()
    {
        // Rounds the envelope count over the row count up: 7 envelopes give 2 + 1 = 3 pages, 6
        // give 2, and 0 give 0, which displays as 1/0.
        if (Info.RedEnvs.Count % RedBagItems.Count == 0)
        {
            totalpage = Info.RedEnvs.Count / RedBagItems.Count;
        }
        else
        {
            totalpage = Info.RedEnvs.Count / RedBagItems.Count + 1;
        }

        RedBagItem tItem;
        // Sorting a copy keeps Info.RedEnvs in its received order. The nodes themselves are
        // shared, so ProcessNpcInfo changes the stored ones too.
        var Infos = new List<usercmd.RetRedEnvelopeList.RedEnvNode>(Info.RedEnvs);
        Infos.Sort(Compare);
        
        for (int i = 0; i < RedBagItems.Count; i++)
        {
            // Page 2 with three rows shows sorted indexes 3, 4 and 5; rows past the end are
            // hidden.
            int index = (page-1) * RedBagItems.Count + i;
            tItem = RedBagItems[i];
            if (index < Infos.Count)
            {
                ProcessNpcInfo(Infos[index]);

                tItem.gameObject.SetActive(true);
                tItem.SetInfo(Infos[index],ClickItemButton);
            }
            else
            {
                tItem.gameObject.SetActive(false);
            }
        }

        mUIGrid.Reposition();

        MaxOpenLabel.text = LanguageManager.GetLanguage(4227, Info.OpenNum, MaxOPenCount);
        PageLabel.text = page + "/" + totalpage;
    }

    private void ProcessNpcInfo(usercmd.RetRedEnvelopeList.RedEnvNode Info)
    {
        if (Info.FromId == NpcID)
        {
            Info.Icon = 5;
            Info.Account = LanguageManager.GetLanguage(101);
            Info.Text = ChatUtils.WriteAudioString(LanguageManager.GetLanguage(4259), 0, 0);
            Info.FState = 1;
        }
    }

    private int Compare(usercmd.RetRedEnvelopeList.RedEnvNode a, usercmd.RetRedEnvelopeList.RedEnvNode b)
    {
        // Orders by State ascending, so state 0 envelopes come first and state 2 last.
        return (int)(a.State - b.State);
    }

    public void ClickItemButton(GameObject go)
    {
        var tItem = go.GetComponent<RedBagItem>();
        if (tItem == null||tItem.Info==null)
        {
            return;
        }

        mRedBagOpenPage.Open(tItem.Info);
    }

    public void SendButton(GameObject go)
    {
        mRedBagOpenPage.Close();
        mRedBagSendPage.Open();
    }

    public void NextButton(GameObject go)
    {
        page++;
        // Going past the last page snaps back to it, or to 1 when there are no pages, and skips
        // the redraw.
        if (page > totalpage)
        {
        page = Math.Max(totalpage, 1);
            return;
        }

        RefreshRedBagList();
    }

    public void LastButton(GameObject go)
    {
        page--;
        // Going below page 1 snaps back to it and skips the redraw.
        if (page < 1)
        {
            page = 1;
            return;
        }

        RefreshRedBagList();
    }

    public void CloseButton(GameObject go)
    {
        ClosePanel();
    }

    public void TipsButton(GameObject go)
    {
        // FinishTime, which is empty when the config key is missing, is the argument of tips text
        // 4254.
        HowTipsItem.Show(LanguageManager.GetLanguage(4260),LanguageManager.GetLanguage(4254,FinishTime));
    }
}
