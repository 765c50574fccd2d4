/*
 * Shows a player's game statistics page, with buttons for joining or watching that player. Init
 * looks up the widgets once and attaches click handlers, while InitButton runs on every Init call.
 * Data comes in through OnSetOtherHomePage, which keeps the detail reply and then requests the
 * honor list and the social profile. The profile callback calls OnShow, which calls DoRefresh;
 * DoRefresh reads both m_info and m_snsinfo, so it needs both replies. The honor count label is
 * filled separately by OnSetOtherHonor or OnSetHonor whenever their replies arrive.
 */
using UnityEngine;
using System;
using usercmd;
using Config;
using ConfigObj = Config.ConfigObj;

public class MainGamePage
{
    public GameObject m_gameObj = null;
    OPLogicBase _OPLogicBase = null;

    //页面相关
    protected UILabel m_colorBeanName;
    protected UILabel m_xiaohonghuaValue;
    protected UILabel m_caidouValue;
    protected UILabel m_levelNameLabel;
    protected UILabel m_playerNameLabel;
    protected GameObject m_objLevel = null;
    protected UILabel m_totalTurnsName;
    protected UILabel m_totalTurnValue;
    protected UILabel m_winTurnsName;
    protected UILabel m_winTurnValue;
    protected UILabel m_totalEatenName;
    protected UILabel m_totalKillValue;
    protected UILabel m_maxWeightName;
    protected UILabel m_maxWeightValue;
    protected UILabel m_maxEatName;
    protected UILabel m_MVPValue;
    protected UISprite MvpSprite;

    protected UILabel m_TotalEatName;

    UILabel _tableNameGame = null;
    UILabel _tableNameHonoral = null;
    UILabel _tableNameRecord = null;

    UITexture m_icon = null;
    UITexture m_IconBox;
    UITexture PLevel;
    UITexture PLevelBox;
    UILabel PLevelNum;

    /// <summary>
    /// Detail reply for the shown player; set in OnSetOtherHomePage and read by DoRefresh and the
    /// click handlers.
    /// </summary>
    public RetDetailInfo m_info = null;

    /// <summary>
    /// Social profile of the shown player; set only in the GetSnsUserInfo callback and read by
    /// DoRefresh and PLevelClick.
    /// </summary>
    public SnsUserInfo m_snsinfo;

    public ulong m_playerID = 0;

    GameObject _btnGameData = null;
    GameObject _btnHonoral = null;
    GameObject _btnMatchList = null;
    GameObject m_btnJoinGame = null;
    GameObject m_btnWatchGame = null;

    UILabel m_honoralNum = null;

    public UIPlayTween m_startTween = null;
    private LevelItem _levelItem = null;

    UILabel LevelLable;
    UILabel XunZhangLable;

    public MainGamePage()
    {
    }

    /// <summary>
    /// Runs on every Init, even when the widgets already exist, so these listeners are reassigned
    /// from the current panel each time.
    /// </summary>
    void InitButton()
    {
        m_btnJoinGame = _OPLogicBase.GetGameObject("anniu2");
        m_btnWatchGame = _OPLogicBase.GetGameObject("anniu1");
        MyUIButtonListener.Get(m_btnJoinGame).onClick = OnJoinGame;
        MyUIButtonListener.Get(m_btnWatchGame).onClick = OnWatchGame;

        _btnGameData = _OPLogicBase.GetGameObject("xuanze_main");
        _btnHonoral = _OPLogicBase.GetGameObject("rongyu_main");
        _btnMatchList = _OPLogicBase.GetGameObject("jilu_main");

        MyUIButtonListener.Get(_btnGameData).onClick = OnGameData;
        MyUIButtonListener.Get(_btnHonoral).onClick = OnHonoral;
        MyUIButtonListener.Get(_btnMatchList).onClick = OnMatch;
    }

