/*
 * Drives the watch-selection screen with four tabs, one per GuanZhanType. Open selects the first
 * tab. Each tab click switches the type, underlines that tab's label and requests a list from
 * NetworkUpdater. Player and corp lists fill a two-card versus layout in Content_1; hot-player and
 * anchor lists fill up to three cards in Content_2. Each tab's last reply is kept so the next
 * request for it can send that RoomId and a pipe-joined id list. A sequence counter drops replies
 * made stale by a newer request, and the "random" button is throttled.
 */
using UnityEngine;
using System;
using usercmd;

public class GuanZhanPanel : BaseUIPanel
{
    /// <summary>
    /// 當前觀戰類型
    /// </summary>
    GuanZhanType currGuanZhanType;
    /// <summary>
    /// None is the default field value; none of the request, label or random-label branches handle
    /// it.
    /// </summary>
    public enum GuanZhanType
    {
        None = 0,
        /// <summary>
        /// 觀戰高手
        /// </summary>
        WatchPlayer = 1,
        /// <summary>
        /// 觀戰戰隊
        /// </summary>
        WatchCorp = 2,
        /// <summary>
        /// 觀戰人氣主播或高手
        /// </summary>
        WatchHotPlayer = 3,
        /// <summary>
        /// 觀戰主播
        /// </summary>
        WatchAnchor = 4,
    }

    /// <summary>
    /// Tab labels, each paired with the enum value of the same number (1–4) through its click
    /// handler.
    /// </summary>
    UILabel TopLabel_1, TopLabel_2, TopLabel_3, TopLabel_4;
    GameObject Item;

    UILabel RandomLabel;
    /// <summary>
    /// The "another batch" button; it is hidden until a reply with at least one entry arrives.
    /// </summary>
    GameObject RandomGO;

    GameObject vsSp;
    #region TopView
    /// <summary>
    /// Three cards inside Content_2, filled in order for the hot-player and anchor tabs.
    /// </summary>
    GameObject item_1,
                item_2,
                item_3;
    #endregion
    /// <summary>
    /// Played and shown only when a reply holds zero entries.
    /// </summary>
    TweenAlpha NoDataTween;

    /// <summary>
    /// 用於重新獲取數據請求
    /// </summary>
    WatchedPlayerList watchedPlayerList;
    /// <summary>
    /// The last successful reply for each tab; null until that tab's first reply. GetRoomID and
    /// GetIdlist read these to build the next request.
    /// </summary>
    PlayerCorpList PlayerCorpList;
    HotGameRoom hotGameRoom;
    AncherPlayerList ancherPlayerList;

    /// <summary>
    /// The versus pair shown inside Content_1 for the player and corp tabs.
    /// </summary>
    GameObject ItemVs_1, ItemVs_2;
    GameObject Content_1, Content_2;

