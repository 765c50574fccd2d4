/*
 * Drives a paged list of players tied to the home page owner, built from pooled UI items. Init
 * looks up widgets under a shared panel root and creates ten list slots and six head slots once.
 * Data arrives in two steps: OnSetLoverList stores the list reply and then requests the owner's
 * detail info. OnGetHostPlayerInfo then stores that reply and calls OnShow, which calls DoRefresh
 * to fill the slots. DoRefresh reads both replies, so on this path it runs only after both have
 * arrived; the arrow handlers move m_nCurPage and ask PersonalHomePage to reload the list.
 */
using System.Collections.Generic;
using usercmd;
using Config;
using UnityEngine;

public class LoverHomepage
{
    /// <summary>
    /// Number of list slots per page; it is also the divisor for the page count in DoRefresh.
    /// </summary>
    private const int max_pageNum = 10;

    public GameObject m_gameObj = null;

    public GameObject m_objLeft = null;
    public GameObject m_objRight = null;

    public UILabel m_totalLoveNum = null;
    UILabel m_loverpagenum = null;

    public int m_nPushPage = 10;
    /// <summary>
    /// One-based page index, kept between 1 and max_page_count by the arrow handlers and reset to 1
    /// in OnClose.
    /// </summary>
    public int m_nCurPage = 1;
    public int m_nShowPageNum = 1;
    /// <summary>
    /// Set by DoRefresh; until the first refresh it is 0, so OnClickRight cannot advance the page.
    /// </summary>
    public int max_page_count = 0;

    List<LoverHomePageItem> m_lstLoverHomePageItem = new List<LoverHomePageItem>();
    List<FansHeadItem> m_lstFansHeadItem = new List<FansHeadItem>();

    OPLogicBase _OPLogicBase = null;
    RetLoveList _loveList = null;

    GameObject m_btnloveback = null;
    UILabel m_textLabel = null;

    RetDetailInfo m_DetailInfo = null;
    public UIPlayTween m_startTween = null;

    UISprite m_loveIcon = null;
    UILabel LikeTitle = null;

    public LoverHomepage()
    {
    }

    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        
        // Widgets and slots are created only on the first Init; later calls only rebuild
        // _OPLogicBase.
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyesy2");
            _OPLogicBase.SetPanelRoot(m_gameObj);

            m_objLeft = _OPLogicBase.GetGameObject("fy_1");
            m_objRight = _OPLogicBase.GetGameObject("fy_2");

            m_totalLoveNum = _OPLogicBase.GetUILabel("UILabel_26");
            m_loverpagenum = _OPLogicBase.GetUILabel("loverpagenum");

            m_btnloveback = _OPLogicBase.GetGameObject("btnloverback");
            m_textLabel = _OPLogicBase.GetUILabel("wuerenLabel_1");

            m_startTween = m_gameObj.GetComponent<UIPlayTween>();
            // resetOnPlay makes each Play start the tween again from its beginning.
            m_startTween.resetOnPlay = true;
            m_loveIcon = _OPLogicBase.GetUISprite("taoxin_1");
            LikeTitle = _OPLogicBase.GetUILabel("liketitle");

            MyUIButtonListener.Get(m_btnloveback).onClick = OnClickBackMainPage;
            MyUIButtonListener.Get(m_objLeft).onClick = OnClickLeft;
            MyUIButtonListener.Get(m_objRight).onClick = OnClickRight;
            
            for (int i = 0; i < max_pageNum; ++i)
            {
                LoverHomePageItem item = new LoverHomePageItem(_OPLogicBase);

                // Slot 0 keeps the original item and only slots 1–9 are cloned. Indices 1–4 pass 0
                // and their own index, while indices 5–9 pass -183, 1 and a position restarting at
                // 0 (index 7 gives pos 2). This splits the ten slots into two groups of five.
                if (i == 0)
                {
                }
                else if ( i > 4)
                {
                    int pos = i - 5;
                    item.OnClone(170, -183, (float)pos, 1, i);
                }
                else
                {
                    item.OnClone(170, 0, i, 0, i);
                }
                item.Init();
                m_lstLoverHomePageItem.Add(item);
            }

