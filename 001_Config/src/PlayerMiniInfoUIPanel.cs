/*
 * Shows a small profile popup for another player, with follow, love, private chat, voice playback
 * and team entry points. Show first requests the player's detail info and then the follow relation
 * between the local player and that player. Only when both requests succeed does it build the
 * single instance through Init, store the info and callbacks, and call Open. Awake binds every
 * widget by name through OPLogicBase and wires the click handlers; Open calls DoRefresh, which
 * redraws the whole popup from m_otherInfo. Action handlers send requests whose callbacks update
 * m_otherInfo or the follow icon and then refresh again. Close stops audio and destroys the popup
 * object.
 */
using System;
using System.Timers;
using UnityEngine;
using usercmd;

public class PlayerMiniInfoUIPanel : BasePanel
{
    /// <summary>
    /// Popup created by Init. Show reuses it while it exists; after Close destroys the object,
    /// Unity's null comparison lets Init build a new one.
    /// </summary>
    private static PlayerMiniInfoUIPanel instance;
    private System.Action OnAddFollow;//关注回调
    private System.Action OnAddLove;//喜欢上线回调

    /// <summary>
    /// Panel root. Awake sets it to this GameObject when it is unassigned, and most handlers return
    /// early while it is null.
    /// </summary>
    public GameObject m_gameObj;

    /// <summary>
    /// Base local position of the level item. Awake replaces this default with the item's position
    /// in the prefab, and DoRefresh shifts left from it on every refresh.
    /// </summary>
    Vector3 LevelPos = new Vector3(0, 270, 0);

    OPLogicBase _OPLogicBase;

    /// <summary>
    /// Data behind every displayed value. DoRefresh reads only this object, so callers assign it
    /// first and then refresh.
    /// </summary>
    public RetDetailInfo m_otherInfo; //更新玩家信息索引

    private GameObject m_btnSound;//我的声音
    private UILabel m_soundPlayNum;//声音播放数量
    private UILabel m_soundtimer;//声音播放时间
    PlayerNameItem NameItem;//玩家名称
    private UILabel m_otherName;//玩家名字
    private UILabel m_otherAddr;//地址
    private UILabel m_otherWord;//玩家留言
    private UITexture m_otherPic;//玩家头像
    private UILabel m_otherLoveNum;//玩家喜欢数

    private GameObject m_othersex;//玩家性别
    private GameObject m_shouye;             //点击头像
    private GameObject m_btnLove;       //礼物
    private GameObject m_OtherBlack;        //关闭
    private GameObject m_btnAddFollow;      //加关注
    private GameObject m_btnSingleChat;         //微聊
     
    private UIPlayTween m_lovertween;       //喜欢動畫
    public UIPlayTween m_startTween;          //开场动画

    private GameObject m_objOnline;
    
    //声音部分
    TweenAlpha m_isPlaying;
    UISprite m_isSound;
    UISprite m_isStop;

    UISprite m_loveIcon;

    UILabel otherRemark;

    //战队Btn
    GameObject m_zhanduiBtn;
    UITexture m_ZDIconSp;
    UITexture m_ZDLevelSp;
    UILabel m_ZDnameLabel;
    UILabel m_ZDteamLabel;

    GameObject m_noZhanduiBtn;

    LevelItem curLevelItem;

    Transform m_levelLable;

    public bool isOpenHome;
    /// <summary>
    /// Name of the follow-button child for the current relation. OnGetFollowMe sets it, and
    /// OnChangeFollowClient reads it to choose the opposite state.
    /// </summary>
    string m_strSpriteName=string.Empty;