    /// <summary>
    /// Reads UIReference slots 0, 2–5 and 7–17; slots 1 and 6 are not touched here.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            //退回
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                UICenter.instance.ChangePanel(UIPanelType.GameName);
            };

            //视角高手
            TopLabel_1 = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = TopClick1;
            //视角战队
            TopLabel_2 = r.ObjectList[3].GetComponent<UILabel>();
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = TopClick2;
            //人气主播
            TopLabel_3 = r.ObjectList[4].GetComponent<UILabel>();
            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = TopClick3;
            //主播
            TopLabel_4 = r.ObjectList[5].GetComponent<UILabel>();
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = TopClick4;

            item_1 = r.ObjectList[15];
            // Activating before AddComponent makes the GuanZhanContentItem Awake run immediately
            // and wire its children; all three cards are hidden again afterwards.
            item_1.SetActive(true);
            item_1.AddComponent<GuanZhanContentItem>();

            item_2 = r.ObjectList[16];
            item_2.SetActive(true);
            item_2.AddComponent<GuanZhanContentItem>();

            item_3 = r.ObjectList[17];
            item_3.SetActive(true);
            item_3.AddComponent<GuanZhanContentItem>();

            item_1.SetActive(false);
            item_2.SetActive(false);
            item_3.SetActive(false);

            RandomGO = r.ObjectList[7];
            RandomGO.SetActive(false);
            // Clicks on the random button pass through the 1.5 second throttle in GetGuanZhanInfo.
            r.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = RandomHandler;

            //随机换一批
            RandomLabel = r.ObjectList[8].GetComponent<UILabel>();

            vsSp = r.ObjectList[9];

            NoDataTween = r.ObjectList[10].GetComponent<TweenAlpha>();

            ItemVs_1 = r.ObjectList[11];
            // These cards are not toggled first, so their Awake runs now only if the object is
            // already active in the hierarchy; otherwise it runs on first activation.
            ItemVs_1.AddComponent<GuanZhanContentItem>();
            ItemVs_2 = r.ObjectList[12];
            ItemVs_2.AddComponent<GuanZhanContentItem>();

            Content_1 = r.ObjectList[13];
            Content_1.SetActive(false);
            Content_2 = r.ObjectList[14];
            Content_2.SetActive(false);
        }
    }

    public override void Open()
    {
        base.Open();
        // The type starts as None, so on the first open this click passes its check and fetches
        // the player list.
        TopClick1(null);
    }

    /// <summary>
    /// 克隆子物体
    /// </summary>
    /// <param name="sourceItem"></param>
    /// <returns></returns>
    GameObject InstantiateObj(GameObject sourceItem)
    {
        // The clone is reparented under the source's parent; setting transform.parent keeps the
        // world transform, so localScale is reset to 1 afterwards.
        GameObject item = UnityEngine.Object.Instantiate(sourceItem) as GameObject;
        item.transform.parent = sourceItem.transform.parent;
        item.transform.localScale = Vector3.one;
        return item;
    }

    #region Click
    void RandomHandler(GameObject go)
    {
        GetGuanZhanInfo(true);
    }
    /// <summary>
    /// Each tab handler acts only when the type actually changes, so clicking the current tab
    /// neither reloads nor moves the underline.
    /// </summary>
    void TopClick1(GameObject go)
    {
        if(currGuanZhanType != GuanZhanType.WatchPlayer)
        {
            currGuanZhanType = GuanZhanType.WatchPlayer;
            RefreshLabel();
            GetGuanZhanInfo();
        }
    }
    void TopClick2(GameObject go)
    {
        if(currGuanZhanType != GuanZhanType.WatchCorp)
        {
            currGuanZhanType = GuanZhanType.WatchCorp;
            RefreshLabel();
            GetGuanZhanInfo();
        }
    }
    void TopClick3(GameObject go)
    {
        if(currGuanZhanType != GuanZhanType.WatchHotPlayer)
        {
            currGuanZhanType = GuanZhanType.WatchHotPlayer;
            RefreshLabel();
            GetGuanZhanInfo();
        }
    }
    void TopClick4(GameObject go)
    {
        if(currGuanZhanType != GuanZhanType.WatchAnchor)
        {
            currGuanZhanType = GuanZhanType.WatchAnchor;
            RefreshLabel();
            GetGuanZhanInfo();
        }
    }

    /// <summary>
    /// Resets all four labels to plain text, then wraps the current tab in NGUI's [u] underline
    /// markup; with None, no label is underlined.
    /// </summary>
    void RefreshLabel()
    {
        TopLabel_1.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000381);
        TopLabel_2.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000382);
        TopLabel_3.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000383);
        TopLabel_4.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000384);
        switch(currGuanZhanType)
        {
            case GuanZhanType.WatchPlayer:
                TopLabel_1.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage((int)DownTxtType.DTT_10000381));
                break;
            case GuanZhanType.WatchCorp:
                TopLabel_2.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage((int)DownTxtType.DTT_10000382));
                break;
            case GuanZhanType.WatchHotPlayer:
                TopLabel_3.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage((int)DownTxtType.DTT_10000383));
                break;
            case GuanZhanType.WatchAnchor:
                TopLabel_4.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage((int)DownTxtType.DTT_10000384));
                break;
        }
    }

    /// <summary>
    /// True during the 1.5 second lockout after a random click; tab clicks skip this check.
    /// </summary>
    bool clickDelay = false;
    /// <summary>
    /// Each request takes the next value, and its callback keeps the reply only if no newer request
    /// has started. Example: tab 1 sends seq 1, tab 2 then sends seq 2; when the reply for seq 1
    /// arrives, 1 != 2 and it is dropped.
    /// </summary>
    int requestSeq = 0;

    /// <summary>
    /// 重新获取观战数据
    /// </summary>
    void GetGuanZhanInfo(bool isNeedDelay = false)
    {
        if(isNeedDelay)
        {
            // A second random click inside the lockout is ignored, and no request is sent.
            if(clickDelay)
                return;

            clickDelay = true;
            // The flag is cleared by the queued action after the 1.5 delay, which re-enables the
            // random button.
            Loom.QueueOnMainThread(() =>
            {
                clickDelay = false;
            }, 1.5f);
        }

        int seq = ++requestSeq;
        // Everything is hidden before the request goes out. A reply with an error, or with null
        // info, does nothing, so the panel stays blank in that case.
        Content_1.SetActive(false);
        Content_2.SetActive(false);
        NoDataTween.gameObject.SetActive(false);
        item_1.SetActive(false);
        item_2.SetActive(false);
        item_3.SetActive(false);
        // The components are looked up now and captured by the reply callbacks below.
        GuanZhanContentItem contentItem_1 = item_1.GetComponent<GuanZhanContentItem>();
        GuanZhanContentItem contentItem_2 = item_2.GetComponent<GuanZhanContentItem>();
        GuanZhanContentItem contentItem_3 = item_3.GetComponent<GuanZhanContentItem>();

        GuanZhanContentItem contentItemVs_1 = ItemVs_1.GetComponent<GuanZhanContentItem>();
        GuanZhanContentItem contentItemVs_2 = ItemVs_2.GetComponent<GuanZhanContentItem>();

        if(currGuanZhanType == GuanZhanType.WatchPlayer)
        {
            // GetRoomID and GetIdlist are evaluated now, from the previous stored reply of this
            // tab; they give 0 and an empty string on the first request.
            NetworkUpdater.instance.RetWatchGetPlayerList(
                (WatchedPlayerList info, RetErrorMsg err) =>
                {
                    if(info != null && err == null)
                    {
                        // Unity's overloaded == makes a destroyed Content_1 compare equal to null,
                        // so a reply arriving after the panel is gone is dropped.
                        if(Content_1 == null || seq != requestSeq)
                        {
                            return;
                        }
                        // Stored before the count check, so even a short list supplies the room
                        // and ids for the next request.
                        watchedPlayerList = info;
                        // With fewer than two players the versus layout stays hidden. With 1
                        // player, RefreshPanel still shows the random button but no content; with
                        // 0, the no-data tween plays.
                        if(info.PlayerList.Count >= 2)
                        {
                            SoundManager.instance.PlayEvent("Ui_WatchGame");
                            // Activating Content_1 before SetInfo makes sure the versus cards are
                            // active, so their Awake has run and their children are wired.
                            Content_1.SetActive(true);
                            contentItemVs_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                            contentItemVs_2.SetInfo(info.PlayerList[1], currGuanZhanType);
                            // Turning the object off and on again runs OnDisable and OnEnable on
                            // its children after the new data is in place.
                            Content_1.SetActive(false);
                            Content_1.SetActive(true);
                        }
                        RefreshPanel(info.PlayerList.Count);
                    }
                }, GetRoomID(), GetIdlist());
        }
        else if(currGuanZhanType == GuanZhanType.WatchCorp)
        {
            NetworkUpdater.instance.RetWatchGetCorpList(
                (PlayerCorpList info, RetErrorMsg err) =>
                {
                    if(info != null && err == null)
                    {
                        if(Content_1 == null || seq != requestSeq)
                        {
                            return;
                        }

                        PlayerCorpList = info;
                        // Same rule as the player tab: at least two corps are needed to fill the
                        // versus pair.
                        if(info.CorpList.Count >= 2)
                        {
                            SoundManager.instance.PlayEvent("Ui_WatchGame");
                            Content_1.SetActive(true);
                            contentItemVs_1.SetInfo(info.CorpList[0], currGuanZhanType);
                            contentItemVs_2.SetInfo(info.CorpList[1], currGuanZhanType);
                            Content_1.SetActive(false);
                            Content_1.SetActive(true);
                        }
                        RefreshPanel(info.CorpList.Count);
                    }
                }, GetRoomID(), GetIdlist());
        }
        else if(currGuanZhanType == GuanZhanType.WatchHotPlayer)
        {
            NetworkUpdater.instance.RetWatchGetHotPlayers(
                (HotGameRoom info, RetErrorMsg err) =>
                {
                    if(info != null && err == null)
                    {
                        if(Content_2 == null || seq != requestSeq)
                        {
                            return;
                        }
                        // Played for every accepted reply, including an empty one, before the
                        // count is checked.
                        SoundManager.instance.PlayEvent("Ui_WatchGame_Renqi");
                        Content_2.SetActive(true);
                        hotGameRoom = info;
                        // Fills one card per entry up to three; entries past the third are
                        // ignored. With zero entries Content_2 is shown but empty, and
                        // RefreshPanel plays the no-data tween.
                        if(info.PlayerList.Count == 1)
                        {
                            item_1.SetActive(true);
                            contentItem_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                        }
                        else if(info.PlayerList.Count == 2)
                        {
                            item_1.SetActive(true);
                            item_2.SetActive(true);
                            contentItem_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                            contentItem_2.SetInfo(info.PlayerList[1], currGuanZhanType);
                        }
                        else if(info.PlayerList.Count >= 3)
                        {
                            item_1.SetActive(true);
                            item_2.SetActive(true);
                            item_3.SetActive(true);
                            contentItem_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                            contentItem_2.SetInfo(info.PlayerList[1], currGuanZhanType);
                            contentItem_3.SetInfo(info.PlayerList[2], currGuanZhanType);
                        }
                        RefreshPanel(info.PlayerList.Count);
                    }
                }, GetRoomID(), GetIdlist());
        }
        else if(currGuanZhanType == GuanZhanType.WatchAnchor)
        {
            NetworkUpdater.instance.RetWatchGetAnchorList(
                (AncherPlayerList info, RetErrorMsg err) =>
                {
                    if(info != null && err == null)
                    {
                        if(Content_2 == null || seq != requestSeq)
                        {
                            return;
                        }
                        // Unlike the hot-player branch, no sound event is played here.
                        Content_2.SetActive(true);
                        ancherPlayerList = info;
                        if(info.PlayerList.Count == 1)
                        {
                            item_1.SetActive(true);
                            contentItem_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                        }
                        else if(info.PlayerList.Count == 2)
                        {
                            item_1.SetActive(true);
                            item_2.SetActive(true);
                            contentItem_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                            contentItem_2.SetInfo(info.PlayerList[1], currGuanZhanType);
                        }
                        else if(info.PlayerList.Count >= 3)
                        {
                            item_1.SetActive(true);
                            item_2.SetActive(true);
                            item_3.SetActive(true);
                            contentItem_1.SetInfo(info.PlayerList[0], currGuanZhanType);
                            contentItem_2.SetInfo(info.PlayerList[1], currGuanZhanType);
                            contentItem_3.SetInfo(info.PlayerList[2], currGuanZhanType);
                        }
                        
                        RefreshPanel(info.PlayerList.Count);
                    }
                }, GetRoomID(), GetIdlist());
        }
    }

    /// <summary>
    /// 返回获取指定房间Id
    /// </summary>
    /// <returns></returns>
    private ulong GetRoomID()
    {
        // Returns the RoomId of the current tab's last reply, or 0 when that tab has no reply yet
        // or the type is None.
        switch(currGuanZhanType)
        {
            case GuanZhanType.WatchPlayer:
                if(watchedPlayerList != null)
                {
                    return watchedPlayerList.RoomId;
                }
                else
                {
                    return 0;
                }

            case GuanZhanType.WatchCorp:
                if(PlayerCorpList != null)
                {
                    return PlayerCorpList.RoomId;
                }
                else
                {
                    return 0;
                }

            case GuanZhanType.WatchHotPlayer:
                if(hotGameRoom != null)
                {
                    return hotGameRoom.RoomId;
                }
                else
                {
                    return 0;
                }

            case GuanZhanType.WatchAnchor:
                if(ancherPlayerList != null)
                {
                    return ancherPlayerList.RoomId;
                }
                else
                {
                    return 0;
                }
        }
        return 0;
    }
    /// <summary>
    /// 获取当前观战人气战队列表Id
    /// </summary>
    /// <returns></returns>
    private string GetIdlist()
    {
        // Builds a "|"-separated id list from the current tab's last reply: UIDs 11, 22, 33 give
        // "|11|22|33", and Substring(1) trims this to "11|22|33". An empty list or no reply yields
        // an empty string.
        string rtn = string.Empty;
        switch(currGuanZhanType)
        {
            case GuanZhanType.WatchPlayer:
                if(watchedPlayerList != null)
                {
                    foreach(var v in watchedPlayerList.PlayerList)
                    {
                        rtn += "|" + v.UID.ToString();
                    }
                    if(!string.IsNullOrEmpty(rtn))
                    {
                        rtn = rtn.Substring(1);
                    }
                }
                return rtn;


            case GuanZhanType.WatchCorp:
                if(PlayerCorpList != null)
                {
                    foreach(var v in PlayerCorpList.CorpList)
                    {
                        // Corps contribute their CorpId instead of a UID.
                        rtn += "|" + v.CorpId.ToString();
                    }
                    if(!string.IsNullOrEmpty(rtn))
                    {
                        rtn = rtn.Substring(1);
                    }
                }
                return rtn;

            case GuanZhanType.WatchHotPlayer:
                if(hotGameRoom != null)
                {
                    foreach(var v in hotGameRoom.PlayerList)
                    {
                        rtn += "|" + v.UID.ToString();
                    }

                    if(!string.IsNullOrEmpty(rtn))
                    {
                        rtn = rtn.Substring(1);
                    }
                }
                return rtn;

            case GuanZhanType.WatchAnchor:
                if(ancherPlayerList != null)
                {
                    foreach(var v in ancherPlayerList.PlayerList)
                    {
                        rtn += "|" + v.UID.ToString();
                    }
                    if(!string.IsNullOrEmpty(rtn))
                    {
                        rtn = rtn.Substring(1);
                    }
                }
                return rtn;
        }
        return rtn;
    }


    /// <summary>
    /// Sets the random button's text by tab group (it stays unchanged for None), then shows either
    /// the no-data tween or the random button depending on whether count is zero.
    /// </summary>
    void RefreshPanel(int count)
    {
        if(currGuanZhanType == GuanZhanType.WatchPlayer || currGuanZhanType == GuanZhanType.WatchCorp)
        {
            RandomLabel.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000385);
        }
        else if(currGuanZhanType == GuanZhanType.WatchHotPlayer || currGuanZhanType == GuanZhanType.WatchAnchor)
        {
            RandomLabel.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000037);
        }
        //没有数据
        if(count == 0)
        {
            // The tween object is activated before PlayForward so the fade is visible.
            NoDataTween.gameObject.SetActive(true);
            NoDataTween.PlayForward();
            RandomGO.SetActive(false);
        }
        else
        {
            NoDataTween.gameObject.SetActive(false);
            RandomGO.SetActive(true);
        }
    }
    #endregion
}