    public void OnJoinGame(GameObject go)
    {
        // Join and watch both target the page owner's ID from PersonalHomePage, not this class's
        // m_playerID.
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

    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");

        // Widget lookup and the AddComponent listener setup run only while m_gameObj is unset, so
        // repeated Init calls do not stack listener components.
        if (m_gameObj == null)
        {

            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyeyx1");
            _OPLogicBase.SetPanelRoot(m_gameObj);

            _tableNameGame = _OPLogicBase.GetUILabel("UILabel_27");
            _tableNameHonoral = _OPLogicBase.GetUILabel("UILabel_30");
            _tableNameRecord = _OPLogicBase.GetUILabel("UILabel_32");

            m_colorBeanName = _OPLogicBase.GetUILabel("UILabel_11");
            m_xiaohonghuaValue = _OPLogicBase.GetUILabel("HongHuaNum");
            m_caidouValue = _OPLogicBase.GetUILabel("CaidouNum");
            // Labels and textures get a new listener component so that they react to clicks.
            m_xiaohonghuaValue.gameObject.AddComponent<MyUIButtonListener>().onClick = go =>
            {
                EquipInfoTips.instance.ShowXiaoHonghua();
            };

            m_levelNameLabel = _OPLogicBase.GetUILabel("UILabel");
            m_playerNameLabel = _OPLogicBase.GetUILabel("Name");

            m_totalTurnsName = _OPLogicBase.GetUILabel("UILabel_12");
            m_totalTurnValue = _OPLogicBase.GetUILabel("GameTime");

            m_winTurnsName = _OPLogicBase.GetUILabel("UILabel_13");
            m_winTurnValue = _OPLogicBase.GetUILabel("WinNum");

            m_totalEatenName = _OPLogicBase.GetUILabel("UILabel_16");
            m_totalKillValue = _OPLogicBase.GetUILabel("MaxEatNum");

            m_maxEatName = _OPLogicBase.GetUILabel("UILabel_14");
            m_MVPValue = _OPLogicBase.GetUILabel("MvpNum");
            MvpSprite = _OPLogicBase.GetUISprite("MvpSprite");
            m_MVPValue.gameObject.AddComponent<MyUIButtonListener>().onClick = go =>
                {
                    HowTipsItem.Show("MVP", LanguageManager.GetLanguage(4101), false);
                };
            m_TotalEatName = _OPLogicBase.GetUILabel("TotalEatNum");

            m_maxWeightName = _OPLogicBase.GetUILabel("UILabel_15");
            m_maxWeightValue = _OPLogicBase.GetUILabel("MaxWight");
            LevelLable = _OPLogicBase.GetUILabel("LevelLable");

            m_objLevel = _OPLogicBase.GetGameObject("Level");
            _levelItem = m_objLevel.AddComponent<LevelItem>();

            m_icon = _OPLogicBase.GetUITexture("Icon");
            m_icon.gameObject.AddComponent<MyUIButtonListener>().onClick = go =>
            {
                // Only the local player's own page opens the head change panel, and DoRefresh is
                // passed as its callback.
                if (LocalDataManager.ID == m_info.Id)
                {
                    ChangeHeadProp.Show(DoRefresh);
                }
                
            };
            m_IconBox = _OPLogicBase.GetUITexture("IconBox");

            m_honoralNum = _OPLogicBase.GetUILabel("honoralnum");

            PLevel = _OPLogicBase.GetUITexture("PLevel");
            PLevelBox = _OPLogicBase.GetUITexture("LevelBox");
            PLevelNum = _OPLogicBase.GetUILabel("LabelNum");

            m_startTween = m_gameObj.GetComponent<UIPlayTween>();
            m_startTween.resetOnPlay = true;

            _OPLogicBase.GetGameObject("PLevel").AddComponent<MyUIButtonListener>().onClick = PLevelClick;
            _OPLogicBase.GetGameObject("Level").AddComponent<MyUIButtonListener>().onClick = go =>
            {
                // Guards against a click that comes before the first detail reply has arrived.
                if (m_info != null)
                {
                    DuanWeiTips.Show((int)m_info.Level, (int)m_info.Scores);
                }
            };

            XunZhangLable = _OPLogicBase.GetUILabel("XunZhangNum");
            XunZhangLable.gameObject.AddComponent<MyUIButtonListener>().onClick = go =>
            {
                EquipInfoTips.instance.ShowChuanQi();
            };
        }

        InitButton();
        
    }