            for (int i = 0; i < 6; ++i)
            {
                FansHeadItem item = new FansHeadItem(_OPLogicBase);
                // Head slot 0 is likewise not cloned; slots 1–5 are cloned with their index.
                if (i != 0)
                {
                    item.OnClone(-100, 0, i);
                }
                item.Init();
                m_lstFansHeadItem.Add(item);
            }
        }

    }

    public void OnClickLeft(GameObject go)
    {
        // The page stops at 1, but the list reload is requested even when the page did not move.
        if (m_nCurPage > 1)
        {
            m_nCurPage--;
        }

        PersonalHomePage.Instance.GotoLoverlistPage();
    }

    public void OnClickRight(GameObject go)
    {
        // Unlike the left arrow, the reload is requested only when the page actually advances.
        if (m_nCurPage < max_page_count)
        {
            m_nCurPage++;

            PersonalHomePage.Instance.GotoLoverlistPage();
        }
    }

    public void OnClickBackMainPage(GameObject go)
    {
        PersonalHomePage.Instance.GotoHostLovePage(PersonalHomePage.m_playerID);
    }

    public void OnShow()
    {

        if (m_gameObj == null)
        {
            return;
        }

        // Other home page views are closed before this one is shown.
        PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.HostLoveList);

        DoRefresh();

        bool bActive = m_gameObj.activeSelf;

        m_gameObj.SetActive(true);

        // The opening tween plays only when the panel goes from hidden to shown, not when an
        // already visible panel is refreshed.
        if (!bActive)
        {
            m_startTween.Play(true);
        }

        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.HostLoveList;
        NetworkUpdater.OnCleanPush(1);
    }



    public void OnClose()
    {

        if (m_gameObj == null)
        {
            return;
        }
        // The fixed count of six matches the head slots created in Init.
        for (int i = 0; i < 6; ++i)
        {
            FansHeadItem item = m_lstFansHeadItem[i];
            item.m_obj.SetActive(false);
        }

        if (m_gameObj != null)
        {
            m_gameObj.SetActive(false);
        }
        // Reopening the list therefore starts from the first page.
        m_nCurPage = 1;
    }

    public void DoRefresh()
    {
        if (m_gameObj == null)
        {
            return;
        }


        m_nShowPageNum = (int)UINetData.Instance.LoveList.RowCount;
        max_page_count = 20;
        int rowCount = (int)UINetData.Instance.LoveList.RowCount;
        // An empty list shows placeholder text chosen by whether the owner is the local player;
        // m_DetailInfo must already be set at this point.
        if (rowCount == 0)
        {
            string label = string.Empty;
            if (m_DetailInfo.Id == LocalDataManager.ID)
            {
                label = LanguageManager.GetLanguage("1813");
            }
            else
            {
                label = LanguageManager.GetLanguage("1814");
            }
            m_textLabel.text = label;
        }
        else
        {
            m_textLabel.text = string.Empty;
        }

        // Ceiling division: 23 rows give 2 + 1 = 3 pages, 20 rows give 2, and 0 rows give 0, which
        // is raised to 1 below.
        if (rowCount % max_pageNum != 0)
        {
            max_page_count = rowCount / max_pageNum + 1;
        }
        else
        {
            max_page_count = rowCount / max_pageNum;
        }
        if (max_page_count == 0)
        {
            max_page_count = 1;
        }
        // The current page number shown comes from the reply's PageNum, not from m_nCurPage.
        m_loverpagenum.text = UINetData.Instance.LoveList.PageNum.ToString() + "/" + max_page_count.ToString();

        // Every slot is hidden first so that slots beyond this page's entries stay hidden.
        for (int i = 0; i < max_pageNum; ++i)
        {
            m_lstLoverHomePageItem[i].m_obj.SetActive(false);
        }

        bool bShowLove = false;
        // Entry i fills slot i, so a reply page must hold at most max_pageNum users.
        for (int i = 0; i < UINetData.Instance.LoveList.Data.Count; i++)
        {
            RetLoveList.LoveUser loveUser = UINetData.Instance.LoveList.Data[i];

            LoverHomePageItem lover = m_lstLoverHomePageItem[i];
            lover.m_obj.SetActive(true);

            string iconName = _OPLogicBase.GetIconName(loveUser);
            _OPLogicBase.OnChangeUITexture(iconName, lover.m_playerPic);
            lover.m_playerName.text = loveUser.Account;

            // A user with a positive WLoveNum shows both counts, e.g. "(3/120)", and turns on the
            // title label; otherwise only LoveNum is shown.
            if (loveUser.WLoveNum > 0)
            {
                bShowLove = true;
                lover.m_loveNum.text = string.Format("({0}/{1})", LogicInterface.Instance.GetNumberOver10k((int)loveUser.WLoveNum), LogicInterface.Instance.GetNumberOver10k((int)loveUser.LoveNum));
            }
            else
            {
                lover.m_loveNum.text = LogicInterface.Instance.GetNumberOver10k((int)loveUser.LoveNum).ToString();
            }

            lover.m_playerID = loveUser.Id;
            if (loveUser.State == 0)
            {
                lover.OffLine();
            }
            else
            {
                lover.OnLine();
            }
        }

        LikeTitle.gameObject.SetActive(bShowLove);

        // The icon sprite is chosen by whether the owner's LoveUseNum is at least 1.
        if (m_DetailInfo.LoveUseNum >= 1)
        {
            m_loveIcon.spriteName = "xihuan_1";
        }
        else
        {
            m_loveIcon.spriteName = "xihuan_2";
        }

    }

    public void OnSetLoverList(usercmd.RetLoveList msg, usercmd.RetErrorMsg err)
    {
        if (m_gameObj == null)
        {
            return;
        }

        // A failed or empty reply leaves the previous list and the view unchanged.
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.LoveList = msg;
        _loveList = UINetData.Instance.LoveList;

        // The view is drawn only after this second request returns, in OnGetHostPlayerInfo.
        NetworkUpdater.instance.HttpReqDetailInfo(OnGetHostPlayerInfo,PersonalHomePage.m_playerID);
    }

    public void OnGetHostPlayerInfo(RetDetailInfo msg, RetErrorMsg err)
    {

        if (m_gameObj == null)
        {
            return;
        }

        if (err != null || msg == null)
        {
            return;
        }

        m_DetailInfo = msg;

        if (m_DetailInfo.LoveNum > 0)
        {
            m_totalLoveNum.text = LogicInterface.Instance.GetNumberOver10k((int)m_DetailInfo.LoveNum);
        }
        else
        {
            m_totalLoveNum.text = "0";
        }

        // All head slots are hidden before the view is shown.
        for (int i = 0; i < m_lstFansHeadItem.Count; ++i)
        {
            m_lstFansHeadItem[i].m_obj.SetActive(false);
        }
        OnShow();
    }
}
