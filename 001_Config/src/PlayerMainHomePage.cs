/*
 * Drives one player's home page panel. Init looks up the widgets under a cloned UI root, wires
 * their click handlers and builds the fan-head slots, which every refresh then reuses. Data
 * arrives through a chain of network callbacks. OnSetSelfDetail stores the RetDetailInfo and the
 * player id and sets up the self or other layout. It then requests the follow relation, which
 * OnGetFollowMe handles, and the love list, which OnSetLoverList stores before calling OnShow.
 * OnShow calls DoRefresh to copy m_detailInfo and the shared love list into labels, sprites and
 * slots, then activates the root and decides whether to replay the entry tweens. Button handlers
 * send requests whose callbacks patch m_detailInfo locally, then redraw or navigate back to the
 * home page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class PlayerMainHomePage
{
    /// <summary>
    /// Number of fan-head slots Init creates; DoRefresh and OnClose index exactly this many entries
    /// of m_lstFansHeadItem.
    /// </summary>
    public const int max_headNum = 6;
    /// <summary>
    /// Panel root. If it is already set before Init it is kept; otherwise Init finds it by name and
    /// makes it the lookup root. OnShow returns early while it is null.
    /// </summary>
    public GameObject m_gameObj = null;
    UILabel m_followNum = null;
    UILabel m_fansNum = null;
    UILabel m_loveNum = null;
    UILabel m_hostName = null;
    UILabel m_hostAddr = null;
    UILabel m_hostWords = null;
    UILabel m_hostLoveNum = null;
    UILabel m_beizhuName = null;
    UILabel m_XiaoHongHuaCount = null;
    UILabel m_ChuanQiCount = null;
    UITexture m_hostPic = null;
    PlayerNameItem m_PlayerName = null;
    GameObject _btnSound = null;
    GameObject _btnHadSound = null;
    GameObject _btnLoveList = null;
    UILabel m_soundPlayTimes = null;
    UILabel m_soundtimer = null;
    UILabel m_totallovenum = null;
    GameObject _hostsex = null;
    GameObject m_btnAddLove = null;
    UISprite m_loveIcon = null;
    GameObject m_btnAddFollow = null;
    public GameObject m_btnSingleChat = null;
    /// <summary>
    /// Widget lookup helper created in Init; DoRefresh also uses it to resolve fan icon names and
    /// load their textures.
    /// </summary>
    OPLogicBase _OPLogicBase = null;
    /// <summary>
    /// Sprite name currently shown on the follow button, set by OnGetFollowMe; OnChangeFollowClient
    /// reads it to pick the toggled sprite but never writes it.
    /// </summary>
    string m_strSpriteName = string.Empty;
    /// <summary>
    /// Id of the displayed player, copied from the detail message in OnSetSelfDetail; the follow,
    /// love, ban, remark and chat requests send it.
    /// </summary>
    UInt64 m_playerID = 0;
    public List<FansHeadItem> m_lstFansHeadItem = new List<FansHeadItem>();
    /// <summary>
    /// Last detail message received. Success callbacks change its fields (LoveNum, LoveUseNum,
    /// IsBanList, CorpId, Remark) locally, so the display matches the server without fetching
    /// again.
    /// </summary>
    public RetDetailInfo m_detailInfo = null;
    UIPlayTween m_loverTween = null;
    UIPlayTween m_startTween = null;
    GameObject m_objOnline = null;
    /// <summary>
    /// When true, the next OnShow skips the entry tweens once and clears the flag.
    /// </summary>
    public bool m_bFirstShow = false;
    /// <summary>
    /// When true, the next OnShow plays the entry tweens even if the panel was already visible,
    /// then clears the flag.
    /// </summary>
    public bool m_bForcePlayTween = false;
    //-----------語音監聽的暈-------------
    TweenAlpha m_isPlaying = null;        //是否正在監聽
    UISprite m_isSound;                        //喇叭顏色
    UISprite m_isStop;                          //小圓圈
    GameObject m_joinGame;//開始遊戲
    GameObject m_watchGame;//旁觀遊戲
    GameObject m_otherBtn;//設置按鈕
    GameObject m_signSp;//個性簽名
    UIInput m_signInput;
    GameObject m_locationBtn;
    GameObject m_hostplayer_1;  //修改頭像框
	GameObject m_zhanduiBtn;
	UITexture m_ZDIconSp;		//戰隊icon
	UITexture m_ZDLevelSp;		//戰隊等級圖片
	UILabel m_ZDnameLabel;	//玩家戰隊名稱
	UILabel m_ZDteamLabel;	//玩家職位
	GameObject m_noZhanduiBtn;
    /// <summary>
    /// Cleared on every OnShow and set only when a voice clip finishes playing in OnClickListen;
    /// OnClickOther offers the report entry only while it is true.
    /// </summary>
    bool AudioListened;
    /// <summary>
    /// Relation from the last OnGetFollowMe reply that matched this player; it keeps its default
    /// value until such a reply arrives. OnCheckFollow passes it to FollowMgr.
    /// </summary>
    FollowType curFollowType;
    /// <summary>
    /// Must run once before OnShow or any data callback. A second call would append another
    /// max_headNum fan items to the list and add further listener components to the same objects.
    /// </summary>
    public void Init()
    {
        _OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
        if (m_gameObj == null)
        {
            m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyesy1");
            _OPLogicBase.SetPanelRoot(m_gameObj);
        }
        #region 初始化
        m_followNum = _OPLogicBase.GetUILabel("hostfollow");
        m_fansNum = _OPLogicBase.GetUILabel("hostfans");
        m_loveNum = _OPLogicBase.GetUILabel("hostlovenum");

        // The name item gets its PlayerNameItem component added here rather than found, and its
        // clicks go to OnClickVip.
        m_PlayerName = _OPLogicBase.GetGameObject("PlayerNameItem").AddComponent<PlayerNameItem>();
        m_PlayerName.gameObject.AddComponent<MyUIButtonListener>().onClick = OnClickVip;

        m_hostName = _OPLogicBase.GetUILabel("hostname");
        m_hostAddr = _OPLogicBase.GetUILabel("hostaddr");
        m_hostWords = _OPLogicBase.GetUILabel("hostwords");
        m_hostLoveNum = _OPLogicBase.GetUILabel("hostlovenum");
        m_beizhuName = _OPLogicBase.GetUILabel("beizhu");

        m_XiaoHongHuaCount = _OPLogicBase.GetUILabel("XiaoHongHuaCount");
        // The listener sits on the label's parent, so a click anywhere on the counter area opens
        // the tips, not only on the text.
        m_XiaoHongHuaCount.gameObject.transform.parent.gameObject.AddComponent<MyUIButtonListener>().onClick = go =>
        {
            EquipInfoTips.instance.ShowXiaoHonghua();
        };
        m_ChuanQiCount = _OPLogicBase.GetUILabel("ChuanQiCount");
        m_ChuanQiCount.gameObject.transform.parent.gameObject.AddComponent<MyUIButtonListener>().onClick = go =>
        {
            EquipInfoTips.instance.ShowChuanQi();
        };
        m_hostPic = _OPLogicBase.GetUITexture("hostplayerpic");
        _btnSound = _OPLogicBase.GetGameObject("hostsound");
        _btnLoveList = _OPLogicBase.GetGameObject("hostloverlist");
        _btnHadSound = _OPLogicBase.GetGameObject("hosthadsound");

        _hostsex = _OPLogicBase.GetGameObject("hostsex");
        m_soundPlayTimes = _OPLogicBase.GetUILabel("playtimes");
        m_soundtimer = _OPLogicBase.GetUILabel("soundtimer");
        m_totallovenum = _OPLogicBase.GetUILabel("totallovenum");

        m_btnAddFollow = _OPLogicBase.GetGameObject("jiaga");
        m_btnAddLove = _OPLogicBase.GetGameObject("tx");
        m_loveIcon = _OPLogicBase.GetGameObject("taoxin_1").GetComponent<UISprite>();
        m_btnSingleChat = _OPLogicBase.GetGameObject("siliao");
        m_objOnline = _OPLogicBase.GetGameObject("zhangt");
        GameObject obj = _OPLogicBase.GetGameObject("lovertween");
        m_loverTween = obj.GetComponent<UIPlayTween>();
        m_isPlaying = _OPLogicBase.GetUISprite("Sprite_IsSound").GetComponent<TweenAlpha>();
        m_isSound = _OPLogicBase.GetUISprite("Sprite_Sound");
        m_isStop = _OPLogicBase.GetUISprite("Sprite_IsStop");
        m_watchGame = _OPLogicBase.GetGameObject("watchgame");
        m_joinGame = _OPLogicBase.GetGameObject("joingame");
        m_otherBtn = _OPLogicBase.GetGameObject("Other");
        m_otherBtn.AddComponent<MyUIButtonListener>().onClick = OnClickOther;
        m_signSp = _OPLogicBase.GetGameObject("signSp");
        m_signInput = _OPLogicBase.GetGameObject("SignInput").GetComponent<UIInput>();
        m_locationBtn = _OPLogicBase.GetGameObject("locationBtn");
        m_hostplayer_1 = _OPLogicBase.GetGameObject("hostplayer_1");
		m_zhanduiBtn = _OPLogicBase.GetGameObject("zhanduiBtn");
		m_ZDIconSp = _OPLogicBase.GetUITexture("ZDIconSp");
		m_ZDLevelSp = _OPLogicBase.GetUITexture("ZDLevelSp");
		m_ZDnameLabel = _OPLogicBase.GetUILabel("ZDnameLabel");
		m_ZDteamLabel = _OPLogicBase.GetUILabel("ZDteamLabel");
		m_noZhanduiBtn = _OPLogicBase.GetGameObject("noZhanduiBtn");
        MyUIButtonListener.Get(_btnSound).onClick = OnClickRecord;
        MyUIButtonListener.Get(_btnLoveList).onClick = OnClickGotoLoverPage;
        MyUIButtonListener.Get(_btnHadSound).onClick = OnClickListen;
        MyUIButtonListener.Get(m_btnAddFollow).onClick = OnClickFollow;
        MyUIButtonListener.Get(m_btnAddLove).onClick = OnClickLove;
        MyUIButtonListener.Get(m_btnSingleChat).onClick = OnClickSingleChat;
        MyUIButtonListener.Get(m_watchGame).onClick = OnClickWatchGame;
        MyUIButtonListener.Get(m_joinGame).onClick = OnClickJoinGame;
        MyUIButtonListener.Get(m_locationBtn).onClick = OnOpenLBS;
        MyUIButtonListener.Get(m_hostplayer_1).onClick = OnChangeHeadProp;
		MyUIButtonListener.Get(m_zhanduiBtn).onClick = OnZhanDuiHandler;
        #endregion
        // resetOnPlay makes each Play restart the entry tween from its beginning, so every replay
        // from OnShow runs the full animation.
        m_startTween = m_gameObj.GetComponent<UIPlayTween>();
        m_startTween.resetOnPlay = true;
        // Slot 0 keeps the template item as it is; each later slot is passed to OnClone with its
        // index before Init, giving max_headNum items in slot order.
        for (int i = 0; i < max_headNum; ++i)
        {
            FansHeadItem fansItem = new FansHeadItem(_OPLogicBase);
            if (i == 0)
            {
            }
            else
            {
                fansItem.OnClone(-100, 0, i);
            }
            fansItem.Init();
            m_lstFansHeadItem.Add(fansItem);
        }
    }
    public void OnShow()
    {
        // Returns quietly until Init has set the root.
        if (m_gameObj == null)
        {
            return;
        }
        // Resetting the flag means the report option in OnClickOther needs a fresh full listen
        // after every show.
        AudioListened = false;
        m_otherBtn.SetActive(false);
        // Closes the other home page sub-pages except HostLoveMain before this one shows; the last
        // line records this page as the current type.
        PersonalHomePage.Instance.OnCloseAll(PersonalHomePage.HomePageType.HostLoveMain);
        for (int i = 0; i < m_lstFansHeadItem.Count; ++i)
        {
            m_lstFansHeadItem[i].m_obj.SetActive(false);
        }
        DoRefresh();

        // Visibility is captured before activation, so the tweens below can tell whether the panel
        // was hidden.
        bool activeData = m_gameObj.activeSelf;
        m_gameObj.SetActive(true);

        //---播放喇叭列表动画
        UIPlayTween RotaTween = _OPLogicBase.GetGameObject("hostplayer_1").GetComponent<UIPlayTween>();
        // A forced play always runs and clears its flag. Otherwise a pending first-show flag is
        // consumed without playing. Otherwise the tweens play only if the root was inactive: a
        // hidden panel animates in, an already visible one does not replay.
        if (m_bForcePlayTween)
        {
            m_startTween.Play(true);
            RotaTween.Play(true);
            m_bForcePlayTween = false;
        }
        if (!m_bFirstShow)
        {
            if (!activeData)
            {
                m_startTween.Play(true);
                RotaTween.Play(true);
            }
        }
        else
        {
            m_bFirstShow = false;
        }

        PersonalHomePage.Instance.m_HomePageType = PersonalHomePage.HomePageType.HostLoveMain;
    }
    #region Button
    //------------------聊天---------------
    public void OnClickSingleChat(GameObject go)
    {
        // Chat permission is requested first. Only on success is the private contact set, and only
        // after that does the inner callback reopen the chat panel if it is current, switch the
        // game center to table 1 and request pop panel type None.
        chatspace.ChatModule.Instance.ToReqChatPower(0, m_playerID, (succ) =>
        {
            if (succ)
            {
                chatspace.ChatData.Instance.SetCurContact(chatspace.ChatType.Private, string.Empty, m_playerID, () =>
                {
                    if (UICenter.instance.CurUIPanel == UIPanelType.ChatUIPanel)
                    {
                        ChatUIPanel.Instance.Open();
                    }
                    GameCenterPanel.Instance.SetCurTable (1);
                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                });
            }
        });
    }
    //------------加爱心---------------
    public void OnClickLove(GameObject go)
    {
        // On one's own page only a message is shown. Otherwise a fresh detail request goes out,
        // and OnCheckPushAddLove decides whether to confirm before adding love.
        if (m_detailInfo.Id == LocalDataManager.ID)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage ("1788"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        NetworkUpdater.instance.HttpReqDetailInfo(OnCheckPushAddLove, m_detailInfo.Id);
    }
    /// <summary>
    /// Acts only on a non-null reply with RetCode 0, and only while the love tween exists. Example:
    /// LoveNum 9 and LoveUseNum 1 become 10 and 0, so DoRefresh switches the heart to "xihuan_2".
    /// LoveUseNum is never decremented below zero.
    /// </summary>
    public void OnSetLoveNum(RetErrorMsg err)
    {
        if (err != null && err.RetCode == 0)
        {
            if (m_loverTween == null)
            {
                return;
            }
            m_loverTween.Play(true);

            m_detailInfo.LoveNum = m_detailInfo.LoveNum + 1;
            if (m_detailInfo.LoveUseNum >= 1)
            {
                m_detailInfo.LoveUseNum--;
            }
            DoRefresh();
        }
    }
    //------------关注---------------
    public void OnClickFollow(GameObject go)
    {

        // When OnCheckFollow is false the follow request is sent at once. Otherwise a confirmation
        // box opens: OK runs OnUpFollow and Cancel runs the empty OnCancel. The OK colour is set
        // after the box opens.
        if (OnCheckFollow() == false)
        {
            NetworkUpdater.instance.HttpAddFollow(OnSetFollow, m_playerID);
        }
        else
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826"), OnUpFollow, OnCancel, false, LanguageManager.GetLanguage(1828), false, false);
            MessageBoxUIPanel.instance.SetOKButtonColor(false);
        }
    }
    public void OnUpFollow()
    {
        // The button is toggled before the request returns. OnSetFollow toggles again on success,
        // and both calls derive the sprite from the unchanged m_strSpriteName, so they show the
        // same sprite.
        OnChangeFollowClient(m_strSpriteName);
        NetworkUpdater.instance.HttpUnFollow(OnSetFollow, m_playerID);
    }
    /// <summary>
    /// Shared callback for follow and unfollow. err is dereferenced without a null check, and a
    /// non-zero RetCode leaves the display as it is. The message is picked from IsFollow, which
    /// this method does not update.
    /// </summary>
    public void OnSetFollow(RetErrorMsg err)
    {
        if (m_gameObj == null)
            return;
        if (err.RetCode != 0)
            return;
        OnChangeFollowClient(m_strSpriteName);
        if (m_detailInfo.IsFollow)
            PopMessageUIItem.Show(1827);
        else
            PopMessageUIItem.Show(4171);
        if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
            RelationPanel.Instance.ToReQuestData();
        // The stored remark for this player is reset to an empty string after every successful
        // follow change. The method then reloads the home page for the same player.
        UINetData.Instance.AddRemark(m_playerID, string.Empty);
        PersonalHomePage.Instance.GotoHostLovePage(m_playerID);
    }

    //------------其他---------------
    public void OnClickOther(GameObject go)
    {
        // Builds a flat list that alternates a label and its Action, where null means an entry
        // with no action, and shows it at a fixed position. Entries come in this order: corp
        // option, ban toggle, remark, then report.
        var listUp = new UnityEngine.Vector3(366, 4, 0);
        List<object> listBtn = new List<object>();
        if (UINetData.Instance.SelfCorpInfo != null)
        {
            // Kick is offered only when the viewed player is in the local player's corp and the
            // local player is its leader; success sets CorpId to 0 locally.
            if (m_detailInfo.CorpId > 0 && m_detailInfo.CorpId == UINetData.Instance.SelfCorpInfo.CorpId
                && UINetData.Instance.SelfCorpInfo.Leader == LocalDataManager.ID)
            {
                listBtn.Add(LanguageManager.GetLanguage((object)4138));
                listBtn.Add((Action)(() =>
                {
                    NetworkUpdater.instance.KickCorpMembers((RetErrorMsg err) =>
                        {
                            if (err.RetCode == 0)
                            {
                                m_detailInfo.CorpId = 0;
                                PopMessageUIItem.Show(4667);
                            }
                        }, m_detailInfo.CorpId, m_detailInfo.Id);
                }));
            }
            else if (m_detailInfo.CorpId == 0)
            {
                if (UINetData.Instance.SelfCorpInfo.Status == 2)
                {
                    listBtn.Add(LanguageManager.GetLanguage((object)4139));
                    listBtn.Add((Action)(() =>
                        {
                            NetworkUpdater.instance.InviteJoinCorp((RetErrorMsg err) =>
                                {
                                    if (err.RetCode == 0)
                                    {
                                        // The success message id depends on whether the local
                                        // player leads the corp.
                                        PopMessageUIItem.Show(UINetData.Instance.SelfCorpInfo.Leader == LocalDataManager.ID ? 4140 : 7861);
                                    }
                                }, m_detailInfo.Id, UINetData.Instance.SelfCorpInfo.CorpId);
                        }));
                }
                else if (UINetData.Instance.SelfCorpInfo.Status == 1 && UINetData.Instance.SelfCorpInfo.Leader == LocalDataManager.ID)
                {
                    listBtn.Add(LanguageManager.GetLanguage((object)7857));
                    listBtn.Add((Action)(() =>
                        {
                            NetworkUpdater.instance.InviteCreateCorp((RetErrorMsg err) =>
                                {
                                    if (err.RetCode == 0)
                                    {
                                        PopMessageUIItem.Show(4140);
                                    }
                                }, UINetData.Instance.SelfCorpInfo.CorpId, new List<UInt64> { m_detailInfo.Id });
                        }));
                }
            }
        }
        // The entry toggles on IsBanList. Adding a ban first asks for confirmation, and the local
        // flag flips only on RetCode 0.
        if (m_detailInfo.IsBanList)
        {
            listBtn.Add(LanguageManager.GetLanguage("1904"));
            listBtn.Add((Action)(() =>
            {
                NetworkUpdater.instance.DelBanList(err =>
                {
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success, false);
                        m_detailInfo.IsBanList = false;
                    }
                }, m_playerID);
            }));
        }
        else
        {
            listBtn.Add(LanguageManager.GetLanguage("1891"));
            listBtn.Add((Action)(() =>
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(1907), () =>
                {
                    NetworkUpdater.instance.AddBanList(err =>
                    {
                        if (err.RetCode == 0)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success, false);
                            m_detailInfo.IsBanList = true;
                        }
                    }, m_playerID);
                });
            }));
        }
        // The remark entry appears only when OnCheckFollow is true. Its callback wraps a non-empty
        // remark in parentheses, the same format DoRefresh uses, stores it locally and in
        // UINetData, and refreshes the relation page if it is open.
        if (OnCheckFollow() == true)
        {
            listBtn.Add(LanguageManager.GetLanguage("1896"));
            listBtn.Add((Action)(() =>
            {
                BeizhuUIPanel.Show(m_playerID, (string str) =>
                {
                    if (str.Length > 0)
                    {
                        m_beizhuName.text = string.Format("({0})", str);
                    }
                    else
                    {
                        m_beizhuName.text = string.Empty;
                    }
                    m_detailInfo.Remark = str;
                    UINetData.Instance.AddRemark(m_detailInfo.Id, str);
                    if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
                    {
                        RelationPanel.Instance.ReQuestCurPage();
                    }
                });
            }));
        }
        // The report part is skipped unless a clip URL exists and it has been heard since the last
        // OnShow.
        if (string.IsNullOrEmpty(m_detailInfo.AudienceUrl) || !AudioListened)
        {
            OtherUIPanel.Show(listUp, listBtn);
        }
        else
        {
            // A locally cached report avoids the request and adds a label whose action is null.
            if (UINetData.Instance.CheckReproted(m_detailInfo.Id.ToString()))
            {
                listBtn.Add(LanguageManager.GetLanguage("1930"));
                listBtn.Add(null);
                OtherUIPanel.Show(listUp, listBtn);
            }
            else
            {
                // The menu opens inside the callback, so it waits for the reply. A true Ret caches
                // the id and adds an entry with no action; false adds the report action. On error
                // the menu opens without a report entry.
                NetworkUpdater.instance.CheckReported((IsReportMsg msg, RetErrorMsg err) =>
                {
                    if (msg != null && err == null)
                    {
                        if (msg.Ret)
                        {
                            UINetData.Instance.AddReported(m_detailInfo.Id.ToString());
                            listBtn.Add(LanguageManager.GetLanguage("1930"));
                            listBtn.Add(null);
                        }
                        else
                        {
                            listBtn.Add(LanguageManager.GetLanguage("1919"));
                            listBtn.Add((Action)(() =>
                            {
                                ReportUIPanel.Show(ReprotType.Record, m_detailInfo.Id.ToString(), m_detailInfo.Account);
                            }));
                        }
                        OtherUIPanel.Show(listUp, listBtn);
                    }
                    else
                    {
                        OtherUIPanel.Show(listUp, listBtn);
                    }
                }, (int)ReprotType.Record, m_detailInfo.Id.ToString());
            }
        }
    }
    //------------播放声音---------------
    public void OnClickListen(GameObject go)
    {
        // Downloads the clip, then plays it only when the returned path is non-empty. The start
        // callback fades the indicator in and swaps the sprites, and the progress callback updates
        // the timer. The end callback restores the full length, reverses the fade and sets
        // AudioListened.
        DXLoad.instance.DownLoadAudio(m_detailInfo.AudienceUrl, (string audioUrl, byte[] byts) =>
        {
            Debuger.Log("播放地址:" + audioUrl);
            if (audioUrl != null && audioUrl != string.Empty)
            {
                PersonalHomePage.PlayAudio(audioUrl, m_detailInfo.AudienceTime, () =>
                {
                    m_isPlaying.PlayForward();
                    m_isSound.enabled = true;
                    m_isStop.enabled = false;
                }, (time) =>
                {
                    RefreshSoundTimer(time);
                }, () =>
                {
                    RefreshSoundTimer(m_detailInfo.AudienceTime);
                    m_isPlaying.PlayReverse();
                    m_isSound.enabled = false;
                    m_isStop.enabled = true;
                    AudioListened = true;

                });
            }
        });
        // The audience count request is sent immediately on click, whatever the download result.
        NetworkUpdater.instance.AddAudience((RetErrorMsg err) =>
        {
            if (err.RetCode == 0)
            {
                Debuger.Log("增加成功");
            }
        }, m_detailInfo.Id);
    }
    /// <summary>
    /// Shows seconds followed by a double quote, for example 15 becomes 15".
    /// </summary>
    private void RefreshSoundTimer(UInt32 currPlayTime)
    {
        m_soundtimer.text = currPlayTime.ToString() + '"';
    }
    //------------录制声音---------------
    public void OnClickRecord(GameObject go)
    {
        // Stops any playing clip before opening the record popup.
        PersonalHomePage.StopAudio();
        RecordPopUIPanel.Show();
    }
    public void OnClickJoinGame(GameObject go)
    {
        // Join and watch both pass the viewed player's id.
        NetworkUpdater.instance.LoginWithFriend(m_detailInfo.Id);
    }
    public void OnClickWatchGame(GameObject go)
    {
        NetworkUpdater.instance.LoginWatchFriend(m_detailInfo.Id);
    }
    public void OnClickVip(GameObject go)
    {
    }
    public void OnClickGotoLoverPage(GameObject go)
    {

        PersonalHomePage.Instance.GotoLoverlistPage();
    }
    #endregion

    //---------------------------------------

    public void OnClose()
    {
        for (int i = 0; i < max_headNum; ++i)
        {
            FansHeadItem fansItem = m_lstFansHeadItem[i];
            fansItem.m_obj.SetActive(false);
        }
        if (m_gameObj != null)
        {
            m_gameObj.SetActive(false);
        }
    }
    /// <summary>
    /// Redraws everything from m_detailInfo and UINetData.Instance.LoveList. The early return only
    /// detects that Init has not run; after Init, m_detailInfo must be set.
    /// </summary>
    public void DoRefresh()// 刷新现实
    {
        RetDetailInfo myInfo = m_detailInfo;
        if (m_fansNum == null)
        {
            return; // 数据没有拉回来
        }

        m_fansNum.text = myInfo.FansNum.ToString();
        m_followNum.text = myInfo.FollowNum.ToString();
        m_loveNum.text = myInfo.LoveNum.ToString();

        m_PlayerName.SetInfo(myInfo.VipCard, myInfo.VipLevel, myInfo.Account, myInfo.Icon, myInfo.PassIcon);
        m_beizhuName.text = string.IsNullOrEmpty(myInfo.Remark) ? string.Empty : string.Format("({0})", myInfo.Remark);
        m_XiaoHongHuaCount.text = myInfo.Flowers.ToString();
        m_ChuanQiCount.text = myInfo.Medals.ToString();
        // A positive Age is shown as age, unit text, "/", then the address; for example Age 20
        // gives "20" + unit + "/" + addr. An age of 0 shows only the address.
        string addr = ResNameTool.GetPlayerAddr(myInfo.Location, myInfo.Position);
        if (myInfo.Age > 0)
        {   // 实际年龄
            string age = myInfo.Age.ToString();
            m_hostAddr.text = age + LanguageManager.GetLanguage("1810") + "/" + addr;
        }
        else
        {
            m_hostAddr.text = addr;
        }

        // LoveNum is cast to int before it is formatted.
        m_totallovenum.text = LogicInterface.Instance.GetNumberOver10k((int)myInfo.LoveNum);

        GameObject male = _hostsex.transform.FindChild("hostmale").gameObject;
        GameObject fmale = _hostsex.transform.FindChild("hostfemale").gameObject;
        male.SetActive(false);
        fmale.SetActive(false);
        // Sex 0 shows the male child; any other value shows the female one.
        if (myInfo.Sex == 0)
        {
            male.SetActive(true);
        }
        else
        {
            fmale.SetActive(true);
        }

        // One or more remaining uses shows "xihuan_1"; zero shows "xihuan_2".
        if (myInfo.LoveUseNum >= 1)
        {
            m_loveIcon.spriteName = "xihuan_1";
        }
        else
        {
            m_loveIcon.spriteName = "xihuan_2";
        }
		// Only CorpStatus 2 shows the corp button; every other status shows the no-corp button.
		if (myInfo.CorpStatus == 2)
		{//已入队
			m_zhanduiBtn.SetActive(true);
			m_noZhanduiBtn.SetActive(false);

			m_ZDnameLabel.text = myInfo.CorpName;
			// The icon is filled in asynchronously when the download callback runs.
			DXLoad.instance.DownLoadZhanDuiIcon((int)myInfo.CorpCLogo, myInfo.CorpLogo, (tex) =>
			{
				m_ZDIconSp.mainTexture = tex;
			});
			// The level texture is looked up by name, for example CorpLevel 3 loads "zdbox_3".
			m_ZDLevelSp.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + myInfo.CorpLevel);
			// Only CorpMemType 0, 1 and 2 set the role label; other values leave its previous
			// text.
			if(myInfo.CorpMemType == 0)
			{
				m_ZDteamLabel.text = string.Format("({0})" , LanguageManager.GetLanguage((object)4475));
			}
			else if(myInfo.CorpMemType == 1)
			{
				m_ZDteamLabel.text = string.Format("({0})" , LanguageManager.GetLanguage((object)4476));
			}
            else if(myInfo.CorpMemType == 2)
            {
                m_ZDteamLabel.text = string.Format("({0})" , LanguageManager.GetLanguage((object)4477));
            }
			// The role label is placed right after the name label, the button is sized to the role
			// label's right edge plus 15, then shifted left by half that width. Example: name x 10
			// and width 100 put the role at 110; a role width of 40 gives width 165 and x -82,
			// since integer division truncates.
			m_ZDteamLabel.transform.localPosition = new Vector3(m_ZDnameLabel.transform.localPosition.x + m_ZDnameLabel.width,
			                                                    m_ZDteamLabel.transform.localPosition.y,0f);
			int width = (int)(m_ZDteamLabel.transform.localPosition.x + m_ZDteamLabel.width + 15);
			m_zhanduiBtn.GetComponent<UITexture>().width = width;
			Vector3 pos = m_zhanduiBtn.transform.localPosition;
			pos.x = -width / 2;
			m_zhanduiBtn.transform.localPosition = pos;
		}
		else
		{//未入队
			m_zhanduiBtn.SetActive(false);
			m_noZhanduiBtn.SetActive(true);
		}
        // Offline shows only for other players with OLState 0; one's own page always shows online.
        if (m_detailInfo.OLState == 0 && m_detailInfo.Id != LocalDataManager.ID)
        {
            OffLine();
        }
        else
        {
            OnLine();
        }
        for (int i = 0; i < max_headNum; ++i)
        {
            FansHeadItem fansItem = m_lstFansHeadItem[i];
            fansItem.m_obj.SetActive(false);
        }

        // The love list is copied and reversed, so its last entry fills slot 0. Each shown slot
        // gets the user's icon, id and online state.
        List<RetLoveList.LoveUser> lstUser = new List<RetLoveList.LoveUser>();
        for (int i = 0; i < UINetData.Instance.LoveList.Data.Count; ++i)
        {
            RetLoveList.LoveUser temp = UINetData.Instance.LoveList.Data[i];
            lstUser.Add(temp);
        }
        lstUser.Reverse();
        for (int i = 0; i < lstUser.Count; ++i)
        {
            RetLoveList.LoveUser temp = lstUser[i];
            FansHeadItem fansItem = m_lstFansHeadItem[i];
            fansItem.m_obj.SetActive(true);
            string name = _OPLogicBase.GetIconName(temp);
            _OPLogicBase.OnChangeUITexture(name, fansItem.m_fansPic);
            fansItem.m_playerID = temp.Id;
            if (temp.State == 0)
            {
                fansItem.OffLine();
            }
            else
            {
                fansItem.OnLine();
            }
        }
        // One's own page hides join, watch and other and shows the signature editor. onSubmit is
        // cleared first and SetSign is re-added inside the queued action after the value is filled
        // in, so repeated refreshes keep one submit handler.
        if (LocalDataManager.ID == m_detailInfo.Id)
        {
            m_joinGame.SetActive(false);
            m_watchGame.SetActive(false);
            m_otherBtn.SetActive(false);
            m_signSp.SetActive(true);
            m_signInput.gameObject.SetActive(true);
            m_locationBtn.SetActive(true);

            EventDelegate mDelegate = new EventDelegate(SetSign);
            m_signInput.onSubmit.Clear();
            m_hostWords.text = string.Empty;
            Loom.QueueOnOneAction(()=>{
                m_signInput.value = string.IsNullOrEmpty(myInfo.Sign) ? LanguageManager.GetLanguage("189") : myInfo.Sign;
                m_hostWords.text = m_signInput.value;
                m_signInput.onSubmit.Add(mDelegate);
            },false);
        }
        else
        {
            m_joinGame.SetActive(true);
            m_watchGame.SetActive(true);
            m_otherBtn.SetActive(true);
            m_signSp.SetActive(false);
            m_signInput.gameObject.SetActive(false);
            m_locationBtn.SetActive(false);
            LogicInterface.Instance.OnChildChangeLabel(m_joinGame, "UILabel_20", LanguageManager.GetLanguage("1844"));
            LogicInterface.Instance.OnChildChangeLabel(m_watchGame, "UILabel_20", LanguageManager.GetLanguage("111"));
            m_hostWords.text = string.IsNullOrEmpty(myInfo.Sign) ? LanguageManager.GetLanguage("189") : myInfo.Sign;
        }
    }
    //------------------
    public void OnSetLoverList(RetLoveList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        UINetData.Instance.LoveList = msg;
        OnShow();
    }
    /// <summary>
    /// Returns until Init has set m_btnAddFollow. It also publishes the id to
    /// PersonalHomePage.m_playerID.
    /// </summary>
    public void OnSetSelfDetail(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        if (m_btnAddFollow == null)
        {
            return;
        }
        m_detailInfo = msg;
        m_playerID = msg.Id;
        PersonalHomePage.m_playerID = m_playerID;
        m_btnAddFollow.SetActive(true);

        // On one's own page the message also becomes SelfPlayerDetailInfo, which OnSetSign reads
        // to roll back. The listen button moves to x 217 here and to 137 on other pages.
        if (LocalDataManager.ID == m_playerID)
        {
            m_btnAddFollow.SetActive(false);
            m_btnSingleChat.SetActive(false);
            UINetData.Instance.SelfPlayerDetailInfo = msg;
            _btnHadSound.transform.localPosition = new Vector3(217, _btnHadSound.transform.localPosition.y, _btnHadSound.transform.localPosition.z);
            _btnSound.SetActive(true);
            m_otherBtn.SetActive(false);
        }
        else
        {
            m_otherBtn.SetActive(true);
            _btnSound.SetActive(false);
            m_btnSingleChat.SetActive(true);
            _btnHadSound.transform.localPosition = new Vector3(137, _btnHadSound.transform.localPosition.y, _btnHadSound.transform.localPosition.z);
        }
        RefreshSoundTimer(m_detailInfo.AudienceTime);
        m_soundPlayTimes.text = LanguageManager.GetLanguage("1811") + " : " + m_detailInfo.AudienceNum.ToString();
        // Without a clip URL, the play count and listen button are hidden and the "redhot" child
        // of the record button is shown.
        if (m_detailInfo.AudienceUrl == null || m_detailInfo.AudienceUrl == string.Empty)
        {
            m_soundPlayTimes.gameObject.SetActive(false);
            _btnHadSound.SetActive(false);
            LogicInterface.Instance.OnChildShowOneHideSingle(_btnSound, "redhot", true);
        }
        else
        {
            m_soundPlayTimes.gameObject.SetActive(true);
            _btnHadSound.SetActive(true);
            LogicInterface.Instance.OnChildShowOneHideSingle(_btnSound, "redhot", false);
        }

        // Both requests answer through callbacks: OnGetFollowMe sets the follow button and
        // OnSetLoverList shows the page.
        NetworkUpdater.instance.HttpCheckFollowsEx(OnGetFollowMe, LocalDataManager.ID, m_detailInfo.Id);
        NetworkUpdater.instance.RetGetLoveList(OnSetLoverList, m_playerID, 1, 6, 1); // 获得爱慕列表
    }
    #region 关注状态相关
    /// <summary>
    /// Ignores errors, null replies and a null list. It scans for the entry whose id matches the
    /// viewed player, maps its type to a sprite name (any unmatched type keeps "Sprite1"), stores
    /// the name and shows only that child.
    /// </summary>
    public void OnGetFollowMe(RetCheckFollows msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        RetCheckFollows data = msg;
        if (data.Follows == null)
        {
            return;
        }

        for (int i = 0; i < data.Follows.Count; ++i)
        {
            RetCheckFollows.FollowFlag t = data.Follows[i];
            if (t.Id == m_detailInfo.Id)
            {
                curFollowType = (FollowType)t.FType;

                // 暂时为了直接改关系文字，先用下面的方法手动改sprite名字
                string name = "Sprite1";
                if (curFollowType == FollowType.MeFollowYou)
                {
                    name = "Sprite4";
                }
                if (curFollowType == FollowType.MeAndYou)
                {
                    name = "Sprite3";
                }
                if (curFollowType == FollowType.NotFollow)
                {
                    name = "Sprite2";
                }
                if (curFollowType == FollowType.YoFollowMe)
                {
                    name = "Sprite1";
                }
                m_strSpriteName = name;
                LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, name);
            }
        }
    }
    // 主要处理客户端的playertween,放在点击时 点击关注回调之前进行，这样可以显示关注动画
    public void OnChangeFollowClient(string name)
    {
        string newName = string.Empty;
        if (name == "Sprite1")
        {
            newName = "Sprite3";
        }
        else
            if (name == "Sprite3")
        {
            newName = "Sprite1";
        }
        else
            if (name == "Sprite2")
        {
            newName = "Sprite4";
        }
        else
                if (name == "Sprite4")
        {
            newName = "Sprite2";
        }

        LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, newName);
    }
    /// <summary>
    /// Its result decides between follow and unfollow in OnClickFollow and whether OnClickOther
    /// offers the remark entry.
    /// </summary>
    public bool OnCheckFollow()
    {
        return FollowMgr.Instance.OnCheckCancelFollow(curFollowType);
    }
    #endregion


    #region 爱心相关

    /// <summary>
    /// Receives the viewed player's fresh detail. When LoveUseNum is zero or below and the tip flag
    /// is 0, a confirmation box opens whose OK runs OnPushAddLove; in every other case it sends
    /// directly. The log line reads SelfPlayerDetailInfo, so that must already be set.
    /// </summary>
    public void OnCheckPushAddLove(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        Debuger.Log("UINetData.Instance.SelfPlayerDetailInfo.LoveUseNum:" + UINetData.Instance.SelfPlayerDetailInfo.LoveUseNum);
        if (msg.LoveUseNum <= 0)
        {
            if (LocalDataManager.IsLoveUseNumTip == 0)
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1), OnPushAddLove, OnCancel, false, null, true, true);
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
    /// <summary>
    /// If the box's select toggle is on, the tip flag becomes 1 and later adds skip the box. The
    /// navigation runs right after the request is sent, without waiting for OnSetLoveNum.
    /// </summary>
    public void OnPushAddLove()
    {
        if (MessageBoxUIPanel.minstance != null && MessageBoxUIPanel.instance.bIsSelect)
        {
            LocalDataManager.IsLoveUseNumTip = 1;
        }
        NetworkUpdater.instance.RetAddLove(OnSetLoveNum, m_playerID);
        PersonalHomePage.Instance.GotoHostLovePage(m_playerID);
    }
    public void OnCancel()
    {
    }
    #endregion
    /// <summary>
    /// Online and OffLine each activate one of two named child sprites and deactivate the other.
    /// </summary>
    public void OnLine()
    {
        GameObject OnlineOBJ = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject OfflineOBJ = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        OnlineOBJ.SetActive(true);
        OfflineOBJ.SetActive(false);
    }
    public void OffLine()
    {
        GameObject OnlineOBJ = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject OfflineOBJ = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        OnlineOBJ.SetActive(false);
        OfflineOBJ.SetActive(true);
    }

    /// <summary>
    /// Runs on submit from the editor DoRefresh sets up. It trims the input, rejects empty or
    /// unsafe text with a warning, and otherwise sends the new signature.
    /// </summary>
    public void SetSign()
    {
        m_signInput.value = UICenter.Trim(m_signInput.value);
        if (string.IsNullOrEmpty(m_signInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Warning, false);
            return;
        }
        if (!unsafeconfig.CheckTextSafe(m_signInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("181"), PopMessageUIItem.PopType.Warning, false);
            return;
        }
        NetworkUpdater.instance.HttpReqSetUserSign(OnSetSign, m_signInput.value);
    }
    /// <summary>
    /// On failure the input reverts to the stored signature, or the fallback text; on success the
    /// new value becomes the stored signature.
    /// </summary>
    private void OnSetSign(RetErrorMsg msg)
    {
        if((int)msg.RetCode != 0)
        {
            string sign = UINetData.Instance.SelfPlayerDetailInfo.Sign;
            m_signInput.value = string.IsNullOrEmpty(sign) ? LanguageManager.GetLanguage("189") : sign;
            return;
        }
        UINetData.Instance.SelfPlayerDetailInfo.Sign = m_signInput.value;
        PopMessageUIItem.Show(LanguageManager.GetLanguage("245"), PopMessageUIItem.PopType.Success, false);
    }
    /// <summary>
    /// Location and head-frame changes open only on one's own page; ChangeHeadProp gets DoRefresh
    /// as its callback to redraw afterwards.
    /// </summary>
    private void OnOpenLBS(GameObject go)
    {
        if (LocalDataManager.ID == m_detailInfo.Id)
        {
            LBSPopPanel.Show();
        }
    }
    private void OnChangeHeadProp(GameObject go)
    {
        if (LocalDataManager.ID == m_detailInfo.Id)
        {
            ChangeHeadProp.Show(DoRefresh);
        }
    }
	/// <summary>
	/// Opens with the viewed player's CorpId, which can be 0.
	/// </summary>
	private void OnZhanDuiHandler(GameObject go)
	{
		ZhanDuiMainPanel.Show(m_detailInfo.CorpId);
	}
}