    public void DoRefresh()
    {
        if (m_gameObj == null)
        {
            return;
        }
        // Both buttons are hidden first and shown again only when the page belongs to another
        // player.
        m_btnJoinGame.SetActive(false);
        m_btnWatchGame.SetActive(false);
        // Unlike OnShow, which calls Play(false) only when the panel was hidden, this calls
        // Play(true) on every refresh.
        m_startTween.Play(true);

        if (LocalDataManager.ID != PersonalHomePage.m_playerID)
        {
            m_btnJoinGame.SetActive(true);
            m_btnWatchGame.SetActive(true);
        }
        m_caidouValue.text = m_info.Money.ToString();
        m_xiaohonghuaValue.text = m_info.Flowers.ToString();

        m_totalKillValue.text = m_info.KillNum.ToString();
        m_maxWeightValue.text = QQMath.GetWight((float)m_info.MaxWeight);
        m_totalTurnValue.text = m_info.PlayNum.ToString();

        m_MVPValue.text = m_info.MvpNum.ToString();

        // A zero MVP count hides the sprite by scaling it to zero.
        MvpSprite.transform.localScale = m_info.MvpNum == 0 ? Vector3.zero : Vector3.one;
        // The label is placed relative to the sprite: 23 units right when there is an MVP count
        // and 23 units left otherwise. The move is queued through Loom.QueueOnMainThread, with 0.1
        // as its second argument.
        Loom.QueueOnMainThread(() =>
            {
                m_MVPValue.transform.localPosition = MvpSprite.transform.localPosition + (m_info.MvpNum > 0 ? Vector3.right * 23 : -Vector3.right * 23);
            }, 0.1f);
        m_winTurnValue.text = m_info.FirstNum.ToString();
        m_TotalEatName.text = m_info.EatNum.ToString();
        RetDetailInfo personalInfo = m_info;
        // The icon source falls back in order: NewIcon, then PassIcon, then the numeric Icon as
        // text.
        string defaultIcon = personalInfo.NewIcon;
        if (String.IsNullOrEmpty(defaultIcon))
        {
            defaultIcon = personalInfo.PassIcon;
        }
        if (String.IsNullOrEmpty(defaultIcon))
        {
            defaultIcon = personalInfo.Icon.ToString();
        }
        _OPLogicBase.OnChangeUITexture(defaultIcon, m_icon);
        m_IconBox.mainTexture = ResManager.GetResouse<Texture2D>(ConfigObj.HonorConfig.GetCircleIconByID((int)m_info.IconBox), null);


        _levelItem.SetInfo((int)m_info.Level, (int)m_info.Scores);
        // The level item is centred using the label's width, and the label is then placed 50 units
        // left of it and 1 unit below.
        _levelItem.SetCenter(LevelLable.width);
        LevelLable.transform.localPosition = _levelItem.newLevelItem.transform.localPosition - Vector3.right * 50 - Vector3.up;

        XunZhangLable.text = m_info.Medals.ToString();

        PLevelNum.text = m_snsinfo.Level.ToString();
        PLevel.mainTexture = ResManager.GetResouse<Texture2D>("Level" + m_snsinfo.Level, null);
        // The level box changes every ten levels: levels 1–10 use box 1 and 11–20 use box 2, while
        // level 25 gives (24 / 10) + 1 = 3.
        PLevelBox.mainTexture = ResManager.GetResouse<Texture2D>("LevelBox" + ((m_snsinfo.Level - 1) / 10 + 1), null);
    }