    /// <summary>
    /// Relation with the shown player, from the last follow check. OnCheckFollow passes it to
    /// FollowMgr to decide between following and unfollowing.
    /// </summary>
    private FollowType curFollowType;
    private static void Init()
    {
        // Later calls only reuse the existing popup; its data is overwritten by Show.
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("PlayerMiniInfoUIPanel");
            go.transform.parent = UICenter.instance.Root;
            // The popup sits at local z -100 under the UI root.
            go.transform.localPosition = Vector3.zero - Vector3.forward * 100;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<PlayerMiniInfoUIPanel>();

            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(ulong playerid, System.Action addfollow = null, System.Action addlove = null, bool isOpenHome=true)
    {
        // Both requests are nested, so the popup appears only after the detail info and the follow
        // list have arrived. If either request fails, nothing is shown and the callbacks are
        // dropped.
        NetworkUpdater.instance.HttpReqDetailInfo(
            (info, err) =>
            {
                if (info != null && err == null)
                {
                    NetworkUpdater.instance.HttpCheckFollowsEx(
                       (follows, msg) =>
                       {
                           if (follows != null && msg == null)
                           {
                               Init();
                               instance.m_otherInfo = info;
                               // OnGetFollowMe runs after m_otherInfo is assigned, because it
                               // matches follow entries against m_otherInfo.Id.
                               instance.OnGetFollowMe(follows, msg);
                               instance.OnAddFollow = addfollow;
                               instance.OnAddLove = addlove;
                               instance.isOpenHome = isOpenHome;
                               // Open comes last, so DoRefresh sees the new info, callbacks and
                               // isOpenHome flag.
                               instance.Open();
                           }
                       }, LocalDataManager.ID, playerid);
                }
            }, playerid);
    }
    //第一次初始化调用
    public override void Awake()
    {
        // The base Awake runs first and caches PlayTween and curUIPanel before the widgets are
        // bound.
        base.Awake();

        _OPLogicBase = new OPLogicBase("PlayerMiniInfoUIPanel(Clone)");
        
        //根节点OP入口
        if (m_gameObj == null)
        {
            // A root assigned in the inspector is kept; otherwise this object becomes the root
            // that OPLogicBase searches.
            m_gameObj = gameObject;
            _OPLogicBase.SetPanelRoot(m_gameObj);
        }

        m_btnSound = _OPLogicBase.GetGameObject("othersound");
        m_otherName = _OPLogicBase.GetUILabel("othername");
        NameItem = _OPLogicBase.GetGameObject("PlayerNameItem").AddMissingComponent<PlayerNameItem>();
        otherRemark = _OPLogicBase.GetUILabel("otherRemark");
        m_otherAddr = _OPLogicBase.GetUILabel("otheraddr");
        m_otherWord = _OPLogicBase.GetUILabel("otherword");
        m_btnLove = _OPLogicBase.GetGameObject("sy_3");
        m_soundPlayNum = _OPLogicBase.GetUILabel("othersoundnum");
        m_otherLoveNum = _OPLogicBase.GetUILabel("otherlovenum");
        m_soundtimer = _OPLogicBase.GetUILabel("soundtimer");
        m_othersex = _OPLogicBase.GetGameObject("othersex");
        m_shouye = _OPLogicBase.GetGameObject("shouye");
        m_otherPic = _OPLogicBase.GetUITexture("otherpic");
        m_OtherBlack = _OPLogicBase.GetGameObject("OtherBlack");
        m_btnAddFollow = _OPLogicBase.GetGameObject("otherfollow");
        m_btnSingleChat = _OPLogicBase.GetGameObject("sy_2");

        m_lovertween = _OPLogicBase.GetGameObject("lovertween").GetComponent<UIPlayTween>();
        m_startTween = m_gameObj.GetComponent<UIPlayTween>();

        m_isPlaying = _OPLogicBase.GetUISprite("Sprite_IsSound_other").GetComponent<TweenAlpha>();
        m_isSound = _OPLogicBase.GetUISprite("Sprite_Sound_other");
        m_isStop = _OPLogicBase.GetUISprite("Sprite_IsStop_other");

        m_objOnline = _OPLogicBase.GetGameObject("zhangt");
        m_loveIcon = _OPLogicBase.GetGameObject("taoxin_1").GetComponent<UISprite>();
        UIPlayTween otp = _OPLogicBase.GetGameObject("other_1").GetComponent<UIPlayTween>();
        // With resetOnPlay set, this tween restarts from its beginning each time it plays.
        otp.resetOnPlay = true;
        m_zhanduiBtn = _OPLogicBase.GetGameObject("zhanduiBtn");
        m_ZDIconSp = _OPLogicBase.GetUITexture("ZDIconSp");
        m_ZDLevelSp = _OPLogicBase.GetUITexture("ZDLevelSp");
        m_ZDnameLabel = _OPLogicBase.GetUILabel("ZDnameLabel");
        m_ZDteamLabel = _OPLogicBase.GetUILabel("ZDteamLabel");
        m_noZhanduiBtn = _OPLogicBase.GetGameObject("noZhanduiBtn");
      
        // The avatar and the home button share one handler, so both lead to the player's home
        // page.
        MyUIButtonListener.Get(m_otherPic.gameObject).onClick = OnClickOther;
        MyUIButtonListener.Get(m_btnSound).onClick = OnClickListen;
        MyUIButtonListener.Get(m_shouye).onClick = OnClickOther;
        MyUIButtonListener.Get(m_btnLove).onClick = OnClickLove;
        MyUIButtonListener.Get(m_OtherBlack).onClick = OnClear;
        MyUIButtonListener.Get(m_zhanduiBtn).onClick = OnZhanDuiHandler;
        MyUIButtonListener.Get(m_btnSingleChat).onClick = OnClickSingleChat;
        MyUIButtonListener.Get(m_btnAddFollow).onClick = OnClickFollow;

        UIReference youxiReference = GetComponent<UIReference>();
        if (youxiReference != null)
        {
            // ObjectList[0] gets the LevelItem and ObjectList[1] is the level label beside it.
            // DoRefresh uses curLevelItem and m_levelLable unconditionally and relies on both
            // being set here.
            curLevelItem = youxiReference.ObjectList[0].AddComponent<LevelItem>();
            LevelPos = curLevelItem.transform.localPosition;
            m_levelLable = youxiReference.ObjectList[1].transform;
        }
    }

    public override void Open()
    {
        // The popup registers itself as the current pop panel before the base Open activates it.
        BasePanel.curPopTempPanel = this;
        base.Open();
        DoRefresh();
    }

    public override void Update()
    {
        base.Update();
        // Audio progress is advanced every frame while the popup exists; this drives the callbacks
        // started in OnClickListen.
        PersonalHomePage.AudioUpdate();
    }

    //关闭调用
    public override void Close()
    {
        // The whole object is destroyed, not hidden, so the next Show builds a new instance
        // through Init.
        base.Close();
        PersonalHomePage.StopAudio();
        GameObject.Destroy(gameObject);
    }

    public void OnClickOther(GameObject go)
    {
        // Home navigation is disabled when Show was called with isOpenHome false, or while a game
        // is in progress.
        if (!isOpenHome)
            return;

        if (UICenter.instance.CheckInGame())
        {
            return;
        }

        Action action = () =>
        {
            // When no home page is open or active, the home page popup is opened for this player.
            // Otherwise the open home page is redirected to this player. Either way the mini popup
            // then closes.
            if (PersonalHomePage.Instance == null || PersonalHomePage.Instance.gameObject.activeInHierarchy == false)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                // m_playerID is assigned between the two OpenPopPanel calls, so it is in place
                // before the home page popup type is opened.
                PersonalHomePage.m_playerID = m_otherInfo.Id;
                UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
            }
            else
            {
                BasePanel.curTempPanel = null;
                PersonalHomePage.Instance.m_PlayerMainHomePage.m_bForcePlayTween = true;
                PersonalHomePage.Instance.GotoHostLovePage(m_otherInfo.Id);
            }

            Close();
        };

        // While one of these three pop panels is current, a message is shown instead of
        // navigating.
        switch (UICenter.instance.CurUIPopPanel)
        {
            case UIPopPanelType.BeInvidePanel:
            case UIPopPanelType.InvidedPanel:
            case UIPopPanelType.CreateRoomPopUI:
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1932));//对战中不能查看主页
                break;
            default:
                action();
                break;
        }
    }

    //点击聊天
    public void OnClickSingleChat(GameObject go)
    {
        if (UICenter.instance.CheckInGame())
        {
            // Private chat is refused with a message while a game is in progress.
            PopMessageUIItem.Show(7902);
            return;
        }
        // The chat contact is set only when the permission request returns true. The panel
        // switches happen only in the callback that follows setting the contact.
        Singleton<chatspace.ChatModule>.Instance.ToReqChatPower(0, m_otherInfo.Id, (retCode) =>
        {
            if (retCode)
            {
                Singleton<chatspace.ChatData>.Instance.SetCurContact(chatspace.ChatType.Private, string.Empty, m_otherInfo.Id, () =>
                {
                    // An already open chat panel is reopened so that it picks up the new contact.
                    if (UICenter.instance.CurUIPanel == UIPanelType.ChatUIPanel)
                        ChatUIPanel.Instance.Open();

                    GameCenterPanel.Instance.SetCurTable(1);
                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                });
            }
        });
    }

    //点击喜欢
    public void OnClickLove(GameObject go)
    {
        //自己时不能点击
        if (m_otherInfo.Id == LocalDataManager.ID)
        {
            // Liking one's own profile is refused with a message.
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1788"));
            return;
        }
        // Fresh detail info is fetched so that OnCheckPushAddLove decides from the server's
        // current LoveUseNum rather than the cached value.
        NetworkUpdater.instance.HttpReqDetailInfo(OnCheckPushAddLove, m_otherInfo.Id);
    }


    /// <summary>
    /// 点击添加关注
    /// </summary>
    /// <param name="go"></param>
    public void OnClickFollow(GameObject go)
    {
        //没有关注
        if (!OnCheckFollow())
        {
            // When OnCheckFollow is false, the follow request is sent at once. Otherwise a
            // confirmation box appears, and its OK button runs OnUpFollow.
            NetworkUpdater.instance.HttpAddFollow(OnSetAddFollow, m_otherInfo.Id);
        }
        else
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826"), OnUpFollow, null, false,
                                          LanguageManager.GetLanguage("1828"));
            MessageBoxUIPanel.instance.SetOKButtonColor(false);
        }
    }

    /// <summary>
    /// 取消关注
    /// </summary>
    public void OnUpFollow()
    {
        if (m_gameObj == null)
            return;

        // The icon is switched to the opposite state before the unfollow request is sent.
        OnChangeFollowClient(m_strSpriteName);

        NetworkUpdater.instance.HttpUnFollow(OnSetAddFollow, m_otherInfo.Id);
    }


    /// <summary>
    /// 点击关闭
    /// </summary>
    /// <param name="go"></param>
    public void OnClear(GameObject go)
    {
        if (m_gameObj == null)
            return;
        Close();
    }

    /// <summary>
    /// 设置添加关注结果
    /// </summary>
    /// <param name="err"></param>
    public void OnSetAddFollow(RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;

        // Only a zero RetCode continues; the icon and data stay unchanged on failure.
        if (err.RetCode != 0)
            return;

        // m_strSpriteName is unchanged until OnGetFollowMe runs, so this shows the same toggled
        // child that OnUpFollow showed rather than flipping back.
        OnChangeFollowClient(m_strSpriteName);
      
        //添加刷新逻辑
        if (m_otherInfo.IsFollow)
        {
            PopMessageUIItem.Show(1827);
        }
        else
        {
            PopMessageUIItem.Show(4171);
        }

        // The relation list reloads only when it is the current panel.
        if(UICenter.instance.CurUIPanel == UIPanelType.Relation)
        {
            RelationPanel.Instance.ToReQuestData();
        }
        UINetData.Instance.AddRemark(m_otherInfo.Id, string.Empty);

        //刷新主页
        NetworkUpdater.instance.HttpReqDetailInfo(OnSetOtherHomePage, m_otherInfo.Id);
    }

    /// <summary>
    /// /刷新点击喜欢给的数量
    /// </summary>
    /// <param name="err"></param>
    public void OnSetLoveNum(RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;

        // On success the counts are updated locally instead of being refetched. LoveNum gains one
        // and LoveUseNum loses one, but never goes below zero. For example, LoveUseNum 1 becomes
        // 0, and DoRefresh then shows xihuan_2.
        if (err != null && err.RetCode == 0)
        {
            m_lovertween.Play(true);

            m_otherInfo.LoveNum += 1;

            if (m_otherInfo.LoveUseNum >= 1)
                m_otherInfo.LoveUseNum -= 1;             //喜欢次数-1


            DoRefresh();

            // When a result rank panel exists it receives the like; otherwise the free love count
            // is reduced and the caller's OnAddLove runs.
            if (GameResultRankPanel.instance != null)
            {
                GameResultRankPanel.instance.Praise(m_otherInfo.Id);
            }
            else
            { 
                UINetData.Instance.AddFreeLoveCount(m_otherInfo.Id, -1);
                if (OnAddLove != null)
                    OnAddLove();
            }
        }
    }

    //刷新界面
    public void DoRefresh()
    {
        if (m_gameObj == null)
            return;
       
        // LoveNum is cast to int before GetNumberOver10k formats it.
        m_otherLoveNum.text = LogicInterface.Instance.GetNumberOver10k((int)m_otherInfo.LoveNum);

        NameItem.SetInfo(m_otherInfo.VipCard, m_otherInfo.VipLevel, m_otherInfo.Account,m_otherInfo.Icon, m_otherInfo.PassIcon);

        otherRemark.text = UINetData.Instance.GetRemark(m_otherInfo.Id,true);

        string addr = ResNameTool.GetPlayerAddr(m_otherInfo.Location, m_otherInfo.Position);

        // The age prefix is added only for a positive Age. For example, Age 20 gives the age, the
        // unit text, a slash and then the address.
        if (m_otherInfo.Age > 0)
        {
            string age = m_otherInfo.Age.ToString();
            m_otherAddr.text = age + LanguageManager.GetLanguage("1810") + "/" + addr;
        }
        else
        {
            m_otherAddr.text = addr;
        }

        // Text longer than 19 characters gets a line break at index 20. For example, a
        // 25-character string becomes 20 characters, a newline, and the remaining 5.
        if (m_otherAddr.text.Length > 19)
            m_otherAddr.text = m_otherAddr.text.Insert(20, "\n");

        //性别图标显示
        GameObject malesex = m_othersex.transform.FindChild("othermale").gameObject;
        GameObject femalesex = m_othersex.transform.FindChild("otherfemale").gameObject;
        malesex.SetActive(false);
        femalesex.SetActive(false);
        // Sex 0 shows the male icon, and any other value shows the female icon.
        if (m_otherInfo.Sex == 0)
        {
            malesex.SetActive(true);
        }
        else
        {
            femalesex.SetActive(true);
        }
        // A null or empty signature is replaced by a default language string.
        if (m_otherInfo.Sign == null || m_otherInfo.Sign == string.Empty)
        {
            m_otherWord.text = LanguageManager.GetLanguage("189"); 
        }
        else
        {
            m_otherWord.text = m_otherInfo.Sign;
        }

        RefreshSoundTimer(m_otherInfo.AudienceTime);

        m_soundPlayNum.text = LanguageManager.GetLanguage("1811") + " : " + m_otherInfo.AudienceNum;

        // Without an audio URL, both the sound button and the play count are hidden.
        if (m_otherInfo.AudienceUrl == null || m_otherInfo.AudienceUrl == string.Empty)
        {
            m_soundPlayNum.gameObject.SetActive(false);
            m_btnSound.SetActive(false);
        }
        else
        {
            m_soundPlayNum.gameObject.SetActive(true);
            m_btnSound.SetActive(true);
        }

        // On the local player's own profile, the follow and chat buttons are hidden.
        if (m_otherInfo.Id == LocalDataManager.ID)
        {
            m_btnAddFollow.SetActive(false);
            m_btnSingleChat.SetActive(false);
        }
        else {
            m_btnAddFollow.SetActive(true);
            m_btnSingleChat.SetActive(true);
        }


        // The grid is repositioned because the buttons above may have been shown or hidden.
        UIGrid grid = m_btnAddFollow.transform.parent.GetComponent<UIGrid>();
        grid.repositionNow = true;

        // The offline icon appears only for SINGLE_OFFLINE on another player's profile; one's own
        // profile always shows online.
        if (m_otherInfo.OLState == (uint)ENUM_OnlineState.SINGLE_OFFLINE && m_otherInfo.Id != LocalDataManager.ID)
        {
            OffLine();
        }
        else
        {
            OnLine();
        }

        // The love icon reflects whether any love uses remain, that is, LoveUseNum of at least 1.
        if (m_otherInfo.LoveUseNum >= 1)
            m_loveIcon.spriteName = "xihuan_1";
        else
            m_loveIcon.spriteName = "xihuan_2";

        curLevelItem.SetInfo(m_otherInfo.Level, m_otherInfo.Scores);

        // The position is reset to LevelPos before subtracting, so the shift does not accumulate
        // across refreshes. For example, an offset of 20 moves the item 18 units left of LevelPos.
        curLevelItem.transform.localPosition = LevelPos;
        curLevelItem.transform.localPosition -= Vector3.right * curLevelItem.newLevelItem.offset * 0.9f;//排名要左移

        // The level label sits 46 units left of and 1 unit above the shifted item.
        m_levelLable.localPosition = curLevelItem.transform.localPosition - Vector3.right * 46 + Vector3.up;

        if (!isOpenHome)
        {
            if (m_shouye != null)
            {
                m_shouye.SetActive(false);
            }
        }
        else
        {
            if (m_shouye != null)
            {
                m_shouye.SetActive(true);
            }
        }


        //战队信息
        if (m_otherInfo.CorpStatus == (uint)CorporationStatus.COR_MEM)
        {
            m_zhanduiBtn.SetActive(true);
            m_noZhanduiBtn.SetActive(false);
            m_ZDnameLabel.text = m_otherInfo.CorpName;


            // The team icon is set when the download callback runs, which may be after this
            // refresh has returned.
            DXLoad.instance.DownLoadZhanDuiIcon((int)m_otherInfo.CorpCLogo, m_otherInfo.CorpLogo, (tex) =>
            {
                m_ZDIconSp.mainTexture = tex;
            });

            m_ZDLevelSp.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + m_otherInfo.CorpLevel);

            // Only creator, admin and normal member get a role label. Any other member type keeps
            // whatever text the label already had.
            if (m_otherInfo.CorpMemType == (uint)MemType.eMemType_CREATOR)
            {
                m_ZDteamLabel.text = string.Format("({0})", LanguageManager.GetLanguage(4475));//队长
            }
            else if (m_otherInfo.CorpMemType == (uint)MemType.eMemType_ADMIN)
            {
                m_ZDteamLabel.text = string.Format("({0})", LanguageManager.GetLanguage(4476));//战队副团长
            }
            else if (m_otherInfo.CorpMemType == (uint)MemType.eMemType_NORMAL)
            {
                m_ZDteamLabel.text = string.Format("({0})", LanguageManager.GetLanguage(4477));//战袍普通成员
            }

            // The role label is placed directly after the name label: its x is the name's x plus
            // the name's width.
            m_ZDteamLabel.transform.localPosition = new Vector3(m_ZDnameLabel.transform.localPosition.x + m_ZDnameLabel.width,
                m_ZDteamLabel.transform.localPosition.y, 0);

            // The card's width spans from the origin to the end of the role label plus 15, and the
            // card is then centred at minus half that width. For example, name x 0 and width 80
            // put the role at 80; a role width of 40 gives width 135 and x -67, because integer
            // division truncates.
            int width = (int)(m_ZDteamLabel.transform.localPosition.x + m_ZDteamLabel.width+15);
            m_zhanduiBtn.GetComponent<UITexture>().width = width;

            Vector3 lp = m_zhanduiBtn.transform.localPosition;
            lp.x = -width / 2;
            m_zhanduiBtn.transform.localPosition = lp;            
        }
        else
        {
            m_zhanduiBtn.SetActive(false);
            m_noZhanduiBtn.SetActive(true);
        }
    
    }

    /// <summary>
    /// 设置他人主页信息
    /// </summary>
    /// <param name="msg"></param>
    public void OnSetOtherHomePage(RetDetailInfo msg, RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;

        // Failed or empty responses leave the popup unchanged.
        if (err != null || msg == null)
            return;
        // The shared OtherPlayerDetailInfo and m_otherInfo refer to the same object after this
        // assignment.
        UINetData.Instance.OtherPlayerDetailInfo = msg;
        m_otherInfo = UINetData.Instance.OtherPlayerDetailInfo;
        
        DoRefresh();
        //刷新关注列表接口
        NetworkUpdater.instance.HttpCheckFollowsEx(OnGetFollowMe, LocalDataManager.ID,m_otherInfo.Id);
    }

    /// <summary>
    /// 设置关注状态
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="err"></param>
    public void OnGetFollowMe(RetCheckFollows msg, RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;

        if (err != null || msg == null)
            return;
        RetCheckFollows follows = msg;
        if (follows.Follows != null)
        {
            // Only the first entry whose Id matches the shown player is used. If no entry matches,
            // the icon, curFollowType and callbacks are all left as they were.
            for (int i = 0; i < follows.Follows.Count; i++)
            {
                RetCheckFollows.FollowFlag followflag = follows.Follows[i];
                if (followflag.Id == m_otherInfo.Id)
                {
                    curFollowType = (FollowType)followflag.FType;

                    // Sprite1 is the default, so any FType outside the four handled values also
                    // shows Sprite1.
                    string sp = "Sprite1";
                    if (curFollowType == FollowType.MeFollowYou)
                    {
                        sp = "Sprite4";
                    }
                    if (curFollowType == FollowType.MeAndYou)
                    {
                        sp = "Sprite3";
                    }
                    if (curFollowType == FollowType.NotFollow)
                    {
                        sp = "Sprite2";
                    }
                    if (curFollowType == FollowType.YoFollowMe)
                    {
                        sp = "Sprite1";
                    }
                    m_strSpriteName = sp;
                    // Only the child named sp under the follow button stays visible.
                    LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, sp);
                    // A result rank panel receives the new relation; otherwise the shared follow
                    // table is updated and the caller's OnAddFollow runs.
                    if (GameResultRankPanel.instance != null)
                    {
                        GameResultRankPanel.instance.Attention(m_otherInfo);
                    }
                    else
                    {
                        UINetData.Instance.SetFollows(m_otherInfo.Id, (uint)followflag.FType);
                        if (OnAddFollow != null)
                            OnAddFollow();
                    }
                    break;
                }
            }
        }
    }

    public void OnChangeFollowClient(string name)
    {
        if (m_gameObj == null)
            return;

        // Sprite1 and Sprite3 swap with each other, and Sprite2 and Sprite4 swap with each other.
        // Any other name leaves an empty string, which is passed on to OnChildShowOneHideAll.
        string strSpriteName = string.Empty;
        if (name == "Sprite1")
        {
            strSpriteName = "Sprite3";
        }
        else if (name == "Sprite3")
        {

            strSpriteName = "Sprite1";
        }
        else if (name == "Sprite2")
        {

            strSpriteName = "Sprite4";
        }
        else if (name == "Sprite4")
        {

            strSpriteName = "Sprite2";
        }
        LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, strSpriteName);
    }

    public bool OnCheckFollow()
    {
        return FollowMgr.Instance.OnCheckCancelFollow(curFollowType);
    }

    /// <summary>
    /// 检查是否首次成功喜欢次数为0
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="err"></param>
    public void OnCheckPushAddLove(RetDetailInfo msg, RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;

        if (err != null || msg == null)
            return;
        // With no love uses left, a confirmation box appears the first time, and its OK button
        // runs OnPushAddLove. Once IsLoveUseNumTip is nonzero, or when uses remain, the like is
        // sent directly.
        if (msg.LoveUseNum <= 0)
        {
            if (LocalDataManager.IsLoveUseNumTip == 0)
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1), OnPushAddLove, null, false, null, true,true);
            }
            else
            {
                OnPushAddLove();
            }             
        }
        else
        {
            OnPushAddLove();
        }
    }
    public void OnPushAddLove()
    {
        if (m_gameObj == null)
            return;

        // If the box's checkbox was selected, IsLoveUseNumTip becomes 1 and later likes skip the
        // confirmation. The result of the request goes to OnSetLoveNum.
        if (MessageBoxUIPanel.minstance != null && MessageBoxUIPanel.instance.bIsSelect==true)
        {
            LocalDataManager.IsLoveUseNumTip = 1;
        }        
        NetworkUpdater.instance.RetAddLove(OnSetLoveNum, m_otherInfo.Id);
    }

    public void OnClickListen(GameObject go)
    {
        // Playback begins only if the download returns a non-empty URL. The three callbacks handle
        // start, each time update and end: start plays the pulse tween forward and swaps to the
        // sound sprite, and end restores the full length and the stop sprite.
        DXLoad.instance.DownLoadAudio(m_otherInfo.AudienceUrl, (audioUrl, byts) =>
        {
            Debuger.Log("播放地址:" + audioUrl);
            if (audioUrl != null && audioUrl != string.Empty)
            {
                PersonalHomePage.PlayAudio(audioUrl, m_otherInfo.AudienceTime,
                    () =>
                    {
                        ((UITweener)m_isPlaying).PlayForward();
                        ((UIWidget)m_isSound).enabled = true;
                        ((UIWidget)m_isStop).enabled = false;
                    },
                    (time) =>
                    {
                        RefreshSoundTimer(time);
                    },
                    () =>
                    {
                        RefreshSoundTimer(m_otherInfo.AudienceTime);
                        ((UITweener)m_isPlaying).PlayReverse();
                        ((UIWidget)m_isSound).enabled = false;
                        ((UIWidget)m_isStop).enabled = true;
                    });
            }
        }, 0);

        // The listen is reported to the server right away, whether or not the download succeeds.
        NetworkUpdater.instance.AddAudience(
            (err) =>
            {
                if (err.RetCode == 0)
                {
                    Debuger.Log("收听成功");
                }
            }, m_otherInfo.Id);
    }

    private void RefreshSoundTimer(uint currPlayTime)
    {
        if (m_gameObj == null)
            return;

        // The number is followed by a double-quote character; for example, 15 becomes 15".
        m_soundtimer.text = currPlayTime.ToString() + '"';
    }

    public void OnLine()
    {
        // Online and offline are two child sprites of m_objOnline, and exactly one of them is
        // shown.
        GameObject go_ol = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject go_of = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        go_ol.SetActive(true);
        go_of.SetActive(false);
    }
    public void OffLine()
    {
        GameObject go_ol = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject go_of = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        go_ol.SetActive(false);
        go_of.SetActive(true);
    }

    private void OnZhanDuiHandler(GameObject go)
    {
        // The shared temp panel slot is cleared before the team panel opens, and this popup then
        // closes.
        BasePanel.curTempPanel = null;
        ZhanDuiMainPanel.Show(m_otherInfo.CorpId);
        this.Close();
    }
}
