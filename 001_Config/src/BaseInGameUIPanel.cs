/*
 * Drives the in-game HUD. On Awake it finds its widgets by child path and by index in a
 * UIReference list. Open sets labels and sections by room type (Free, Team, Flash). Update
 * throttles score or heart, timer and rank/viewer refreshes to every half second, follows the
 * current voice speaker each frame, and calls TeamPosUpdate to keep one arrow per teammate. The
 * mic-ban toggle writes into MicPhoneCenter's SpeakBanedDic, which Update reads back to choose the
 * ban label. Close destroys the arrows and clears the per-round flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System;
using System.Threading;
using usercmd;

public class BaseInGameUIPanel : BaseUIPanel
{
    /// <summary>
    /// Hides the base class's static instance; Awake sets it, so it refers to whichever panel of
    /// this type woke last.
    /// </summary>
    public static new BaseInGameUIPanel instance { get; private set; }

    public UILabel WightTip;
    public UILabel SelfWight;

    public List<UISprite> HeartList = new List<UISprite>();

    public UILabel RoomTime;
    public PlayerRankAndViewer playerRankAndViewer;

    public UILabel MicingName;
    public GameObject NotMicBtn;
    public UILabel NotMicBtnLabel;
    public GameObject Micing;
    public GameObject NotMic;

    public GameObject ArrowItem;
    public GameObject ArrowRoot;
    public GameObject WightRoot;
    public GameObject FlashRoot;

    public UILabel HeartLable;
    public UILabel RankLable;

    public GameObject AddFx;
    public GameObject MinFx;
    public UIReference r;
    public UIPlayTween AttentionPlay;
    public UILabel RoomName;

    /// <summary>
    /// Seconds since the last throttled refresh. It starts at 0.5 so the first Update refreshes at
    /// once, and Hide sets it back to 0.5 to force the same.
    /// </summary>
    private float time = 0.5f;

    private UILabel NameLabel;
    private UITweener RoomTimeTween;
    private UISprite PingSprite;
    private UILabel PingLabel;

    /// <summary>
    /// Ensures the Flash-room state request goes out only once per opening; Close clears it.
    /// </summary>
    private bool SendState;
    /// <summary>
    /// Maps a teammate id to the arrow cloned from ArrowItem for that teammate.
    /// </summary>
    private Dictionary<ulong, Transform> TeamDic =new Dictionary<ulong, Transform>();
    /// <summary>
    /// Scratch flag that GetUIPos writes through ref for the teammate being processed.
    /// </summary>
    private bool ArrowisShow = true;
    private Vector3 view;
    /// <summary>
    /// Stops the low-time timer tween from replaying until Close resets it.
    /// </summary>
    private bool isplayed;

	public override void Awake ()
	{
		base.Awake ();
        instance = this;

        AddScript();
	}

    /// <summary>
    /// Widgets are looked up by transform path, so renaming or moving a child makes Find return
    /// null and the following member access throws.
    /// </summary>
    public virtual void AddScript()
    {
        // Clicking the rank area calls Hide, which collapses the rank list and forces a refresh on
        // the next frame.
        Add<MyUIButtonListener>(Get("Info/Rank")).onClick = delegate(GameObject go)
        {
            Hide();
        };

        WightRoot = transform.Find("Info/Sprite").gameObject;
        SelfWight = transform.Find("Info/Sprite/SelfWight").GetComponent<UILabel>();
        WightTip = transform.Find("Info/Sprite/UILabel_1").GetComponent<UILabel>();

        Micing = transform.Find("Info/Micing").gameObject;
        NotMic = transform.Find("Info/Micing/Not").gameObject;
        NotMicBtn = transform.Find("Info/Micing/NotMicBtn").gameObject;
        NotMicBtnLabel = transform.Find("Info/Micing/NotMicBtn/Root/BtnLable").GetComponent<UILabel>();

        MicingName = transform.Find("Info/Micing/MicingName").GetComponent<UILabel>();
        MicingName.text = string.Empty;

        AttentionPlay = transform.Find("Info/Micing/Attention").GetComponent<UIPlayTween>();
        AttentionPlay.gameObject.AddComponent<MyUIButtonListener>().onClick = AttentionClick;
        // When the follow tween finishes, OnAttentionOver hides the follow button.
        AttentionPlay.onFinished.Add(new EventDelegate(OnAttentionOver));
       
        RankLable = transform.Find("Info/Rank/UILabel_3").GetComponent<UILabel>(); ;

        RoomTime = transform.Find("Info/Timer/Count").GetComponent<UILabel>();
        RoomTimeTween = RoomTime.GetComponent<UITweener>();

        transform.Find("Info/Rank/Setting").gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
        {
            // Settings cannot open while the game result pop-up is the current pop-up.
            if (UICenter.instance.CurUIPopPanel == UIPopPanelType.GameResultPop)
                return;
            GameSettingPopPanel.openSettingType = GameSettingPopPanel.OpenSettingType.InGame;
            GameSettingPopPanel.Show();
        };

        NotMicBtn.AddComponent<MyUIButtonListener>().onClick = NotMicHandler;

        // The ban button is shown only in the new ban flow; the old flow toggles NotMic through
        // NotTalk instead.
        if (MicPhoneCenterPlugins.isUseNoMicNew)
        {
            if (NotMicBtn != null)
            {
                NotMicBtn.SetActive(true);
            }
        }
        else
        {
            if (NotMicBtn != null)
            {
                NotMicBtn.SetActive(false);
            }
        }

        playerRankAndViewer = new PlayerRankAndViewer(transform);
        r = GetComponent<UIReference>();
        // Later code uses the fields set here, so the reference list must hold objects at the
        // indices used below.
        if (r != null)
        {
            // Indices are positional: 0 is the arrow template (its parent is the arrow root), 3
            // the Flash section, 4 to 6 the hearts, 7 the heart count, 8 and 9 the minus and plus
            // effects, 12 the room name, 13 and 14 the ping label and sprite, and 18 the name
            // label.
            ArrowItem = r.ObjectList[0];
            ArrowRoot = r.ObjectList[0].transform.parent.gameObject;
            FlashRoot = r.ObjectList[3];

            PingLabel = (r.ObjectList[13] as GameObject).GetComponent<UILabel>();
            PingSprite = (r.ObjectList[14] as GameObject).GetComponent<UISprite>();

            NameLabel = (r.ObjectList[18] as GameObject).GetComponent<UILabel>();

            // Indices 4, 5 and 6 add three heart sprites in that order.
            for (int i = 4; i < 7; i++)
            {
                HeartList.Add((r.ObjectList[i] as GameObject).GetComponent<UISprite>());
            }

            HeartLable = (r.ObjectList[7] as GameObject).GetComponent<UILabel>();
            AddFx = r.ObjectList[9];
            MinFx = r.ObjectList[8];

            RoomName = (r.ObjectList[12] as GameObject).GetComponent<UILabel>();
            // Wraps RoomName in a new "LeftRoot" object anchored to the panel's top right. The
            // name check keeps a second call on the same hierarchy from wrapping it twice, and the
            // saved local position keeps the label's offset inside the new parent.
            if (RoomName.transform.parent.name != "LeftRoot")
            {
                Vector3 localPos = RoomName.transform.localPosition;
                GameObject go = new GameObject("LeftRoot");
                go.transform.parent = RoomName.transform.parent.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                UIAnchor anchor = go.AddComponent<UIAnchor>();
                anchor.container = gameObject;
                anchor.side = UIAnchor.Side.TopRight;
                // The anchor positions the root once, at a relative offset of 0.09 and -0.04 from
                // the panel's top-right corner.
                anchor.runOnlyOnce = true;
                anchor.relativeOffset = new Vector2(0.09f, -0.04f);
                RoomName.transform.parent = go.transform;
                RoomName.transform.localPosition = localPos;
            }
        }
    }

    public override void Start()
    {
        base.Start();

        SelfWight.text = "0";
    }

    public override void Open()
    {
        base.Open();
        // The speaker row stays hidden until Update sees someone talking. NotMic starts from the
        // local talk setting.
        Micing.SetActive(false);
        NotMic.SetActive(!LocalDataManager.IsTalkON);
        RoomName.gameObject.SetActive(!string.IsNullOrEmpty(PlayerManager.instance.RoomName));
        RoomName.text = PlayerManager.instance.RoomName;
        // Each room type picks its label texts by language id and the sections it shows: Free
        // hides the team arrows, Team shows them, and Flash swaps the weight section for hearts.
        // Any other room type keeps whatever the previous opening set.
        switch (PlayerManager.instance.curRoomType)
        {
            case RoomType.Free:
                {
                    WightTip.text = LanguageManager.GetLanguage(133);
                    NameLabel.text = LanguageManager.GetLanguage(4166);
                    if (ArrowRoot != null)
                        ArrowRoot.SetActive(false);
                    WightRoot.SetActive(true);
                    FlashRoot.SetActive(false);
                    RankLable.text = LanguageManager.GetLanguage(134);
                    playerRankAndViewer.ShowHideHeart(false);
                }
                break;
            case RoomType.Team:
                {
                    WightTip.text = LanguageManager.GetLanguage(726);
                    NameLabel.text = LanguageManager.GetLanguage(4187);
                    if (ArrowRoot != null)
                        ArrowRoot.SetActive(true);
                    WightRoot.SetActive(true);
                    FlashRoot.SetActive(false);
                    RankLable.text = LanguageManager.GetLanguage(134);
                    playerRankAndViewer.ShowHideHeart(false);
                }
                break;
            case RoomType.Flash:
                {
                    WightRoot.SetActive(false);
                    FlashRoot.SetActive(true);
                    RankLable.text = LanguageManager.GetLanguage(4164);
                    // Draws the heart count without a previous value or effects; Update supplies
                    // those later so changes can animate.
                    UICenter.RefreshHeartCount(HeartList, HeartLable, PlayerManager.HeartCount, true);
                    playerRankAndViewer.ShowHideHeart(true);
                }
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        // Arrows are destroyed and the map cleared so the next opening rebuilds them for the new
        // team. The timer tween is rewound and isplayed cleared so the countdown effect can play
        // again.
        foreach (var trans in TeamDic.Values)
        {
            Destroy(trans.gameObject);
        }
        TeamDic.Clear();
        isplayed = false;
        RoomTimeTween.ResetToBeginning();
        Micing.SetActive(false);
        SendState = false;     
    }

    public override void Update()
    {
        base.Update();

        // Half-second throttle. Time is zeroed here and deltaTime is added after the block, so,
        // for example, a 0.016 s frame leaves time at 0.016, and the next refresh comes after
        // about 0.5 s.
        if (time >= 0.5f)
        {
            time = 0;

            switch (PlayerManager.instance.curRoomType)
            {
                case RoomType.Free:
                    {
                        SelfWight.text = QQMath.GetWight(PlayerManager.instance.CurScore);
                    }
                    break;
                case RoomType.Team:
                    {
                        // Team rooms show the score truncated to an integer, so 12.7 displays as
                        // "12".
                        SelfWight.text = ((int)PlayerManager.instance.CurScore).ToString();
                    }
                    break;
                case RoomType.Flash:
                    {
                        // Passing the previous count lets RefreshHeartCount pick the plus or minus
                        // effect. Storing the current count afterwards makes each change animate
                        // only once.
                        UICenter.RefreshHeartCount(HeartList, HeartLable, PlayerManager.HeartCount, true, PlayerManager.lastHeartCount,
                                AddFx, MinFx);
                        PlayerManager.lastHeartCount = PlayerManager.HeartCount;

                        // Once the real local player has 5 or fewer seconds left, state 2 is
                        // requested a single time.
                        if (PlayerManager.instance.isRealSelf && PlayerManager.instance.GetLastTime() <= 5 && !SendState)
                        {
                            NetworkUpdater.instance.ReqPlayerState(2);
                            SendState = true;
                        }
                    }
                    break;
            }

            RefreshTimer();
            playerRankAndViewer.Update(PlayerManager.instance.TopPlayers, PlayerManager.instance.ViewerNum);
        }
        time += Time.deltaTime;

        // The speaker row is built only when it turns active; while it stays active, the name and
        // buttons shown are kept as they are.
        if (MicPhoneCenter.instance.isTalking)
        {
            if (!Micing.activeInHierarchy)
            {
                Micing.SetActive(true);
                MicingName.text = MicPhoneCenter.instance.TalkingPlayerName;
                MicingName.gameObject.SetActive(false);
                MicingName.gameObject.SetActive(true);
                // Centres the row by shifting it left by half of the name width plus 28. A
                // 100-wide name gives x = -64 at height 250.
                Micing.transform.localPosition = new Vector3(-((28 + MicingName.width) * 0.5f), 250);

                // The follow button shows only if the speaker is not already followed. Its tweens
                // are rewound and the object toggled so the animation restarts from the beginning.
                AttentionPlay.gameObject.SetActive(!UINetData.Instance.CheckIsFollows(MicPhoneCenter.instance.TalkingPlayerID));
                if (AttentionPlay.gameObject.activeInHierarchy)
                {
                    UICenter.ResetTween(AttentionPlay.gameObject.GetComponentsInChildren<UITweener>(true));
                    AttentionPlay.gameObject.SetActive(false);
                    AttentionPlay.gameObject.SetActive(true);
                }

                if (MicPhoneCenterPlugins.isUseNoMicNew)
                {
                    // A per-player entry in SpeakBanedDic takes precedence, with 1 meaning banned.
                    // Without an entry, the global IsBaned value decides.
                    if (MicPhoneCenter.instance.SpeakBanedDic.ContainsKey(MicPhoneCenter.instance.TalkingPlayerID))
                    {
                        int isBan = MicPhoneCenter.instance.SpeakBanedDic[MicPhoneCenter.instance.TalkingPlayerID];
                        if (isBan == 1)			//禁止说话
                        {
                            NotMic.SetActive(true);
                            if (NotMicBtnLabel != null)
                            {
                                NotMicBtnLabel.text = LanguageManager.GetLanguage(4432);
                            }
                        }
                        else
                        {
                            NotMic.SetActive(false);
                            if (NotMicBtnLabel != null)
                            {
                                NotMicBtnLabel.text = LanguageManager.GetLanguage(4431);
                            }
                        }
                    }
                    else
                    {
                        if (MicPhoneCenter.instance.IsBaned == 1)
                        {
                            NotMic.SetActive(true);
                            if (NotMicBtnLabel != null)
                            {
                                NotMicBtnLabel.text = LanguageManager.GetLanguage(4432);
                            }
                        }
                        else
                        {
                            NotMic.SetActive(false);
                            if (NotMicBtnLabel != null)
                            {
                                NotMicBtnLabel.text = LanguageManager.GetLanguage(4431);
                            }
                        }
                    }

                    // Places the ban button right of the name: 120 past the name width when the
                    // follow button is visible, otherwise 60. A 100-wide name gives x = 220 or
                    // 160.
                    if (AttentionPlay != null && AttentionPlay.gameObject.activeInHierarchy)
                    {
                        NotMicBtn.transform.localPosition = new Vector3(MicingName.width + 120, AttentionPlay.transform.localPosition.y);
                    }
                    else
                    {
                        NotMicBtn.transform.localPosition = new Vector3(MicingName.width + 60, AttentionPlay.transform.localPosition.y);
                    }
                }
                else
                {
                    // In the old flow, NotMic simply reflects whether the speaker's id is in
                    // NoSpeakList.
                    if (MicPhoneCenter.instance.NoSpeakList.IndexOf(MicPhoneCenter.instance.TalkingPlayerID) != -1)
                    {
                        NotMic.SetActive(true);
                    }
                    else
                    {
                        NotMic.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // When nobody talks, the row is hidden and the name cleared so the next speaker
            // rebuilds it.
            if (Micing.activeInHierarchy)
            {
                Micing.SetActive(false);
                MicingName.text = string.Empty;
            }
        }

        TeamPosUpdate();
    }

    /// <summary>
    /// Team rooms only. A teammate seen for the first time gets an arrow placed directly; existing
    /// arrows move toward their target by deltaTime*12 of the gap, about 0.2 per frame at 60 fps.
    /// Rotation turns Vector3.right toward the arrow's local position, so arrows point outward from
    /// the root. Every teammate id must be present in PlayerDic, or the indexer throws.
    /// </summary>
    public void TeamPosUpdate()
    {
        if (PlayerManager.instance.curRoomType == RoomType.Team && ArrowRoot !=null)
        {
            foreach (var tid in PlayerManager.instance.TeamMemberList)		
            {
                ArrowisShow = true;
                if (!TeamDic.ContainsKey(tid))
                {
                    GameObject Obj = Instantiate(ArrowItem) as GameObject;
        			Obj.transform.parent = ArrowRoot.transform;		
                    TeamDic.Add(tid,Obj.transform);

                    TeamDic[tid].transform.localScale = Vector3.one;
                    TeamDic[tid].position = GetUIPos(PlayerManager.instance.PlayerDic[tid].Pos,ref ArrowisShow);
                    TeamDic[tid].rotation = Quaternion.FromToRotation(Vector3.right, TeamDic[tid].localPosition);
                }
                else
                {
                    TeamDic[tid].position = Vector3.Lerp(TeamDic[tid].position,
                                GetUIPos(PlayerManager.instance.PlayerDic[tid].Pos,ref ArrowisShow), Time.deltaTime * 12);
                    TeamDic[tid].rotation = Quaternion.Lerp(TeamDic[tid].rotation,
                                            Quaternion.FromToRotation(Vector3.right, TeamDic[tid].localPosition), Time.deltaTime * 12);
                }

                // GetUIPos decides visibility; SetActive is called only when the state actually
                // changes.
                if (!ArrowisShow)
                {
                    if (TeamDic[tid].gameObject.activeInHierarchy)
                        TeamDic[tid].gameObject.SetActive(false);
                }
                else
                {
                    if (!TeamDic[tid].gameObject.activeInHierarchy)
                        TeamDic[tid].gameObject.SetActive(true);
                }                
            }

            // A count mismatch means a teammate left. At most one stale arrow is removed per call,
            // because removing from the dictionary while enumerating its Keys would throw, so
            // further stale arrows go on later frames.
            if (TeamDic.Count != PlayerManager.instance.TeamMemberList.Count)
            {
                foreach (var tid in TeamDic.Keys)
                {
                    if (!PlayerManager.instance.TeamMemberList.Contains(tid))
                    {
                        GameObject.Destroy(TeamDic[tid].gameObject);
                        TeamDic.Remove(tid);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Projects the world position through the game camera into viewport space, then clamps it to
    /// the 0.025–0.975 band so off-screen teammates stick to the screen edge. It zeroes the depth
    /// and maps the point back through the UI camera; a viewport x of 1.4, for example, becomes
    /// 0.975.
    /// </summary>
    private Vector3 GetUIPos(Vector3 pos,ref bool isshow)
    {
        view = CameraFollow.selfCamera.WorldToViewportPoint(pos);
        view.x = Mathf.Clamp(view.x, 0.025f, 0.975f);
        view.y = Mathf.Clamp(view.y, 0.025f, 0.975f);
        view.z = 0;

        // The visibility flag comes from GameData.InRange applied to the clamped coordinates.
        if (GameData.InRange(view.x, 0.025f, 0.975f) && GameData.InRange(view.y, 0.025f, 0.975f))
            isshow = false;
        else
            isshow = true;
        return UICenter.instance.SelfCamera.ViewportToWorldPoint(view);
    }

    /// <summary>
    /// Does nothing before the viewer exists; otherwise it forces a refresh on the next frame and
    /// collapses the list.
    /// </summary>
    public void Hide()
    {
        if (playerRankAndViewer == null)
        {
            return;
        }
        time = 0.5f;
        playerRankAndViewer.ClickHide();
    }

    public void NotTalk()
    {
        //关闭阅读功能 非新版本才有关闭阅读功能
        if (!MicPhoneCenterPlugins.isUseNoMicNew)
        {
            // The speaker id is captured now, so the confirmed action applies to the player who
            // was talking at click time.
            if (!MicPhoneCenter.instance.isRecord )
            {
                var userid = MicPhoneCenter.instance.TalkingPlayerID;
                if (!NotMic.activeInHierarchy)
                {
                    System.Action action = () =>
                    {
                        MicPhoneCenter.instance.NoSpeakList.Add(userid);
                        MicPhoneCenter.instance.ShieldSpeakMic(userid);
                        NotMic.SetActive(true);
                    };

                    // Converts the world offset from UICenter into UI units by dividing by the
                    // UIRoot scale, then adds a fixed (89, 28) offset for the confirmation panel.
                    var pos = ((NotMic.transform.position - UICenter.instance.transform.position) / UIRoot.list[0].transform.localScale.x) + new Vector3(89, 28);
                    OtherUIPanel.Show(pos,LanguageManager.GetLanguage("4203"), action);
                }
                else
                {
                    System.Action action = () =>
                    {
                        MicPhoneCenter.instance.NoSpeakList.Remove(userid);
                        MicPhoneCenter.instance.BackShieldSpeakMic(userid);
                        NotMic.SetActive(false);
                    };

                    var pos = ((NotMic.transform.position - UICenter.instance.transform.position) / UIRoot.list[0].transform.localScale.x) + new Vector3(89, 28);
                    OtherUIPanel.Show(pos,LanguageManager.GetLanguage("4209"), action);
                }
            }
        }
    }

    //新的关闭阅读   添加点击切换按钮文字为 关闭阅读/打开阅读
    private void NotMicHandler(GameObject go)
    {
        // The toggle direction follows NotMic's visibility. It records 1 or 0 in SpeakBanedDic
        // (overwriting or adding), shields or unshields the voice locally and sends the ban or
        // unban request; the request's callback ignores the result. Because Update reads the same
        // dictionary, the choice persists when this speaker talks again.
        var userid = MicPhoneCenter.instance.TalkingPlayerID;
        if (!NotMic.activeInHierarchy)
        {
            //需求：新的关闭阅读可以先去在关掉（以前的没有此功能）
            if (MicPhoneCenter.instance.SpeakBanedDic.ContainsKey(userid))
            {
                MicPhoneCenter.instance.SpeakBanedDic[userid] = 1;
            }
            else
            {
                MicPhoneCenter.instance.SpeakBanedDic.Add(userid, 1);
            }

            MicPhoneCenter.instance.ShieldSpeakMic(userid);
            NotMic.SetActive(true);
            NetworkUpdater.instance.ToBanVoice((err) => { }, userid, PlayerManager.instance.RoomID);


            if (NotMicBtnLabel != null)
            {
                NotMicBtnLabel.text = LanguageManager.GetLanguage(4432);
            }
        }
        else
        {
            //需求：新的关闭阅读可以先去在关掉（以前的没有此功能）
            if (MicPhoneCenter.instance.SpeakBanedDic.ContainsKey(userid))
            {
                MicPhoneCenter.instance.SpeakBanedDic[userid] = 0;
            }
            else
            {
                MicPhoneCenter.instance.SpeakBanedDic.Add(userid, 0);
            }

            MicPhoneCenter.instance.BackShieldSpeakMic(userid);
            NotMic.SetActive(false);

            NetworkUpdater.instance.ToUnBanVoice((err) => { }, userid, PlayerManager.instance.RoomID);

            if (NotMicBtnLabel != null)
            {
                NotMicBtnLabel.text = LanguageManager.GetLanguage(4431);
            }
        }
    }

    public void AttentionClick(GameObject go)
    {
        // Only a positive speaker id is followed. On RetCode 0 the tween plays and the follow is
        // recorded, so Update will not offer the button for that player again.
        if (MicPhoneCenter.instance.TalkingPlayerID > 0)
        {
            var userid = MicPhoneCenter.instance.TalkingPlayerID;
            NetworkUpdater.instance.HttpAddFollow((err) =>
            {
                if (err.RetCode == 0)
                {
                    AttentionPlay.Play(true);
                    UINetData.Instance.SetFollows(userid,true);
                }
            }, userid);
        }
    }

    public void OnAttentionOver()
    {
        AttentionPlay.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Formats the remaining time. Under 10 seconds, in a room whose source time is above zero, the
    /// warning tween plays once.
    /// </summary>
    private void RefreshTimer()
    {
        uint LastTime = PlayerManager.instance.GetLastTime();
        RoomTime.text = QQMath.GetCountTime(LastTime);

        if (LastTime < 10 && PlayerManager.instance.SrcRoomTime > 0 && !isplayed)
        {
            RoomTimeTween.PlayForward();
            isplayed=true;
        }
    }

    /// <summary>
    /// Uses half of the ping span in ms. Below 50 gives range 1, below 300 range 2, otherwise range
    /// 3; a 240 ms span gives 120, so range 2, sprite "pin_2" and the yellow colour.
    /// </summary>
    private void RefreshPing()
    {
        double time = PlayerManager.instance.PingTimeSpan.TotalMilliseconds / 2;
        int range = 1;
        if (time < 50)
        {
            range = 1;
        }
        else if (time < 300)
        {
            range = 2;
        }
        else
        {
            range = 3;
        }
        switch (range)
        {
            case 1:
                PingLabel.color = new Color(0.0f, 1.0f, 0.09019608f);
                break;
            case 2:
                PingLabel.color = new Color(0.9176471f, 0.7960784f, 0.09019608f);
                break;
            case 3:
                PingLabel.color = new Color(0.9137255f, 0.0f, 0.0f);
                break;
        }
        PingLabel.text = (int)time + "ms";
        PingSprite.spriteName = "pin_" + range;
    }
}