    public void OnShow()
    {
        if (m_gameObj == null)
        {
            return;
        }

        PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.GameDataMain);

        // The tween plays only when the panel is first made visible.
        bool bActive = m_gameObj.activeSelf;

        m_gameObj.SetActive(true);

        if (!bActive)
        {
            m_startTween.Play(false);
        }

        // Runs after activation and needs both m_info and m_snsinfo to be set.
        DoRefresh();
        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.GameDataMain;
    }

    public void OnClose()
    {
        if (m_gameObj == null)
        {
            return;
        }

        m_gameObj.SetActive(false);
    }

    public void OnSetOtherHomePage(RetDetailInfo msg, RetErrorMsg err)
    {
        if (m_gameObj == null)
        {
            return;
        }

        if (err != null || msg == null)
        {
            return;
        }

        // Replies for a player other than the one now on PersonalHomePage are dropped, so a late
        // reply cannot overwrite the page.
        if (msg.Id != PersonalHomePage.m_playerID)
        {
            return;
        }

        // The reply is cached as self or other data depending on whether it belongs to the local
        // player.
        if (msg.Id != LocalDataManager.ID)
        {
            UINetData.Instance.OtherPlayerDetailInfo = msg;
            m_info = UINetData.Instance.OtherPlayerDetailInfo;
        }
        else
        {
            UINetData.Instance.SelfPlayerDetailInfo = msg;
            m_info = UINetData.Instance.SelfPlayerDetailInfo;
        }

        // Both requests use the stored ID. Only the profile reply triggers OnShow, so the page
        // appears even if the honor reply fails.
        NetworkUpdater.instance.RetHonorList(OnSetOtherHonor, m_info.Id);
        NetworkUpdater.instance.GetSnsUserInfo((msg1, err1) =>
            {
                // A failed profile request leaves the page unshown.
                if (msg1 != null && err1 == null)
                {
                    m_snsinfo = msg1;
                    OnShow();
                }
            }, m_info.Id);
    }

    public void OnSetOtherHonor(RetHonorList msg, RetErrorMsg err)
    {
        if (m_gameObj == null)
        {
            return;
        }

        if (err != null || msg == null)
        {
            return;
        }
        // Honors are reversed in place before caching, so the cached list is in the opposite order
        // from the reply.
        msg.Honors.Reverse();
        UINetData.Instance.OtherHonor = msg;

        // Null and empty lists both show the bare title; otherwise the count is appended, e.g.
        // title(4).
        if (UINetData.Instance.OtherHonor.Honors == null)
        {
            m_honoralNum.text = LanguageManager.GetLanguage("1634");
        }
        else if (UINetData.Instance.OtherHonor.Honors.Count == 0)
        {
            m_honoralNum.text = LanguageManager.GetLanguage("1634");
        }
        else
        {
            m_honoralNum.text = LanguageManager.GetLanguage("1634") + "(" + UINetData.Instance.OtherHonor.Honors.Count.ToString() + ")";
        }
    }


    /// <summary>
    /// Works like OnSetOtherHonor but caches into UINetData.Honor and always appends the count,
    /// including (0).
    /// </summary>
    public void OnSetHonor(RetHonorList msg, RetErrorMsg err)
    {
        if (m_gameObj == null)
        {
            return;
        }

        if (err != null || msg == null)
        {
            return;
        }
        msg.Honors.Reverse();
        UINetData.Instance.Honor = msg;
        m_honoralNum.text = LanguageManager.GetLanguage("1634") + "(" + UINetData.Instance.Honor.Honors.Count.ToString() + ")";
    }

    /// <summary>
    /// Needs m_snsinfo from the profile reply.
    /// </summary>
    public void PLevelClick(GameObject go)
    {
        PlayerLevelStoryUIPanel.Show((int)m_snsinfo.Level, (int)m_snsinfo.SoundId, m_snsinfo);
    }

}
