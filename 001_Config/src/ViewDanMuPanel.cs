/*
 * Shows live danmaku as labels that scroll right to left across stacked lanes, and holds a send
 * box, a capped "latest" list and a love button. Each Update, CheckBarrage takes at most one
 * queued Barrage from UINetData.BarrageList, gets a label from a recycle queue, and GetRoadIndex
 * picks its lane and stores its speed in the GameObject name. UpdateBarrage then moves the label
 * left at that speed, and a delayed callback returns it to the recycle queue. Open and the static
 * OnSetting reset or toggle the panel through the static instance. The love button runs a chain of
 * HTTP calls: detail info, then weekly love count, then add-love.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;

public class ViewDanMuPanel : BasePanel
{
    UIInput InputLable;
    Transform ShowHideArrow;
    TweenPosition InputRootTween;
    GameObject DanMuLable;
    UISprite LateDanMuSp;

    UISprite LoveSp;
    UILabel LoveNumLabel;

    GameObject lateDanMuItem;
    GameObject lateDanMuScrollView;
    GameObject SelfGo;

    UIPopupList ShortcutChatPop;


    /// <summary>
    /// Overwritten in Awake from the UI root height, so this value only holds until Awake runs.
    /// </summary>
    int RoadCount = 12;
    /// <summary>
    /// Spawn x of every new label, to the right of the visible area.
    /// </summary>
    int RoadStartX = 570;

    int RoadStartY = 0;
    /// <summary>
    /// Divisor in GetRoadIndex: a label's speed is (label width + ScreenWith) / MoveTime, so a
    /// wider label gets a higher speed.
    /// </summary>
    float MoveTime = 13;


    /// <summary>
    /// Overwritten in Awake with the screen width in UI units.
    /// </summary>
    float ScreenWith = 1136;

    /// <summary>
    /// Upper bound on instantiated "latest" list items; past it the oldest item is rewritten
    /// instead.
    /// </summary>
    int ItemCacheCount = 30;


    int ItemCacheIndex = 0;

    List<List<UILabel>> RoadBarrageList = new List<List<UILabel>>();//每一跑道上的弹幕
    List<GameObject> BarrageList = new List<GameObject>();//弹幕
    Queue<GameObject> DestoryedQueue = new Queue<GameObject>();//已销毁弹幕

    Queue<LateDanMuItem> lateDanMuItemQueue = new Queue<LateDanMuItem>();

    bool isShowLateList = false;

    Vector3 sourceLateDanMuVec3;

    UILabel tempLable;

    /// <summary>
    /// Set in Awake and read by the static OnSetting.
    /// </summary>
    static ViewDanMuPanel instance;

    /// <summary>
    /// Eight localized texts for the shortcut popup, fetched when the panel object is constructed.
    /// </summary>
    string[] ShortcutChatString = new string[8] { LanguageManager.GetLanguage(4511), LanguageManager.GetLanguage(4512), LanguageManager.GetLanguage(4513),
                                                LanguageManager.GetLanguage(4514) ,LanguageManager.GetLanguage(4515),LanguageManager.GetLanguage(4516),
                                                 LanguageManager.GetLanguage(4517),LanguageManager.GetLanguage(4518)};
	/// <summary>
	/// Binds UIReference.ObjectList by fixed index, so reordering that list breaks every binding.
	/// It then sizes the lanes to the UI root and hides the latest list.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

        instance = this;

        SelfGo = this.gameObject;
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {

            // The arrow's rotation doubles as the open/closed state that ShowHideClick reads.
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = ShowHideClick;

            InputRootTween = reference.ObjectList[1].GetComponent<TweenPosition>();
            InputLable = reference.ObjectList[2].GetComponent<UIInput>();
            ShowHideArrow = reference.ObjectList[3].transform;
            reference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = SendClick;
            //弹幕lable
            DanMuLable = reference.ObjectList[5];
            InputLable.defaultText = LanguageManager.GetLanguage(1974);
            //获取最新弹幕
            reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = LateDanMuClick;
            LateDanMuSp = reference.ObjectList[7].GetComponent<UISprite>();

            //喜欢按钮
            reference.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = LoveClick;
            LoveSp = reference.ObjectList[9].GetComponent<UISprite>();
            LoveNumLabel = reference.ObjectList[10].GetComponent<UILabel>();

            lateDanMuItem = reference.ObjectList[11];
            lateDanMuItem.AddComponent<LateDanMuItem>();
            lateDanMuScrollView = reference.ObjectList[12];

            // Saved so LateDanMuShowHideFunc can move the list back after hiding it far off
            // screen.
            sourceLateDanMuVec3 = lateDanMuScrollView.transform.localPosition;

            GameObject luveLateGo = ResManager.GetGameObj("LateDanMuloveList");
            luveLateGo.AddComponent<LateDanMuLoveList>().SetPanelType(LateDanMuLoveList.PanelType.LookPlayerGame);
            luveLateGo.transform.parent = transform;
            luveLateGo.transform.localScale = Vector3.one;
            luveLateGo.transform.localPosition = new Vector3(-549, -68, 0);


            ShortcutChatPop = reference.ObjectList[13].GetComponent<UIPopupList>();
            ShortcutChatPop.Clear();
            for (int i = 0; i < ShortcutChatString.Length; i++)
            {
                ShortcutChatPop.AddItem(ShortcutChatString[i]);
            }
            // The first onChange callback is not sent; see ShortcutChatClick.
            ShortcutChatPop.onChange.Add(new EventDelegate(ShortcutChatClick));
        }

        // Lane count scales with UI height: activeHeight 640 gives 13 lanes, and 1280 gives 26.
        RoadCount = Mathf.RoundToInt(13 * UIRoot.list[0].activeHeight / 640);

        // Aspect ratio times UI height. For example, 1920x1080 with activeHeight 640 gives about
        // 1137.8.
        ScreenWith = Screen.width * 1.0f / (Screen.height) * UIRoot.list[0].activeHeight;
        // Top lane y, for example 292 at activeHeight 640. Lower lanes step down by 42 in
        // CheckBarrage.
        RoadStartY = UIRoot.list[0].activeHeight / 2 - 28;

        for (int i = 0; i < RoadCount; i++)
        {
            RoadBarrageList.Add(new List<UILabel>());
        }
        // isShowLateList starts false, so this parks the latest list off screen.
        LateDanMuShowHideFunc();
	}

    /// <summary>
    /// Slides the input in, which only happens when LocalDataManager.DanMuOpen is set. It then
    /// drops on-screen and pending barrages and requests self detail info. The love count and
    /// sprite are filled when the reply reaches OnSetLoveSpDefault.
    /// </summary>
    public override void Open()
    {
        InputRootTween.gameObject.SetActive(true);
       
        OpenInput();
        InputLable.value = string.Empty;
        ClearBarrage();
        // This only resets ItemCacheIndex; existing latest-list items stay.
        ClearLateDanMuList();
        NetManager.instance.NeedLoading = false;
        NetworkUpdater.instance.HttpReqDetailInfo(OnSetLoveSpDefault, PlayerManager.instance.SelfPlayerID);
    }

    public override void Close()
    {
        InputRootTween.gameObject.SetActive(false);
        ClearBarrage();
    }

    public override void Update()
    {
        base.Update();
        CheckBarrage();
        UpdateBarrage();
    }

    /// <summary>
    /// If the setting is off and wait is true, the input slides closed first and Close runs 0.5 s
    /// later. Otherwise Close runs at once.
    /// </summary>
    public static void OnSetting(bool wait = false)
    {
        if(instance != null)
        {
            if (LocalDataManager.DanMuOpen) 
            {
                instance.Open();
            }
            else if (wait)//开启了输入框后面变换了开关设置
            {
                instance.CloseInput();
                Loom.QueueOnMainThread(() =>
                {
                    instance.Close();
                }, 0.5f);
            }
            else
            {
                instance.Close();
            }
        }
    }

    #region 弹幕

    /// <summary>
    /// 弹幕
    /// </summary>
    void CheckBarrage()
    {
			// At most one barrage is consumed per frame, so a burst from the network is spread
			// over several frames.
			if(UINetData.BarrageList.Count>0)
            {
                GameObject go = getBarrage();
                tempLable = go.GetComponent<UILabel>();

                Barrage bar = UINetData.BarrageList.Dequeue();
                tempLable.text = bar.Content;
                // VIP styling needs both a VIP card and a VIP level that are non-zero.
                bool isVIP = bar.Watcher.VipCard != 0 && bar.Watcher.VipLevel != 0;
                GameUtils.SetDanMuVipColor(isVIP, tempLable, Color.white, UILabel.Effect.None);

                DanMuLabelItem danMulabelItem = go.GetComponent<DanMuLabelItem>();
                if (danMulabelItem != null && bar != null)
                {
                    danMulabelItem.SetInfo(bar);
                }

                if (bar.Type != 100)//太监自己的弹幕不出现在获取最新的列表里
                {
                    AddLateDanMuItem(bar);
                }

                // GetRoadIndex must run after the text is set, because it reads the label width to
                // compute speed.
                int index = GetRoadIndex(tempLable);
                go.transform.localPosition = new Vector3(RoadStartX, RoadStartY - index * 42, 0);
                // After MoveTime*1.2 (15.6 s) the label is recycled only if it has passed x =
                // -600. Otherwise this check does not run again.
                Loom.QueueOnMainThread(() =>
                    {

                        if (go != null)
                        {
                            if (go.transform.localPosition.x < -600)
                            {
                                RoadBarrageList[index].Remove(go.GetComponent<UILabel>());
                                BarrageList.Remove(go);
                                DesBarrage(go);
                                go = null;//保证销毁后继续引用则为null
                            }
                        }
                    }, MoveTime * 1.2f);

                // A null slot in BarrageList is reused before the list grows.
                for (int i = 0; i < BarrageList.Count; i++)
                {
                    if (BarrageList[i] == null)
                    {
                        BarrageList[i] = go;
                        return;
                    }

                }

                BarrageList.Add(go);
            }
    }

    /// <summary>
    /// 所在跑道 . MoveTime 移动时间 .T = (length + ScreenWith ) / MoveTime 跑道完成时间
    /// 预备进入的跑道 时间 = 目前 移页时间  ;距离 > 目前时间 * 当前速度
    /// Screen.width 当前分辨率宽
    ///  length 文本宽


    /// 同时进入 移动时间 ：同时到达最后;移动速度:ScreenWith / MoveTime


    /// </summary>
    /// <param name="lable"></param>
    /// <returns></returns>
    int GetRoadIndex(UILabel lable)
    {
        // Despite its name, needMoveTime is a speed in units per second. For example, width 200
        // with ScreenWith 1136 gives (200+1136)/13 = 102 after truncation.
        int labLength = lable.width;//文本需要的宽度

        int needMoveTime = (int)((labLength + ScreenWith) / MoveTime);//文本飘过屏幕需要的时间

        // The speed is kept in the object name. UpdateBarrage and later GetRoadIndex calls read it
        // back with int.Parse.
        lable.gameObject.name = needMoveTime.ToString();

        for (int i = 0; i < RoadBarrageList.Count; i++)
        {
            // An empty lane is taken at once, so lanes fill from the top.
            if (RoadBarrageList[i].Count == 0)
            {

                RoadBarrageList[i].Add(lable);

                return i;
            }
            else 
            {

                UILabel lastLabel = RoadBarrageList[i][RoadBarrageList[i].Count - 1];//跑道上最后一个弹幕
                // Gap between the new label's start at RoadStartX and the trailing edge of the
                // lane's last label, minus 110 units of required spacing.
                float dis = (RoadStartX - lastLabel.transform.localPosition.x) - lastLabel.width-110;// 两弹幕距离

                if (dis > 0)
                {
                    
                    int lastTime = int.Parse(lastLabel.gameObject.name);//最后一个弹幕飘过的时间

                    
                    
                    // The lane is accepted if the last label is at least as fast, or if catching
                    // up (gap / speed difference) takes longer than the new label needs to cross
                    // ScreenWith. For example, gap 300, speeds 120 vs 100: 300/20 = 15 s >
                    // 1136/120 ≈ 9.5 s, so the lane is accepted. The first test short-circuits, so
                    // equal speeds never reach the division.
                    if (lastTime >= needMoveTime || dis / (needMoveTime - lastTime) > ScreenWith / needMoveTime)
                        /* 
                         *  需要速度 = dis/ (needTime - lastTime);
                         * 
                         * 需要速度>最后文本速度    需要速度 > ScreenWith / needTime
                         * 
                         * 
                         110 同屏弹幕显示间距
                         不满足追击条件 跳过该跑道
                         * */
                    {
                        RoadBarrageList[i].Add(lable);
                        return i;
                    }
                }
               
            }
        }
        // When no lane fits, a random lane from 0 to RoadCount-1 is used. The label is not added
        // to that lane's list, so later lane checks ignore it.
        return UnityEngine.Random.Range(0, RoadCount);
       
    }


    /// <summary>
    /// 更新弹幕移动
    /// </summary>
    void UpdateBarrage()
    {

        for (int i = 0; i < BarrageList.Count; i++)
        {
            if (BarrageList[i] != null)
            {
                // Moves left by speed times frame time. A label at 102 units/s covers 570+600
                // units in about 11.5 s.
                BarrageList[i].transform.localPosition -= Vector3.right * int.Parse(BarrageList[i].name) * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Recycles every visible label and empties the lane lists. It also discards barrages still
    /// queued from the network.
    /// </summary>
    void ClearBarrage()
    {

        for (int i = 0; i < BarrageList.Count; i++)
        {
            if (BarrageList[i] != null)
            {
                DesBarrage(BarrageList[i]);
            }
        }

        BarrageList.Clear();

        for (int i = 0; i < RoadBarrageList.Count; i++)
        {
            RoadBarrageList[i].Clear();
        }

        UINetData.BarrageList.Clear();

    }


    /// <summary>
    /// Recycled labels are reused as they are (still active, parked off screen). New ones are
    /// cloned from DanMuLable under the same parent.
    /// </summary>
    GameObject getBarrage()
    {
        if (DestoryedQueue.Count == 0)
        {

            GameObject go = GameObject.Instantiate(DanMuLable.gameObject) as GameObject;
            go.transform.parent = DanMuLable.transform.parent;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            go.AddComponent<DanMuLabelItem>();

            return go;
        }
        else 
        {
            return DestoryedQueue.Dequeue();
        }
    }

    /// <summary>
    /// The Contains check keeps one label from being queued twice. Otherwise getBarrage could hand
    /// the same object to two barrages.
    /// </summary>
    void DesBarrage(GameObject go)
    {
        if (!DestoryedQueue.Contains(go))
        {
            go.transform.localPosition = Vector3.up * 1500;
            DestoryedQueue.Enqueue(go);
        }
    }

    #endregion 
	
    /// <summary>
    /// The first onChange call only sets havesend. Only later selections are sent as chat.
    /// </summary>
    void ShortcutChatClick()
    {

        if (havesend)
        {

            RealSend(ShortcutChatPop.value);
        }

        havesend = true;
    }

    void SendClick(GameObject go)
    {
        RealSend(InputLable.value);
    }
    bool havesend = false;
    /// <summary>
    /// Checks run in order: empty text, the 5 s throttle, unsafe-text replacement, repeat of the
    /// last sent text, then the DanMuMaxLevel gate. Only after all of them is the barrage sent and
    /// the throttle restarted. Because lastSendTime starts at 0, sends in the first 5 s of
    /// Time.time are also throttled.
    /// </summary>
    void RealSend(string text)
    {
        text = UICenter.Trim(text, false);//去掉空格
        if (text.Length > 0)
        {
            if (Time.time - lastSendTime > 5.0f)
            {
                text = unsafeconfig.ReplaceUnSafeText(text);
                // The comparison is made after filtering, so two inputs that filter to the same
                // text count as a repeat.
                if (lastSendStr.Equals(text))
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(1989), PopMessageUIItem.PopType.Success, false);


                    return;
                }
                
                Barrage msg = new Barrage();
                msg.Content = text;
                msg.Watcher = new Watcher();
                msg.Watcher.NickName = LocalDataManager.PlayerName;
                msg.Watcher.UID = LocalDataManager.ID;
                
                int currLevel = 0;
                if (Config.ConfigManager.Instance.GetGameConfig("DanMuMaxLevel") != null)
                {
                    // The config entry's Key holds the minimum level as text. Without the entry
                    // the gate is 0, which lets everyone send.
                    currLevel = int.Parse(Config.ConfigManager.Instance.GetGameConfig("DanMuMaxLevel").Key);
                }
                
                if(UINetData.Instance.SelfPlayerDetailInfo != null && 
                    UINetData.Instance.SelfPlayerDetailInfo.MaxLevel < currLevel)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(1837), PopMessageUIItem.PopType.Success, false);
                    return;
                }
                
                lastSendStr = text;
                NetworkUpdater.instance.SendBarrage(msg);
                InputLable.value = string.Empty;
                lastSendTime = Time.time;
                // The success toast is only shown while connected, but the send call is made
                // either way.
                if (NetManager.instance.isConnected)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(1979), PopMessageUIItem.PopType.Success, false);
                }
            }
            else
            {
                // Shows the remaining wait in whole seconds. For example, last send at 10.0 and
                // now 12.3 gives (int)2.7 = 2.
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1786, (int)(lastSendTime + 5.0f - Time.time)), PopMessageUIItem.PopType.Success, false);
            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(182), PopMessageUIItem.PopType.Success, false);
        }
    }

    private float lastSendTime = 0;
    private string lastSendStr = string.Empty;
    void LateDanMuClick(GameObject go)
    {
        // The list cannot be toggled open while it has no items.
        if (lateDanMuItemQueue.Count == 0)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4023), PopMessageUIItem.PopType.Success, false);
            return;
        }

        isShowLateList = !isShowLateList;
        LateDanMuShowHideFunc();
    }

    void LateDanMuShowHideFunc()
    {
        if (lateDanMuScrollView != null)
        {
            if (isShowLateList)
            {
                lateDanMuScrollView.transform.localPosition = sourceLateDanMuVec3;
            }
            else
            {
                // The list is hidden by moving it far off screen rather than deactivating it.
                lateDanMuScrollView.transform.localPosition = new Vector3(-100000, 0, 0);
            }
        }
    }

    usercmd.RetDetailInfo currDetailInfo;
    /// <summary>
    /// Does nothing until detail info has arrived. With no uses left it confirms first, unless the
    /// user has turned the tip off. In both cases the request goes through OnPushAddLove.
    /// </summary>
    void LoveClick(GameObject go)
    {
        if (currDetailInfo == null)
        {
            return;
        }
        if (currDetailInfo.LoveUseNum <= 0)
        {
            if (LocalDataManager.IsLoveUseNumTip == 0)
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1), OnPushAddLove);
            }
            else
            {
                OnPushAddLove();
            }
            return;
        }
        OnPushAddLove();
    }

    void OnSetLoveSpDefault(RetDetailInfo msg, RetErrorMsg err)
    {
        // SelfGo compares as null once the panel is destroyed, so late HTTP replies are dropped.
        if (SelfGo == null)
            return;
        if ((err != null) || msg == null)
            return;

        currDetailInfo = msg;



        //用户喜欢次数
        NetManager.instance.NeedLoading = false;
        // The weekly count is requested only after detail info succeeds, so RefreshLoveSp runs
        // with both values set.
        NetworkUpdater.instance.GetWeekLoveInfo((WeekLoveInfo loveInfo, RetErrorMsg loveErr) =>
        {
            if (SelfGo == null)
                return;
            if ((loveErr != null) || loveInfo == null)
                return;

            currWeekLoveInfo = loveInfo;
            RefreshLoveSp();

        }, PlayerManager.instance.SelfPlayerID);
    }

    WeekLoveInfo currWeekLoveInfo;
    static System.Action adv;
    /// <summary>
    /// When the message box exists and its select flag is set, IsLoveUseNumTip is stored as 1, so
    /// later presses skip the confirmation.
    /// </summary>
    public void OnPushAddLove()
    {
        if (SelfGo == null)
            return;

        if (MessageBoxUIPanel.minstance != null)
        {
            if (MessageBoxUIPanel.instance.bIsSelect)
            {
                LocalDataManager.IsLoveUseNumTip = 1;
            }
        }
        NetManager.instance.NeedLoading = false;
        NetworkUpdater.instance.RetAddLove(OnSetLoveNum, PlayerManager.instance.SelfPlayerID);
    }

    public void OnSetLoveNum(RetErrorMsg err)
    {
        // Success here means an error object with RetCode 0, not a null error.
        if (err != null && err.RetCode == 0)
        {
            if (currWeekLoveInfo != null)
            {
                // Local counts are updated without re-querying. The use count is floored at 0.
                currWeekLoveInfo.LoveNum += 1;
            }
            
            if (currDetailInfo != null)
            {
                if (currDetailInfo.LoveUseNum >= 1)
                {
                    currDetailInfo.LoveUseNum -= 1;
                }
            }

            RefreshLoveSp();

            //通知主播
            GiftInfo info = new GiftInfo();
            // Notifies the anchor with a gift of type 1 and count 1 for each successful love.
            info.Type = 1;
            info.Num = 1;
            NetworkUpdater.instance.SendGiftToAnchor(info);

            //动画显示
            if (LoveSp != null && LoveSp.gameObject != null)
            {
                // A copy of the heart rises 200 units over 1.5 s and fades over 1 s. It is
                // destroyed at 1.1 s, before the move finishes.
                GameObject tLove = GameObject.Instantiate(LoveSp.gameObject) as GameObject;
                tLove.transform.parent = LoveSp.transform.parent;
                tLove.transform.localScale = new Vector3(1.2F, 1.2F, 1.2F);
                tLove.transform.localPosition = LoveSp.transform.localPosition;
                TweenPosition.Begin(tLove, 1.5F, new Vector3(tLove.transform.localPosition.x, tLove.transform.localPosition.y + 200F, tLove.transform.localPosition.z));
                TweenAlpha.Begin(tLove, 1.0F, 0.0F);
                SoundManager.instance.PlayEvent("UIS_Love_dianji", true);
                Loom.QueueOnMainThread(() =>
                {
                    if (tLove != null)
                    {
                        Destroy(tLove);
                    }
                }, 1.1F);
            }

        }
    }
    /// <summary>
    /// currDetailInfo is dereferenced without a null check, so it must be set before this runs. The
    /// sprite is xihuan_1 while uses remain, and xihuan_2 otherwise.
    /// </summary>
    void RefreshLoveSp()
    {
        if(LoveNumLabel != null && currWeekLoveInfo != null)
        {
            LoveNumLabel.text = currWeekLoveInfo.LoveNum.ToString();
        }
        if (currDetailInfo.LoveUseNum >= 1)//喜欢次数
        {
            if (LoveSp != null)
            {
                LoveSp.spriteName = "xihuan_1";
            }
        }
        else
        {
            if (LoveSp != null)
            {
                LoveSp.spriteName = "xihuan_2";
            }
        }
    }









    void ShowHideClick(GameObject go)
    {
        // Zero rotation means the input is shown, so a click hides it. Any other angle (180 after
        // CloseInput) shows it.
        if (Mathf.Abs(ShowHideArrow.localEulerAngles.z) < 1)
        {
            CloseInput();

        }
        else
        {
            OpenInput();
        }
    }

    /// <summary>
    /// When danmaku is switched off, only a toast is shown and the arrow and tween stay as they
    /// are.
    /// </summary>
    void OpenInput()
    {
        if (LocalDataManager.DanMuOpen)
        {
            ShowHideArrow.localEulerAngles = Vector3.zero;
            InputRootTween.PlayForward();
        }
        else 
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1978), PopMessageUIItem.PopType.Success, false);
        }
    }

    void CloseInput()
    {
        ShowHideArrow.localEulerAngles = new Vector3(0,0,180);
        InputRootTween.PlayReverse();
    }

    /// <summary>
    /// Fills a ring of up to ItemCacheCount items. Once full, the oldest item is dequeued,
    /// rewritten with the new message and re-enqueued as newest. After that every item is re-laid
    /// out.
    /// </summary>
    void AddLateDanMuItem(Barrage msg)
    {
        if (lateDanMuItemQueue.Count < ItemCacheCount)
        {
            GameObject tItem = 
                (GameObject)GameObject.Instantiate(lateDanMuItem);
            tItem.transform.parent = lateDanMuItem.transform.parent;
            tItem.transform.localScale = Vector3.one;
            tItem.SetActive(true);
            LateDanMuItem tLateItem = tItem.GetComponent<LateDanMuItem>();
            tLateItem.SetInfo(msg);
            lateDanMuItemQueue.Enqueue(tLateItem);
        }
        else
        {

            LateDanMuItem tLateItem = lateDanMuItemQueue.Dequeue();
            if(tLateItem != null)
            {
                tLateItem.SetInfo(msg);
            }

            lateDanMuItemQueue.Enqueue(tLateItem);
        }
        ItemCacheIndex++;
        LateDanMuItem[] tLateArry = lateDanMuItemQueue.ToArray();
        float lastY = -49;
        // Lays out from newest to oldest, stacking upward by each background height plus 1. With
        // heights of 40, the newest sits at y = -8 and the next at 33.
        for (int i = tLateArry.Length; i > 0; i--)
        {
            LateDanMuItem tItem = tLateArry[i - 1];
            if (tItem != null && tItem.gameObject != null)
            {
                GameObject go = tItem.gameObject;
                go.transform.localPosition = Vector3.zero;
                go.transform.localPosition = Vector3.up*(lastY+tItem.bgSp.height + 1);
                lastY = go.transform.localPosition.y;
                
            }
        }
    }



    void ClearLateDanMuList()
    {
        ItemCacheIndex = 0;
    }
}
