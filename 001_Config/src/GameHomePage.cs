/*
 * Drives the match-record page of the personal home page: it fills up to ten row widgets from the
 * shared match list and sets a bracketed honor count. Init must run first, because it finds the
 * page root, builds the ten rows from one template row and wires the tab and join/watch buttons.
 * OnShow asks PersonalHomePage to close the other pages, refreshes, and then makes this page
 * visible. The rows are filled in DoRefresh, which reads UINetData for both match and honor data.
 * OnSetMatchList stores a newly received match list into UINetData and then re-shows the page.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

//战绩页面
public class GameHomePage
{

    /// <summary>
    /// Fixed row count: Init builds exactly this many rows, and DoRefresh indexes them without
    /// checking bounds.
    /// </summary>
    private const int Max_RaceRecord = 10;
    public GameObject m_gameObj;
    OPLogicBase _OPLogicBase;
    GameObject _btnGameData;
    GameObject _btnHonoral;
    GameObject _btnMatchList;

    public List<MatchHomePageItem> m_lstMatchHomePageItem = new List<MatchHomePageItem>();

    private GameObject m_btnJoinGame;
    private GameObject m_btnWatchGame;

    private UILabel m_honoralNum;

    public UIPlayTween m_startTween;
    /// <summary>
    /// Join/watch act on the player whose page is open, PersonalHomePage.m_playerID; the three tab
    /// buttons ask PersonalHomePage to switch pages.
    /// </summary>
    private void InitButton()
    {
        _btnGameData = _OPLogicBase.GetGameObject("xuanze_game");
        _btnHonoral = _OPLogicBase.GetGameObject("rongyu_game");
        _btnMatchList = _OPLogicBase.GetGameObject("jilu_game");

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

    /// <summary>
    /// A new OPLogicBase is built on each call, but widgets and rows are built only while m_gameObj
    /// is null, so repeated calls never duplicate rows.
    /// </summary>
    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyeyx3");
            _OPLogicBase.SetPanelRoot(m_gameObj);
            m_honoralNum = _OPLogicBase.GetUILabel("honoralnum");

            // Row 0 uses the template object itself and each later row is a clone of it, shifted
            // down by 71.875 per index; for example, row 3 sits at the template position plus (0,
            // -215.625).
            for (int i = 0; i < Max_RaceRecord; ++i)
            {
                MatchHomePageItem item = new MatchHomePageItem(_OPLogicBase);
                if (i == 0)
                {
                }
                else
                {
                    item.OnClone(0,-71.875f,i);
                }
                // Init runs after OnClone so that the row's labels are looked up under the clone
                // rather than under the template.
                item.Init();
                m_lstMatchHomePageItem.Add(item);
            }
          

            InitButton();
            m_startTween = m_gameObj.GetComponent<UIPlayTween>();
            m_startTween.resetOnPlay = true;
        }

    }

    /// <summary>
    /// Does nothing until Init has found the page root.
    /// </summary>
    public void OnShow()
    {
        if (m_gameObj == null)
            return;
        PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.GameMatchRecord);
        DoRefresh();
        bool b_active = m_gameObj.activeSelf;
        m_gameObj.SetActive(true);
        // The intro tween plays only when the page goes from hidden to shown, so a refresh of a
        // page already on screen does not restart the animation.
        if (!b_active)
        {
            m_startTween.Play(true);
        }
        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.GameMatchRecord;
    }

    public void OnClose()
    {
        if (m_gameObj == null)
            return;
        m_gameObj.SetActive(false);
		GamePlayerInfoPanel.Hide();
    }


    /// <summary>
    /// 根据时间比较大小
    /// </summary>
    private int Compare(usercmd.RetMatchList.MatchData one, usercmd.RetMatchList.MatchData two)
    {
        return two.Time.CompareTo(one.Time);
    }


    public void DoRefresh()
    {
        if (m_gameObj == null)
            return;

        m_btnJoinGame.SetActive(false);
        m_btnWatchGame.SetActive(false);

        // The join and watch buttons are shown only when the page belongs to a player other than
        // the local one.
        if (LocalDataManager.ID != PersonalHomePage.m_playerID)
        {
            m_btnJoinGame.SetActive(true);
            m_btnWatchGame.SetActive(true);
        }

        // OnCheckSelfID has to run before m_isSelf is read on the next line, so that the honor
        // count comes from the right list.
        PersonalHomePage.Instance.OnCheckSelfID();

        usercmd.RetHonorList honorInfo = PersonalHomePage.Instance.m_isSelf ?
                                 UINetData.Instance.Honor : UINetData.Instance.OtherHonor;

        if (honorInfo == null)
        {
            m_honoralNum.text = string.Empty;
        }
        else
        {
            if (honorInfo.Honors.Count > 0)
            {
                // A list with 4 honors shows "(4)"; an empty or missing list shows nothing.
                m_honoralNum.text = "(" + honorInfo.Honors.Count.ToString() + ")";
            }
            else
            {
                m_honoralNum.text = string.Empty;
            }

        }

        //战绩
        if (UINetData.Instance.MatchList != null && UINetData.Instance.MatchList.Datas != null)
        {
            int MaxNum = System.Math.Min(Max_RaceRecord, UINetData.Instance.MatchList.Datas.Count);

            List<usercmd.RetMatchList.MatchData> datas = UINetData.Instance.MatchList.Datas;

            // This sorts the shared list in UINetData in place, so other readers of MatchList also
            // see it newest-first.
            datas.Sort(Compare);


            // Every row is hidden first so that rows beyond the current data count stay hidden
            // after a shorter list arrives.
            for (int i = 0; i < Max_RaceRecord; ++i)
            {
                MatchHomePageItem item = m_lstMatchHomePageItem[i];
                item.m_obj.SetActive(false);
            }

            for (int i = 0; i < datas.Count; ++i)
            {
                if (i < Max_RaceRecord)
                {
                    usercmd.RetMatchList.MatchData data = datas[i];
                    MatchHomePageItem item = m_lstMatchHomePageItem[i];
                    item.m_obj.SetActive(true);
                    item.SetData(data);
                    item.m_playeName.text = data.NickName.ToString();
                    item.m_colorBean.text = data.Money.ToString();
                    item.m_dateTime.text = QQMath.FormatUnixTime(data.Time.ToString());
                    item.m_eatNum.text = data.EatNum.ToString();
                    item.m_lifeTime.text = QQMath.GetTime(data.LiveTime);
                    item.m_weight.text = QQMath.GetWight(data.Weight);
                    item.m_rank.text = data.Rank.ToString();
                    var icon = data.PassIcon;
                    // A non-empty PassIcon string takes priority; otherwise the numeric Icon id is
                    // used as the texture key.
                    if (string.IsNullOrEmpty(icon))
                    {
						icon = data.Icon.ToString();
                    }
                    _OPLogicBase.OnChangeUITexture(icon, item.m_playerPic);

                    // Times above 1000000000 are formatted with FormatUnixTime and smaller values
                    // with GetOldTime; this value overwrites the date text set a few lines above.
                    if (data.Time > 1000000000)
                    {
                        item.m_dateTime.text = QQMath.FormatUnixTime(data.Time.ToString());
                    }
                    else
                    {
                        item.m_dateTime.text = QQMath.GetOldTime(data.Time);
                    }

					// A zero Money value shows "--" and hides the bean sprite.
					item.m_colorBean.text = data.Money==0?"--":data.Money.ToString();
                    item.m_douObj.SetActive(data.Money == 0 ? false : true);
                }
            }
        }
    }

    void OnClearList()
    {
        for (int i = 1; i < m_lstMatchHomePageItem.Count; i++)
        {
            Object.Destroy(m_lstMatchHomePageItem[i].m_obj);
        }
        m_lstMatchHomePageItem.Clear();
    }


    //设置玩家的战绩页
    public void OnSetMatchList(usercmd.RetMatchList msg, usercmd.RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        if (m_gameObj == null)
            return;
        UINetData.Instance.MatchList = msg;
        OnShow();
    }

}
