/*
 * Drives the honor page of the personal home page. Init finds the page root and its widgets and
 * wires the tab and join/watch buttons. Rows are created lazily, one per honor, from a prototype
 * row, and the list never shrinks. DoRefresh reads UINetData.Instance.OtherHonor, shows one row
 * per entry with season, rank, level or medal, and then lets a UIGrid lay the rows out inside a
 * scroll view. OnSetOtherHonor reverses and stores a received list, then calls OnShow, which
 * closes the sibling pages before refreshing.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

//荣誉页面
public class HonoralHomePage
{
    public usercmd.RetDetailInfo m_info;
    OPLogicBase _OPLogicBase;
    public ulong m_playerID;

    usercmd.RetHonorList.HonorUser[] m_rawHonorsInfo;

    public GameObject m_gameObj;

    GameObject _objProp;

    GameObject _btnGameData;
    GameObject _btnHonoral;
    GameObject _btnMatchList;

    /// <summary>
    /// Number of rows built so far; it equals m_lstHonoralItem.Count and never decreases.
    /// </summary>
    int cur_Count = 0;

    public List<HonoralHomePageItem> m_lstHonoralItem = new List<HonoralHomePageItem>();

    private GameObject m_btnJoinGame;
    private GameObject m_btnWatchGame;

    private UILabel m_textnull;

    public UIPlayTween m_startTween;

    private void InitButton()
    {
        _btnGameData = _OPLogicBase.GetGameObject("xuanze_honoral");
        _btnHonoral = _OPLogicBase.GetGameObject("rongyu_honoral");
        _btnMatchList = _OPLogicBase.GetGameObject("jilu_honoral");

        m_btnJoinGame = _OPLogicBase.GetGameObject("anniu2");
        m_btnWatchGame = _OPLogicBase.GetGameObject("anniu1");

        MyUIButtonListener.Get(m_btnJoinGame).onClick = OnJoinGame;
        MyUIButtonListener.Get(m_btnWatchGame).onClick = OnWatchGame;

        MyUIButtonListener.Get(_btnGameData).onClick = OnGameData;
        MyUIButtonListener.Get(_btnHonoral).onClick = OnHonoral;
        MyUIButtonListener.Get(_btnMatchList).onClick = OnMatch;
    }

    public void OnJoinGame(GameObject go)
    {
        NetworkUpdater.instance.LoginWithFriend(PersonalHomePage.m_playerID);
    }

    public void OnWatchGame(GameObject go)
    {
        NetworkUpdater.instance.LoginWatchFriend(PersonalHomePage.m_playerID);
    }

    public void OnGameData(GameObject go)
    {
        PersonalHomePage.Instance.GotoMainHomePage();
    }

    public void OnHonoral(GameObject go)
    {
        PersonalHomePage.Instance.GotoHonoralPage();
    }

    public void OnMatch(GameObject go)
    {
        PersonalHomePage.Instance.GotoHomeGamePage();
    }


    UILabel m_honoralNum;

    public bool m_isSelf = true;

    UIScrollView ScrollView;

    /// <summary>
    /// The root is looked up only once, but the labels, scroll view, buttons and tween are bound
    /// again on every call.
    /// </summary>
    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyeyx2");
            _OPLogicBase.SetPanelRoot(m_gameObj);
        }

        m_info = UINetData.Instance.SelfPlayerDetailInfo;
        m_honoralNum = _OPLogicBase.GetUILabel("honoralnum_1");
        m_textnull = _OPLogicBase.GetUILabel("textnull");
        ScrollView = _OPLogicBase.GetGameObject("Scroll View").GetComponent<UIScrollView>();
        InitButton();

        m_startTween = m_gameObj.GetComponent<UIPlayTween>();
        m_startTween.resetOnPlay = true;
    }

    /// <summary>
    /// Adds only the missing rows. For example, with cur_Count 2 and count 5 it builds rows 2, 3
    /// and 4. Clones get a zero offset because the parent UIGrid positions them during DoRefresh.
    /// </summary>
    void InitHornorCount(int count)
    {
        if (cur_Count < count)
        {
            for (int i = cur_Count; i < count; ++i)
            {
                HonoralHomePageItem item = new HonoralHomePageItem(_OPLogicBase);
                if (i == 0)
                {
                }
                else
                {
                    item.OnClone(0, 0, i);
                }
                item.Init();
                m_lstHonoralItem.Add(item);
            }
            cur_Count = count;
        }
    }

    public void OnShow()
    {
        if (m_gameObj == null)
            return;
        PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.GameHonoral);
        DoRefresh();
        bool b_active = m_gameObj.activeSelf;
        m_gameObj.SetActive(true);
        if (!b_active)
        {
            m_startTween.Play(true);
        }
        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.GameHonoral;
    }

    public void OnClose()
    {
        if (m_gameObj == null)
            return;
        m_gameObj.SetActive(false);
    }

    /// <summary>
    /// Shows join/watch only for another player's page. It returns early, with the previous rows
    /// left untouched, when OtherHonor is null.
    /// </summary>
    public void DoRefresh()
    {
        if (m_gameObj == null)
            return;

        m_btnJoinGame.SetActive(false);
        m_btnWatchGame.SetActive(false);

        if (LocalDataManager.ID != PersonalHomePage.m_playerID)
        {
            m_btnJoinGame.SetActive(true);
            m_btnWatchGame.SetActive(true);
        }

        PersonalHomePage.Instance.OnCheckSelfID();

        m_isSelf = PersonalHomePage.Instance.m_isSelf;

        usercmd.RetHonorList honorInfo = UINetData.Instance.OtherHonor;
        if (honorInfo == null)
        {
            return;
        }
        InitHornorCount(honorInfo.Honors.Count);
        
        // All built rows are hidden first; only the first Honors.Count rows are shown again below,
        // so rows left over from a longer list stay hidden.
        for (int j = 0; j < cur_Count; j++)
        {
            HonoralHomePageItem item1 = m_lstHonoralItem[j];
            item1.m_obj.SetActive(false);
        }
        bool check = false;
        m_textnull.gameObject.SetActive(false);
        m_rawHonorsInfo = honorInfo.Honors.ToArray();
        if (m_rawHonorsInfo == null)
        {
            m_honoralNum.text = string.Empty;
            check = true;
        }
        else if (m_rawHonorsInfo.Length == 0)
        {
            m_honoralNum.text = string.Empty;
        }
        else
        {
            m_honoralNum.text = "(" + m_rawHonorsInfo.Length.ToString() + ")";
        }

        if (m_rawHonorsInfo.Length == 0)
        {
            check = true;
        }

        // Message "1640" is shown in place of rows when the list is empty.
        if (check)
        {
            m_textnull.gameObject.SetActive(true);
            m_textnull.text = LanguageManager.GetLanguage("1640");
        }

        for (int i = 0; i < m_rawHonorsInfo.Length; i++)
        {
            usercmd.RetHonorList.HonorUser honorinfo = m_rawHonorsInfo[i];
            HonoralHomePageItem item = m_lstHonoralItem[i];
            item.m_obj.SetActive(true);
            item.m_season.text = string.Format(LanguageManager.GetLanguage("1635"), honorinfo.Season);
            // Ranks from 1 to 100 are shown as text "118" followed by the number; any other rank
            // shows text "1681".
            if (honorinfo.Rank > 0 && honorinfo.Rank <= 100)
            {
                item.m_rank2.text = LanguageManager.GetLanguage("118") + honorinfo.Rank.ToString();
            }
            else
            {
                item.m_rank2.text = LanguageManager.GetLanguage("1681");
            }
            item.m_rank.text = LanguageManager.GetLanguage(
                Config.ConfigObj.LevelConfig.GetNameByID((int)honorinfo.Level, (int)honorinfo.Scores));
            // A medal entry shows the medal sprite from HonorConfig. Otherwise the icon is
            // disabled, and the level widget is placed under the icon's parent.
            if (honorinfo.Medal > 0)
            {
                item.OnShowLevel(honorinfo, null);
                item.m_icon.enabled = true;
                item.m_icon.spriteName = Config.ConfigObj.HonorConfig.GetHonorIconByID((int)honorinfo.Medal);
            }
            else
            {
                item.OnShowLevel(honorinfo, item.m_icon.transform.parent);
                item.m_icon.enabled = false;
            }
        }

        if (m_lstHonoralItem.Count > 0)
        {
            UIGrid grid = m_lstHonoralItem[0].m_obj.transform.parent.GetComponent<UIGrid>();
            // More than three entries pin the content to the left edge of the scroll view; fewer
            // are centered.
            if (m_rawHonorsInfo.Length > 3)
            {
                ScrollView.contentPivot = UIWidget.Pivot.Left;
            }else
            {
                ScrollView.contentPivot = UIWidget.Pivot.Center;
            }
            // hideInactive keeps hidden rows out of the layout, and repositionNow asks the grid to
            // lay the visible rows out again.
            grid.hideInactive = true;
            grid.repositionNow = true;
            // ResetPosition is deferred through two nested queued actions instead of being called
            // now, while the grid reposition is still only requested.
            Loom.QueueOnOneAction(() =>
            {
                Loom.QueueOnOneAction(ScrollView.ResetPosition);
            });
        }
    }

    /// <summary>
    /// The reply is ignored if the page was never initialized or the reply has an error. The Honors
    /// list is reversed in place before it is stored.
    /// </summary>
    public void OnSetOtherHonor(usercmd.RetHonorList msg, usercmd.RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;

        if (err != null || msg == null)
        {
            return;
        }
        //由于组队，荣誉反向一下
        msg.Honors.Reverse();
        UINetData.Instance.OtherHonor = msg;
        OnShow();
    }
}
