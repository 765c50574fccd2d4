/*
 * Drives the player's in-game HUD: the touch stick, the feed and split skill buttons, the voice
 * recording button, the voice live button, a one-time team tip and the protection shield popup.
 * AddScript builds the UI by finding children by path or UIReference index and attaching
 * PlayerInGameButton or MyUIButtonListener handlers. Open then sets visibility from the room type,
 * mic settings and stored layout values. Each frame, Update reads recorder state from
 * MicPhoneCenterPlugins or MicPhoneCenter, switches between the recording display and the idle mic
 * icon, shows or hides the live button by watcher count, and refreshes the shield text every 10
 * seconds while the popup is open. OnMic is the callback handed to NetworkUpdater.ToSpeak.
 * OnAnchorLiving switches live audio and the button text, and Open also calls it.
 */
using UnityEngine;
using usercmd;

public class PlayerInGameUIPanel : BaseInGameUIPanel
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static PlayerInGameUIPanel instance;
    /// <summary>
    /// 说话标志
    /// </summary>
    public UISprite MicSprite;
    /// <summary>
    /// 说话时间
    /// </summary>
    public UILabel MicTimeLable;
    /// <summary>
    /// 说话消费
    /// </summary>
    public UILabel MicCostLable;
    /// <summary>
    /// 说话按钮
    /// </summary>
    public GameObject MicButtonGO;
    public UIPlayTween CostTween;
    public UILabel ReCordingLabel;
    public UISlider ReCordingSlider;
    public GameObject LeftSkill;
    public GameObject RightSkill;
    public Transform FeedBtnTF;
    public Transform FenLieBtnTF;
    public UIWidget SkillAlpha;
    public GameObject LiveButton;
    /// <summary>
    /// True only when the "SoundLive" config exists and its Key is "1". The live button logic in
    /// Update runs only when this and isSoundLive_Flash are both true.
    /// </summary>
    private bool isSoundLive;
    /// <summary>
    /// Always true outside Flash rooms. Inside them it follows the "SoundLive_Flash" config.
    /// </summary>
    private bool isSoundLive_Flash = true;
    /// <summary>
    /// Makes sure Update sends only one unanchor request after watchers drop to zero.
    /// OnAnchorLiving clears it again.
    /// </summary>
    private bool isSoundLiveSet = false;
    /// <summary>
    /// Number of watchers needed before the live button shows. It defaults to 10 and can be
    /// overridden by config.
    /// </summary>
    private int SoundLiveLookCount = 10;
    /// <summary>
    /// 录音免费标志
    /// </summary>
    public GameObject RecordFreeGO;
    /// <summary>
    /// 录音消耗标志
    /// </summary>
    public GameObject RecordNotFreeGO;
    /// <summary>
    /// 组队新手引导
    /// </summary>
    public GameObject TeamTipsGO;
    /// <summary>
    /// 保护罩按钮
    /// </summary>
    public GameObject ProtectGO;
    public UIPlayTween ProtectTween;
    public UILabel ProtectLable;
    /// <summary>
    /// 提示保护罩需要数量的cd时间
    /// </summary>
    float curtime = 0;

    /// <summary>
    /// Tracks whether the shield popup tween is in its open state. ProtectClick and
    /// ProtectNotUseClick both flip it.
    /// </summary>
    private bool ProtectOpen = false;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.PlayerInGame;
        PlayerInGameButton.SelfPanel = this;
        instance = this;
        if (Config.ConfigManager.Instance.GetGameConfig("SoundLiveLookCount") != null)
        {
            // int.Parse throws if the configured Key is not an integer.
            SoundLiveLookCount = int.Parse(Config.ConfigManager.Instance.GetGameConfig("SoundLiveLookCount").Key);
        }
        isSoundLive = Config.ConfigManager.Instance.GetGameConfig("SoundLive") != null && Config.ConfigManager.Instance.GetGameConfig("SoundLive").Key == "1";
        // The room type is read once, when Awake runs.
        if (PlayerManager.instance.curRoomType == RoomType.Flash)
        {
            isSoundLive_Flash = Config.ConfigManager.Instance.GetGameConfig("SoundLive_Flash") != null && Config.ConfigManager.Instance.GetGameConfig("SoundLive_Flash").Key == "1";
        }
        else
        {
            isSoundLive_Flash = true;
        }
    }

    public override void AddScript()
    {
        base.AddScript();
        // The Mask child receives touches and drives the stick inside TouchControl, which can move
        // at most 90 units from its centre.
        UITouchControl TouchControl = base.transform.Find("Mask").gameObject.AddComponent<UITouchControl>();
        TouchControl.StickTF = base.transform.Find("TouchControl/Stick");
        TouchControl.mUIPanel = base.transform.Find("TouchControl").GetComponent<UIPanel>();
        TouchControl.MaxLength = 90f;
        MicSprite = base.transform.Find("Info/Sprite/MicButton/MicSprite").GetComponent<UISprite>();
        MicTimeLable = base.transform.Find("Info/Sprite/MicButton/MicTime").GetComponent<UILabel>();
        MicCostLable = base.transform.Find("Info/Sprite/MicButton/MicCost").GetComponent<UILabel>();
        CostTween = MicCostLable.GetComponent<UIPlayTween>();

        ReCordingSlider = base.transform.Find("Info/ReMicing").GetComponent<UISlider>();
        ReCordingLabel = base.transform.Find("Info/ReMicing/MicLabel").GetComponent<UILabel>();

        PlayerInGameButton devide = base.transform.Find("Skills/DevideRoot/DevideButton").gameObject.AddComponent<PlayerInGameButton>();
        devide.Button = PlayerInGameButton.ButtonType.Spit;
        devide.isPlaySound = false;
        PlayerInGameButton spit = base.transform.Find("Skills/SpitRoot/SpitButtion").gameObject.AddComponent<PlayerInGameButton>();
        spit.Button = PlayerInGameButton.ButtonType.Devide;
        spit.isPlaySound = false;
        PlayerInGameButton speak = base.transform.Find("Info/Sprite/MicButton").gameObject.AddComponent<PlayerInGameButton>();
        speak.Button = PlayerInGameButton.ButtonType.Mic;
        speak.isPlaySound = false;
        MicButtonGO = speak.gameObject;
        // The MicBG child of Micing becomes a NotMic button.
        PlayerInGameButton speaking = Micing.transform.Find("MicBG").gameObject.AddComponent<PlayerInGameButton>();
        speaking.Button = PlayerInGameButton.ButtonType.NotMic;

        // These are the parent roots of the two skill buttons. InitSkill moves and scales these
        // roots rather than the buttons themselves.
        FeedBtnTF = devide.transform.parent;
        FenLieBtnTF = spit.transform.parent;

        SkillAlpha = base.transform.Find("Skills").gameObject.GetComponent<UIWidget>();

        // Indices read below: 1–2 are skill roots, 10 hosts the danmu panel, 11 is the live
        // button, 20–21 are the record cost markers, 22 is the team tip and 23–28 are the shield
        // popup parts. The list therefore needs at least 29 entries.
        if (r != null && r.ObjectList.Count > 1)
        {
            RightSkill = r.ObjectList[1];
            LeftSkill = r.ObjectList[2];

            // A second button pair under SkillsL gets the same button types as the pair under
            // Skills.
            devide = base.transform.Find("SkillsL/DevideButton").gameObject.AddComponent<PlayerInGameButton>();
            devide.Button = PlayerInGameButton.ButtonType.Spit;
            devide.isPlaySound = false;
            spit = base.transform.Find("SkillsL/SpitButtion").gameObject.AddComponent<PlayerInGameButton>();
            spit.Button = PlayerInGameButton.ButtonType.Devide;
            spit.isPlaySound = false;

            // Activating the host lets PlayerDanMuPanel's Awake run and set the static instance
            // that PlayerDanMuPanel.OnSetting in Open depends on.
            r.ObjectList[10].AddComponent<PlayerDanMuPanel>();
            r.ObjectList[10].SetActive(true);

            LiveButton = r.ObjectList[11];
            LiveButton.AddComponent<MyUIButtonListener>().onClick = OnSetLiveHandler;
            // The live button starts hidden. Update shows it once the watcher count reaches
            // SoundLiveLookCount.
            LiveButton.SetActive(false);

            RecordFreeGO = r.ObjectList[20];
            RecordNotFreeGO = r.ObjectList[21];

            RoomName.transform.GetChild(0).gameObject.AddComponent<MyUIButtonListener>().onClick = (go) => { ExitClick(); };

            TeamTipsGO = r.ObjectList[22];
            TeamTipsGO.AddComponent<MyUIButtonListener>().onClick = (go) => { TeamTipsClose(); };

            ProtectGO = r.ObjectList[23];
            ProtectGO.AddComponent<MyUIButtonListener>().onClick = (go) => { ProtectClick(); };
            ProtectTween = r.ObjectList[24].GetComponent<UIPlayTween>();
            ProtectLable = r.ObjectList[25].GetComponent<UILabel>();
            // Entry 26 requests the shield. Entries 27 and 28 both only toggle the popup.
            r.ObjectList[26].AddComponent<MyUIButtonListener>().onClick = (go) => { ProtectUseClick(); };
            r.ObjectList[27].AddComponent<MyUIButtonListener>().onClick = (go) => { ProtectNotUseClick(); };
            r.ObjectList[28].AddComponent<MyUIButtonListener>().onClick = (go) => { ProtectNotUseClick(); };
        }
    }
    public override void Open()
    {
        base.Open();
        // The cost label stays hidden until OnMic reports a cost above zero.
        MicCostLable.gameObject.SetActive(false);
        // The mic button shows only when the mic is enabled, the room is not Flash and CoopID is
        // not 2.
        MicButtonGO.SetActive(MicPhoneCenter.isOpenMic && PlayerManager.instance.curRoomType != RoomType.Flash && PlayerManager.instance.CoopID != 2);
        InitSkill();
        PlayerDanMuPanel.OnSetting();
        // Brings live audio and the live button text in line with the current IsLiving state.
        OnAnchorLiving(UINetData.Instance.IsLiving);
        CheckRecordCost();
        TeamTipsShow();
        // The shield button is hidden each time the panel opens.
        ProtectGO.SetActive(false);
    }
    public override void Update()
    {
        base.Update();
        bool isRecording = false;
        bool isLiving = false;
        float leftTime = 0;
        float MicVolume = 0;
        bool isOpenMic = LocalDataManager.IsTalkON;
        bool isTalking = MicPhoneCenter.instance.isTalking;
        // Recording values come from the plugin recorder or the built-in one. isTalking always
        // comes from MicPhoneCenter.
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            isRecording = MicPhoneCenterPlugins.instance.isRecording;
            leftTime = MicPhoneCenterPlugins.instance.leftTime;
            MicVolume = MicPhoneCenterPlugins.instance.RecordVolume;
            isLiving = MicPhoneCenterPlugins.instance.isLiving;
        }
        else
        {
            isRecording = MicPhoneCenter.instance.isRecording;
            leftTime = MicPhoneCenter.instance.leftTime;
            MicVolume = MicPhoneCenter.instance.RecordVolume;
            isLiving = MicPhoneCenter.instance.isLiving;
        }
        if (isRecording)
        {
            if (!MicTimeLable.enabled)
            {
                MicTimeLable.enabled = true;
            }
            // The remaining time is truncated, so 4.7 shows as 4.
            MicTimeLable.text = ((int)leftTime).ToString();
            if (MicSprite.enabled)
            {
                MicSprite.enabled = false;
            }
            if (!ReCordingSlider.gameObject.activeInHierarchy)
            {
                ReCordingSlider.gameObject.SetActive(true);
            }
            // Mathf.Lerp clamps its factor to 0–1. At 60 fps the factor is 0.5, closing half the
            // gap to the volume each frame. At 30 fps or below the slider jumps straight to the
            // volume.
            ReCordingSlider.value = Mathf.Lerp(ReCordingSlider.value, MicVolume, Time.deltaTime * 30f);
            ReCordingLabel.text = LanguageManager.GetLanguage("731") + string.Format("({0})", MicTimeLable.text);
            HideRecordCost();
        }
        else
        {
            // While someone is talking or talk is turned off, the icon is grey at alpha 0.3.
            // Otherwise it uses the normal sprite at full alpha.
            MicSprite.spriteName = isTalking || !isOpenMic ? "yuyingrey" : "yuyin";
            if (MicTimeLable.enabled)
            {
                MicTimeLable.enabled = false;
            }
            if (!MicSprite.enabled)
            {
                MicSprite.enabled = true;
            }
            MicSprite.alpha = isTalking || !isOpenMic ? 0.3f : 1;
            // The alpha also decides the cost markers: they show only when the icon is at full
            // alpha and are hidden otherwise.
            if (MicSprite.alpha > 0.5f)
            {
                CheckRecordCost();
            }
            else
            {
                HideRecordCost();
            }
            if (ReCordingSlider.gameObject.activeInHierarchy)
            {
                ReCordingSlider.gameObject.SetActive(false);
            }
        }
        if (isSoundLive && isSoundLive_Flash)//语音直播
        {
            if (UINetData.Instance.AddWatcher != null)
            {
                // With SoundLiveLookCount 10, a Num of 10 or more shows the button. A Num of 0 or
                // less hides it and, if still living, sends one unanchor request. Values from 1 to
                // 9 leave the button as it is.
                if (UINetData.Instance.AddWatcher.Num >= SoundLiveLookCount)
                {
                    OpenLiveBtn();
                }
                if (UINetData.Instance.AddWatcher.Num <= 0)
                {
                    CloseLiveBtn();
                    if (UINetData.Instance.IsLiving && !isSoundLiveSet)
                    {
                        isSoundLiveSet = true;
                        NetworkUpdater.instance.SendPlayerUnAnchor();
                    }
                }
            }
        }
        // On the first frame curtime is 0, not below it. The shield text is therefore refreshed
        // about every 10 seconds, and only while the popup is open.
        if (curtime < 0)
        {
            curtime = 10f;
            if (ProtectOpen)
            {
                SetProtectNeed();
            }
        }
        curtime -= Time.deltaTime;
    }

    public void InitSkill()
    {
        // Half the UI width in NGUI units. For example, 1920×1080 with activeHeight 720 gives
        // 1.777 × 720 × 0.5 ≈ 640, so a FeedBtnPos of 0.8 puts the root at x ≈ 512.
        float aspect = (float)Screen.width / Screen.height * UIRoot.list[0].activeHeight * 0.5f;
        // The vertical position is 5 plus 100 times the stored Y fraction.
        FeedBtnTF.localPosition = new Vector3(aspect * LocalDataManager.FeedBtnPos, 5 + 100 * LocalDataManager.FeedBtnPosY, 0);
        FenLieBtnTF.localPosition = new Vector3(aspect * LocalDataManager.FenLieBtnPos, 5 + 100 * LocalDataManager.FenLieBtnPosY, 0);
        FeedBtnTF.localScale = Vector3.one * LocalDataManager.FeedBtnSize;
        FenLieBtnTF.localScale = Vector3.one * LocalDataManager.FenLieBtnSize;
        SkillAlpha.alpha = LocalDataManager.SkillBtnAlpha;
    }
    /// <summary>
    /// 麦克风
    /// </summary>
    public void Mic()
    {
        // Nothing happens when the player has no balls left or a game result popup exists.
        if (PlayerManager.instance.SelfPlayerBalls.Count == 0)
        {
            return;
        }
        if (GameResultPopUIPanel.instance != null)//普通玩家死了
            return;
        if (!LocalDataManager.IsTalkON)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1746), PopMessageUIItem.PopType.Success, false);
            return;
        }
        // A speak request is sent only when the built-in recorder is neither recording nor
        // talking. Its reply arrives in OnMic.
        if (!MicPhoneCenter.instance.isRecording && !MicPhoneCenter.instance.isTalking)
        {
            NetworkUpdater.instance.ToSpeak(OnMic);
        }
        TeamTipsClose();
    }
    /// <summary>
    /// 语音发起后
    /// </summary>
    /// <param name="cost"></param>
    public void OnMic(int cost)
    {
        // This flag makes CheckRecordCost show the paid marker instead of the free one outside
        // named rooms.
        PlayerManager.instance.curLoginResult.IsSpeaked = true;
        if (cost > 0)
        {
            MicCostLable.gameObject.SetActive(true);
            // For example, a cost of 5 shows as "-5".
            MicCostLable.text = "-" + cost;
            CostTween.Play(true);
        }
    }
    /// <summary>
    /// 直播按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnSetLiveHandler(GameObject go)
    {
        if (!LocalDataManager.IsTalkON)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1746), PopMessageUIItem.PopType.Success, false);
            return;
        }
        bool isRecording = false;
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            isRecording = MicPhoneCenterPlugins.instance.isRecording;
        }
        else
        {
            isRecording = MicPhoneCenter.instance.isRecording;
        }
        // Clicks are ignored while recording. Otherwise the click sends an anchor request or an
        // unanchor request, depending on IsLiving.
        if (isRecording)
            return;
        if (!UINetData.Instance.IsLiving)
        {
            NetworkUpdater.instance.SendPlayerAnchor();
        }
        else
        {
            NetworkUpdater.instance.SendPlayerUnAnchor();
        }
    }

    /// <summary>
    /// 直播开始
    /// </summary>
    /// <param name="isLiving"></param>
    public void OnAnchorLiving(bool isLiving)
    {
        if (isLiving)
        {
            MicPhoneCenter.instance.StartLive();
            if (LiveButton != null)
            {
                LiveButton.transform.Find("titleLabel").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4059);
                LiveButton.transform.Find("soundSp").GetComponent<UISprite>().enabled = true;
            }
        }
        else
        {
            MicPhoneCenter.instance.StopLive();
            if (LiveButton != null)
            {
                LiveButton.transform.Find("titleLabel").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4058);
                LiveButton.transform.Find("soundSp").GetComponent<UISprite>().enabled = false;
            }
        }
        // Clearing the flag lets a later drop to zero watchers send an unanchor request again.
        isSoundLiveSet = false;
    }
    private void OpenLiveBtn()
    {
        if (LiveButton != null && LiveButton.activeInHierarchy == false)
        {
            LiveButton.SetActive(true);
        }
    }
    private void CloseLiveBtn()
    {
        if (LiveButton != null && LiveButton.activeInHierarchy)
        {
            LiveButton.SetActive(false);
        }
    }
    public void ExitClick()
    {
        // Only named rooms ask for confirmation. Leaving happens only after the message box
        // confirms.
        if (!string.IsNullOrEmpty(PlayerManager.instance.RoomName))
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4201), () =>
            {
                PlayerManager.instance.LeaveRoom();
            });
        }
    }
    /// <summary>
    /// 检查是否是免费语音状态
    /// </summary>
    private void CheckRecordCost()
    {
        if (PlayerManager.instance.curRoomType != RoomType.Team)
        {
            // Speaking is free until the player has spoken once, or always in a named room. Team
            // rooms hide both markers.
            bool IsFreeRecord = !PlayerManager.instance.curLoginResult.IsSpeaked || !string.IsNullOrEmpty(PlayerManager.instance.RoomName);
            // Each marker is written only when its state differs, so the per-frame calls from
            // Update cost little.
            if (RecordFreeGO.activeInHierarchy != IsFreeRecord)
            {
                RecordFreeGO.SetActive(IsFreeRecord);
            }
            if (RecordNotFreeGO.activeInHierarchy == IsFreeRecord)
            {
                RecordNotFreeGO.SetActive(IsFreeRecord == false);
            }
        }
        else
        {
            HideRecordCost();
        }
    }
    /// <summary>
    /// 隐藏录音消耗标志
    /// </summary>
    private void HideRecordCost()
    {
        if (RecordNotFreeGO.activeInHierarchy)
        {
            RecordNotFreeGO.SetActive(false);
        }
        if (RecordFreeGO.activeInHierarchy)
        {
            RecordFreeGO.SetActive(false);
        }
    }

    /// <summary>
    /// 打开标志
    /// </summary>
    private void TeamTipsShow()
    {
        // The PlayerPrefs key is set as soon as the tip is shown, so it appears only in the first
        // team game on the device.
        if (PlayerManager.instance.curRoomType == RoomType.Team && PlayerPrefs.GetInt("TeamTipsGO", 0) == 0)
        {
            TeamTipsGO.SetActive(true);
            PlayerPrefs.SetInt("TeamTipsGO", 1);
        }
    }
    /// <summary>
    /// 只显示1次
    /// </summary>
    private void TeamTipsClose()
    {
        // Mic also calls this, so the first use of the mic in a team room dismisses the tip.
        if (PlayerManager.instance.curRoomType == RoomType.Team)
        {
            PlayerPrefs.SetInt("TeamTipsGO", 1);
            TeamTipsGO.SetActive(false);
        }
    }

    /// <summary>
    /// 点击保护罩数量与cd时间
    /// </summary>
    private void ProtectClick()
    {
        // Opening the popup refreshes its text at once instead of waiting for the 10-second timer.
        ProtectOpen = !ProtectOpen;
        ProtectTween.Play(ProtectOpen);
        if (ProtectOpen)
        {
            SetProtectNeed();
        }
    }
    /// <summary>
    /// 刷新数值
    /// </summary>
    private void SetProtectNeed()
    {
        // Shield need is max(2, 5 − GetLastTime()/180). A GetLastTime of 360 gives 3, and from 540
        // onward the value stays at 2. The player's GuardBar count is shown with it.
        ProtectLable.text = LanguageManager.GetLanguage(4441, Mathf.Max(2f, 5f - PlayerManager.instance.GetLastTime() / 180), UINetData.SelfLadderInfo.GuardBar);
    }
    private void ProtectUseClick()
    {
        NetworkUpdater.instance.UseGuardBar((RetErrorMsg err) =>
        {
            // Only RetCode 0 shows message 4447 and hides the shield button. Other codes change
            // nothing here.
            if (err.RetCode == 0)
            {
                PopMessageUIItem.Show(4447);
                ProtectGO.SetActive(false);
            }
        });
    }
    private void ProtectNotUseClick()
    {
        // Used by both decline buttons. It flips the popup the same way ProtectClick does but does
        // not refresh the text.
        ProtectOpen = !ProtectOpen;
        ProtectTween.Play(ProtectOpen);
    }
}
